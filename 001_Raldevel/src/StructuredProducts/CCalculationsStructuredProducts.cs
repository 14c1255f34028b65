/*
 * Prices options and computes their Greeks for strategies built from vanilla and cash-or-nothing
 * binary payoffs, through one lazily created shared instance. Each per-payoff method gets a
 * per-unit figure from an analytic routine elsewhere and multiplies it by the payoff's
 * QuantitySign, so short legs count negatively. Dispatch methods choose the vanilla or binary
 * routine by the payoff's runtime type and throw ArgumentException for any other type, and
 * strategy methods add up the signed per-leg figures. Market-data overloads first turn volatility
 * and rate market objects into numbers for the span from today to expiry, while the Monte Carlo
 * methods build a fresh engine per call.
 */
using System;

using Log;

using Raldevel;
using DbObjects;

namespace StructuredProducts
{
	public class CCalculationsStructuredProducts
	{
		/// <summary>
		/// Created on the first read of Instance; the public constructor still allows separate
		/// instances, each with its own bump size.
		/// </summary>
		private static CCalculationsStructuredProducts Instance_;
		/// <summary>
		/// Bump size passed to the Monte Carlo engine when it estimates delta; it can be changed
		/// through NumericalDerivativeDeltaX.
		/// </summary>
		double NumericalDerivativeDeltaX_ = 0.00001;

        public CCalculationsStructuredProducts()
        {
        }

        #region Instance

        public static CCalculationsStructuredProducts Instance
        {
            get
            {
                if (Instance_ == null)
                    Instance_ = new CCalculationsStructuredProducts();
                return Instance_;
            }
        }

        #endregion

        #region Dependencies

		/// <summary>
		/// Both accessors only hand back other classes' shared instances; nothing about them is
		/// stored here.
		/// </summary>
		public CCalculationsCircle CalculationsCircle
		{
			get
			{
				return CCalculationsCircle.Instance;
			}
		}

		public COptionsStrategyManager OptionsStrategyManager
		{
			get
			{
				return COptionsStrategyManager.Instance;
			}
		}

		#region Monte Carlo valuation

		/// <summary>
		/// A new engine is built per call with iterationsNumber as its path count, so nothing held
		/// by this class carries over between calls.
		/// </summary>
		public double CalculateVanillaOptionValueMonteCarlo(bool isCall, double price, double strike, double volatility,
			double yearsToExpiry, double rate, int iterationsNumber)
		{
			CVanillaOptionPayoff payoff = new CVanillaOptionPayoff(isCall, strike);
			CMonteCarloValuationEngine engine = new CMonteCarloValuationEngine();
			double value = engine.CalculateDerivativeValue(payoff, yearsToExpiry, rate, price, volatility,
				iterationsNumber);
            return value;
		}

		public double CalculateVanillaOptionDeltaMonteCarlo(bool isCall, double price, double strike, double volatility,
			double yearsToExpiry, double rate, int iterationsNumber)
		{
			CVanillaOptionPayoff payoff = new CVanillaOptionPayoff(isCall, strike);
			CMonteCarloValuationEngine engine = new CMonteCarloValuationEngine();
			// Uses the same inputs as the value method plus the current NumericalDerivativeDeltaX
			// as bump size.
			double value = engine.CalculateDerivativeDelta(payoff, yearsToExpiry, rate, price, volatility,
				iterationsNumber, NumericalDerivativeDeltaX);
            return value;
		}

		public double NumericalDerivativeDeltaX { get { return NumericalDerivativeDeltaX_; } set { NumericalDerivativeDeltaX_ = value; } }

		#endregion
		#region Valuation

		/// <summary>
		/// A null payoff fails both type tests and then throws NullReferenceException from GetType
		/// while building the message, rather than ArgumentException.
		/// </summary>
		public double CalculateVanillaOrBinaryOptionValue(CDerivativePayoff derivativePayoff,
			double price,
			double volatility,
			double rate,
			double yearsToExpiry,
			COperationLogSimple opl)
		{
			double res;
			if (derivativePayoff is CVanillaOptionPayoff)
				res = CalculateVanillaOptionValue ((CVanillaOptionPayoff)derivativePayoff,
					price, volatility, rate, yearsToExpiry, opl);
			else if (derivativePayoff is CBinaryOptionPayoff)
				res = CalculateBinaryOptionValue ((CBinaryOptionPayoff)derivativePayoff,
					price, volatility, rate, yearsToExpiry, opl);
	        else
	            throw new ArgumentException ("Valuation of payoffs of class " + derivativePayoff.GetType ().Name +
	                " is not supported.");
			return res;
		}

	    /// <summary>
	    /// Overload that logs nothing, by passing COperationLogSimple.Empty.
	    /// </summary>
	    public double CalculateVanillaOptionValue(
	        CVanillaOptionPayoff vanillaOptionPayoff,
	        double price, double volatility, double rate,
	        double yearsToExpiry)
	    {
	        return CalculateVanillaOptionValue(vanillaOptionPayoff, price, volatility,
	            rate, yearsToExpiry,
	            COperationLogSimple.Empty);
	    }
		public double CalculateVanillaOptionValue(
			CVanillaOptionPayoff vanillaOptionPayoff,
			double price, double volatility, double rate,
			double yearsToExpiry, COperationLogSimple opl)
		{
			// Per-unit premium from the general options calculator; the trade direction is applied
			// next.
			double premium = CCalculations.Instance.CalculationsOptions.Premium(
				vanillaOptionPayoff.IsCall, true,
				price, vanillaOptionPayoff.Strike,
				volatility,	yearsToExpiry,
				rate, opl);

			// For example a premium of 2.5 with QuantitySign -1 gives -2.5, and the log line reads
			// 2.5 x -1 = -2.5.
			double optionValue = premium * vanillaOptionPayoff.QuantitySign;
			opl.Add ("Premium x Quantity with sign = {0} x {1} = {2}", premium,
				 vanillaOptionPayoff.QuantitySign, optionValue);

			return optionValue;
		}

		public double CalculateBinaryOptionValue(
			CBinaryOptionPayoff binaryOptionPayoff,
			double price, double volatility, double rate,
			double yearsToExpiry)
		{
			return CalculateBinaryOptionValue (binaryOptionPayoff, price, volatility,
				rate, yearsToExpiry, COperationLogSimple.Empty);
		}
		/// <summary>
		/// Logging overload; the one above calls it with COperationLogSimple.Empty.
		/// </summary>
		public double CalculateBinaryOptionValue(
			CBinaryOptionPayoff binaryOptionPayoff,
			double price, double volatility, double rate,
			double yearsToExpiry, COperationLogSimple opl)
		{
			// IsCall picks the cash-or-nothing call or put formula; both take Payment, strike,
			// price, volatility and rate and write their steps to opl.
			double premium = binaryOptionPayoff.IsCall ?
				CCalculationsBinaryOption.CashOrNothingCall(binaryOptionPayoff.Payment, yearsToExpiry, binaryOptionPayoff.Strike, price, volatility, rate, opl):
				CCalculationsBinaryOption.CashOrNothingPut(binaryOptionPayoff.Payment, yearsToExpiry, binaryOptionPayoff.Strike, price, volatility, rate, opl);
			double optionValue = premium * binaryOptionPayoff.QuantitySign;
			opl.Add ("Premium x Quantity with sign = {0} x {1} = {2}", premium,
				binaryOptionPayoff.QuantitySign, optionValue);
			return optionValue;
		}

		#region With market data

		/// <summary>
		/// Vanilla and binary legs both look up volatility and rate from the market objects by
		/// date and strike.
		/// </summary>
		public double CalculateVanillaOrBinaryOptionValue(CDerivativePayoff derivativePayoff,
			double price,
			CMarketObject volatilityMo,
			CMarketObject rateMo,
			double yearsToExpiry,
			COperationLogSimple opl)
		{
			opl.Add("Calculating MV of '{0}'.", derivativePayoff);
			double res;
			// Binary legs go to the overload without a log, so for them only the start and result
			// lines around this branch are logged.
			if (derivativePayoff is CVanillaOptionPayoff)
				res = CalculateVanillaOptionValue ((CVanillaOptionPayoff)derivativePayoff,
					price, volatilityMo, rateMo, yearsToExpiry, opl);
			else if (derivativePayoff is CBinaryOptionPayoff)
				res = CalculateBinaryOptionValue ((CBinaryOptionPayoff)derivativePayoff,
					price, volatilityMo, rateMo, yearsToExpiry);
			else
				throw new ArgumentException ("Valuation of payoffs of class " + derivativePayoff.GetType ().Name +
					" is not supported.");
			opl.Add("MV of '{0}' = {1}.", derivativePayoff, res);
			return res;
		}
		/// <summary>
		/// Logs a start line, resolves the market inputs, then reuses the numeric overload, which
		/// logs the premium steps and the signed value.
		/// </summary>
		public double CalculateVanillaOptionValue(CVanillaOptionPayoff vanillaOptionPayoff,
			double price,
			CMarketObject volatilityMo,
			CMarketObject rateMo,
			double yearsToExpiry,
			COperationLogSimple opl)
		{
			opl.Add("Calculating MV of vanilla option '{0}'.", vanillaOptionPayoff);
			// Expiry date is today plus yearsToExpiry times DaysInYear days; with a DaysInYear of
			// 365, 0.5 years gives 182.5 days, and AddDays keeps the half day.
			DateTime startDate = DateTime.Today;
			DateTime endDate = startDate.AddDays(yearsToExpiry *
				CCalculationsDateTime.Instance.DaysInYear);
			// Volatility is read for the date span, price and strike, so it may differ per strike;
			// the rate depends on the date span only.
			double volatility = CCalculations.Instance.GetVolatility (volatilityMo, startDate, endDate,
				price, vanillaOptionPayoff.Strike, opl);
			double rate = CCalculations.Instance.GetRate (rateMo, startDate, endDate);
			double premium = this.CalculateVanillaOptionValue (vanillaOptionPayoff,
				price, volatility, rate, yearsToExpiry, opl);
			return premium;
		}

		/// <summary>
		/// Binary counterpart of the method above, without a log parameter.
		/// </summary>
		public double CalculateBinaryOptionValue(CBinaryOptionPayoff binaryOptionPayoff,
			double price,
			CMarketObject volatilityMo,
			CMarketObject rateMo,
			double yearsToExpiry)
		{
			DateTime startDate = DateTime.Today;
			DateTime endDate = startDate.AddDays(yearsToExpiry * 
				CCalculationsDateTime.Instance.DaysInYear);
			// Same lookup as for vanilla legs, but its steps are not logged.
			double volatility = CCalculations.Instance.GetVolatility (volatilityMo, startDate, endDate,
				price, binaryOptionPayoff.Strike, COperationLogSimple.Empty);
			double rate = CCalculations.Instance.GetRate (rateMo, startDate, endDate);
			double premium = this.CalculateBinaryOptionValue (binaryOptionPayoff,
				price, volatility, rate, yearsToExpiry);
			return premium;
		}

		#endregion

		#endregion
		#region Option strategy

		/// <summary>
		/// Strategy delta is the sum of signed leg deltas, and an empty strategy gives 0. For
		/// example a long leg with delta 0.6 and a short leg with unit delta 0.3 give 0.6 - 0.3 =
		/// 0.3.
		/// </summary>
		public double CalculateOptionsStrategyDelta(COptionsStrategy optionsStrategy,
			double price,
			double volatility,
			double rate,
			double yearsToExpiry)
		{
			double delta = 0;
			foreach (CDerivativePayoff derivativePayoff in optionsStrategy.DerivativesPayoffs)
				delta += this.CalculateVanillaOrBinaryOptionDelta (derivativePayoff,
					price, volatility, rate, yearsToExpiry);
			return delta;
		}
		/// <summary>
		/// Dispatch follows the same rule as valuation: vanilla, then binary, otherwise
		/// ArgumentException naming the payoff class.
		/// </summary>
		public double CalculateVanillaOrBinaryOptionDelta(CDerivativePayoff derivativePayoff,
			double price,
			double volatility,
			double rate,
			double yearsToExpiry)
		{
			double res;
			if (derivativePayoff is CVanillaOptionPayoff)
				res = CalculateVanillaOptionDelta ((CVanillaOptionPayoff)derivativePayoff,
					price, volatility, rate, yearsToExpiry);
			else if (derivativePayoff is CBinaryOptionPayoff)
				res = CalculateBinaryOptionDelta ((CBinaryOptionPayoff)derivativePayoff,
					price, volatility, rate, yearsToExpiry);
			else
				throw new ArgumentException ("Calculation of delta of class " + derivativePayoff.GetType ().Name +
					" is not supported.");
			return res;
		}
		/// <summary>
		/// Delta from the closed-form routine, scaled by QuantitySign so a short leg turns a
		/// positive unit delta negative.
		/// </summary>
		public double CalculateVanillaOptionDelta(CVanillaOptionPayoff vanillaOptionPayoff,
			double price,
			double volatility,
			double rate,
			double yearsToExpiry)
		{

			// Unlike the gamma, vega, theta and rho calls, COption.Delta takes no second boolean
			// argument.
			double delta = COption.Delta (vanillaOptionPayoff.IsCall, vanillaOptionPayoff.Strike, yearsToExpiry,
				volatility, price, rate);
			delta *= vanillaOptionPayoff.QuantitySign;
			return delta;
		}
		public double CalculateBinaryOptionDelta(CBinaryOptionPayoff binaryOptionPayoff,
			double price,
			double volatility,
			double rate,
			double yearsToExpiry)
		{
			// Binary Greeks also take the payment amount, since the cash-or-nothing payoff is that
			// amount.
			double delta = CCalculationsBinaryOption.CashOrNothingDelta (binaryOptionPayoff.IsCall,
				binaryOptionPayoff.Payment, yearsToExpiry, binaryOptionPayoff.Strike, price, volatility, rate);
			delta *= binaryOptionPayoff.QuantitySign;
			return delta;
		}

		/// <summary>
		/// Summed leg by leg like delta; each leg is signed before it is added.
		/// </summary>
		public double CalculateOptionsStrategyGamma(COptionsStrategy optionsStrategy,
			double price,
			double volatility,
			double rate,
			double yearsToExpiry)
		{
			double gamma = 0;
			double newGamma;
			foreach (CDerivativePayoff derivativePayoff in optionsStrategy.DerivativesPayoffs)
			{
				newGamma = this.CalculateVanillaOrBinaryOptionGamma (derivativePayoff,
					price, volatility, rate, yearsToExpiry);
				gamma += newGamma;
			}
			return gamma;
		}
		/// <summary>
		/// Gamma dispatch: vanilla, then binary, otherwise ArgumentException naming the payoff
		/// class.
		/// </summary>
		public double CalculateVanillaOrBinaryOptionGamma(CDerivativePayoff derivativePayoff,
			double price,
			double volatility,
			double rate,
			double yearsToExpiry)
		{
			double res;
			if (derivativePayoff is CVanillaOptionPayoff)
				res = CalculateVanillaOptionGamma ((CVanillaOptionPayoff)derivativePayoff,
					price, volatility, rate, yearsToExpiry);
			else if (derivativePayoff is CBinaryOptionPayoff)
				res = CalculateBinaryOptionGamma ((CBinaryOptionPayoff)derivativePayoff,
					price, volatility, rate, yearsToExpiry);
			else
				throw new ArgumentException ("Calculation of gamma of class " + derivativePayoff.GetType ().Name +
					" is not supported.");
			return res;
		}
		public double CalculateVanillaOptionGamma(CVanillaOptionPayoff vanillaOptionPayoff,
			double price,
			double volatility,
			double rate,
			double yearsToExpiry)
		{
			// Vanilla gamma, vega, theta and rho all call COption with the same argument order,
			// passing true as the second argument just as the premium call does.
			double gamma = COption.Gamma (vanillaOptionPayoff.IsCall,
				true, vanillaOptionPayoff.Strike, yearsToExpiry, volatility,
				price, rate);
			gamma *= vanillaOptionPayoff.QuantitySign;
			return gamma;
		}
		public double CalculateBinaryOptionGamma(CBinaryOptionPayoff binaryOptionPayoff,
			double price,
			double volatility,
			double rate,
			double yearsToExpiry)
		{
			// Binary gamma uses the cash-or-nothing formula for the side given by IsCall.
			double gamma = CCalculationsBinaryOption.CashOrNothingGamma (binaryOptionPayoff.IsCall,
				binaryOptionPayoff.Payment, yearsToExpiry, binaryOptionPayoff.Strike, price, volatility, rate);
			gamma *= binaryOptionPayoff.QuantitySign;
			return gamma;
		}

		/// <summary>
		/// Every leg is valued at the one price, volatility, rate and expiry passed in; the
		/// strategy vega is the sum of the signed leg vegas.
		/// </summary>
		public double CalculateOptionsStrategyVega(
			COptionsStrategy optionsStrategy,
			double price, double volatility,
			double rate, double yearsToExpiry)
		{
			double vega = 0;
			foreach (CDerivativePayoff derivativePayoff in optionsStrategy.DerivativesPayoffs)
				vega += CalculateVanillaOrBinaryOptionVega(derivativePayoff, price,
					volatility, rate, yearsToExpiry);
			return vega;
		}
		public double CalculateVanillaOrBinaryOptionVega(
			CDerivativePayoff derivativePayoff,
			double price, double volatility, double rate, double yearsToExpiry)
		{
			double res;
			if (derivativePayoff is CVanillaOptionPayoff)
				res = CalculateVanillaOptionVega ((CVanillaOptionPayoff)derivativePayoff,
					price, volatility, rate, yearsToExpiry);
			else if (derivativePayoff is CBinaryOptionPayoff)
				res = CalculateBinaryOptionVega ((CBinaryOptionPayoff)derivativePayoff,
					price, volatility, rate, yearsToExpiry);
			else
				throw new ArgumentException ("Calculation of vega of class " + derivativePayoff.GetType ().Name +
					" is not supported.");
			return res;
		}
		public double CalculateVanillaOptionVega(
			CVanillaOptionPayoff vanillaOptionPayoff,
			double price, double volatility,
			double rate, double yearsToExpiry)
		{
			double vega = COption.Vega (vanillaOptionPayoff.IsCall,
				true, vanillaOptionPayoff.Strike, yearsToExpiry, volatility,
				price, rate);
			vega *= vanillaOptionPayoff.QuantitySign;
			return vega;
		}
		public double CalculateBinaryOptionVega(
			CBinaryOptionPayoff binaryOptionPayoff,
			double price, double volatility, double rate, double yearsToExpiry)
		{
			// Signed like all other legs, so a long and a short binary with the same terms cancel
			// to 0.
			double vega = CCalculationsBinaryOption.CashOrNothingVega (binaryOptionPayoff.IsCall,
				binaryOptionPayoff.Payment, yearsToExpiry, binaryOptionPayoff.Strike, price, volatility, rate);
			vega *= binaryOptionPayoff.QuantitySign;
			return vega;
		}

		/// <summary>
		/// Theta adds up the same way; a strategy with no payoffs returns 0.
		/// </summary>
		public double CalculateOptionsStrategyTheta(
			COptionsStrategy optionsStrategy,
			double price, double volatility,
			double rate, double yearsToExpiry)
		{
			double theta = 0;
			foreach (CDerivativePayoff derivativePayoff in optionsStrategy.DerivativesPayoffs)
				theta += CalculateVanillaOrBinaryOptionTheta(derivativePayoff, price, volatility,
					rate, yearsToExpiry);
			return theta;
		}
		public double CalculateVanillaOrBinaryOptionTheta(
			CDerivativePayoff derivativePayoff,
			double price, double volatility, double rate, double yearsToExpiry)
		{
			double res;
			if (derivativePayoff is CVanillaOptionPayoff)
				res = CalculateVanillaOptionTheta ((CVanillaOptionPayoff)derivativePayoff,
					price, volatility, rate, yearsToExpiry);
			else if (derivativePayoff is CBinaryOptionPayoff)
				res = CalculateBinaryOptionTheta ((CBinaryOptionPayoff)derivativePayoff,
					price, volatility, rate, yearsToExpiry);
			else
				throw new ArgumentException ("Calculation of theta of class " + derivativePayoff.GetType ().Name +
					" is not supported.");
			return res;
		}
		public double CalculateVanillaOptionTheta(
			CVanillaOptionPayoff vanillaOptionPayoff,
			double price, double volatility,
			double rate, double yearsToExpiry)
		{
			double theta = COption.Theta (vanillaOptionPayoff.IsCall,
				true, vanillaOptionPayoff.Strike, yearsToExpiry, volatility,
				price, rate);
			theta *= vanillaOptionPayoff.QuantitySign;
			return theta;
		}
		public double CalculateBinaryOptionTheta(
			CBinaryOptionPayoff binaryOptionPayoff,
			double price, double volatility, double rate, double yearsToExpiry)
		{
			double theta = CCalculationsBinaryOption.CashOrNothingTheta (binaryOptionPayoff.IsCall,
				binaryOptionPayoff.Payment, yearsToExpiry, binaryOptionPayoff.Strike, price, volatility, rate);
			theta *= binaryOptionPayoff.QuantitySign;
			return theta;
		}

		/// <summary>
		/// Rho adds up the same way over all legs.
		/// </summary>
		public double CalculateOptionsStrategyRho(
			COptionsStrategy optionsStrategy,
			double price, double volatility,
			double rate, double yearsToExpiry)
		{
			double rho = 0;
			foreach (CDerivativePayoff derivativePayoff in optionsStrategy.DerivativesPayoffs)
				rho += CalculateVanillaOrBinaryOptionRho(derivativePayoff, price, volatility,
					rate, yearsToExpiry);
			return rho;
		}
		public double CalculateVanillaOrBinaryOptionRho(
			CDerivativePayoff derivativePayoff,
			double price, double volatility, double rate, double yearsToExpiry)
		{
			double res;
			if (derivativePayoff is CVanillaOptionPayoff)
				res = CalculateVanillaOptionRho ((CVanillaOptionPayoff)derivativePayoff,
					price, volatility, rate, yearsToExpiry);
			else if (derivativePayoff is CBinaryOptionPayoff)
				res = CalculateBinaryOptionRho ((CBinaryOptionPayoff)derivativePayoff,
					price, volatility, rate, yearsToExpiry);
			else
				throw new ArgumentException ("Calculation of rho of class " + derivativePayoff.GetType ().Name +
					" is not supported.");
			return res;
		}
		public double CalculateVanillaOptionRho(
			CVanillaOptionPayoff vanillaOptionPayoff,
			double price, double volatility,
			double rate, double yearsToExpiry)
		{
			double rho = COption.Rho (vanillaOptionPayoff.IsCall,
				true, vanillaOptionPayoff.Strike, yearsToExpiry, volatility,
				price, rate);
			rho *= vanillaOptionPayoff.QuantitySign;
			return rho;
		}
		public double CalculateBinaryOptionRho(
			CBinaryOptionPayoff binaryOptionPayoff,
			double price, double volatility, double rate, double yearsToExpiry)
		{
			// Like every binary Greek here, the per-unit figure is signed by QuantitySign before
			// the strategy sums it.
			double rho = CCalculationsBinaryOption.CashOrNothingRho (binaryOptionPayoff.IsCall,
				binaryOptionPayoff.Payment, yearsToExpiry, binaryOptionPayoff.Strike, price, volatility, rate);
			rho *= binaryOptionPayoff.QuantitySign;
			return rho;
		}
		
		#endregion

		#endregion
	}
}
