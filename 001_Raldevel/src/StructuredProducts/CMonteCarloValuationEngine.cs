/*
 * Values a payoff on one underlying by Monte Carlo under geometric Brownian motion. Each iteration
 * draws a log-return from GenerateRandomReturn, applies it to the current price and evaluates the
 * payoff, and the average is discounted at the riskless rate. Delta reuses each draw for a bumped
 * price, so both valuations share the same random numbers. The shared instance and its normal
 * generator are created on first use.
 */
using System;
using Statistics;

namespace StructuredProducts
{
	/// <summary>
	/// Summary description for CMonteCarloValuationEngine.
	/// </summary>
	public class CMonteCarloValuationEngine
	{

		#region Instance
		private static CMonteCarloValuationEngine Instance_;
		public static CMonteCarloValuationEngine Instance
		{
			get 
			{
				if (Instance_ == null) Instance_ = new CMonteCarloValuationEngine();
				return Instance_;
			}
		}
		#endregion

		#region Data members
		
		/// <summary>
		/// Bump size kept as a setting; the delta method takes its own deltaX argument.
		/// </summary>
		private double DefaultDeltaX_ = 0.0001;
		public double DefaultDeltaX
		{
			get => DefaultDeltaX_;
			set => DefaultDeltaX_ = value;
		}

		#endregion


		#region Constructors and Destructor
		public CMonteCarloValuationEngine()
		{
			
		}

		#endregion

		public double CalculateDerivativeValue(CDerivativePayoff derivativePayoff, double timeToExpiry, double risklessRate, double currentPrice, double volatility, int iterationsNumber)
		{
			var sumPayoff = 0.0;

			for (var i = 0; i < iterationsNumber; i++)
			{
				var randomReturn = GenerateRandomReturn(volatility, risklessRate, timeToExpiry);
				var priceT = currentPrice * Math.Exp(randomReturn);
				var payoff = derivativePayoff.GetPayoff(priceT);
				sumPayoff += payoff;
			}
			// Zero iterations give 0/0, which is NaN.
			var averagePayoff = sumPayoff / iterationsNumber;
			var discountFactor = Math.Exp(-risklessRate * timeToExpiry);
			var valuation = averagePayoff * discountFactor;

			return valuation;
		}

		public double CalculateDerivativeDelta(CDerivativePayoff derivativePayoff, double timeToExpiry, double risklessRate, double currentPrice, double volatility, int iterationsNumber, double deltaX)
		{
			var sumPayoff = 0.0;

			for (var i = 0; i < iterationsNumber; i++)
			{
				var randomReturn = GenerateRandomReturn(volatility, risklessRate, timeToExpiry);
				var exponent = Math.Exp(randomReturn);
				var priceT = currentPrice * exponent;
				var payoff = derivativePayoff.GetPayoff(priceT);
				// The same exponent serves the base and the bumped price, so the difference
				// reflects only the bump. The average difference, discounted and divided by
				// deltaX, gives a forward-difference delta.
				var priceT1 = (currentPrice + deltaX) * exponent;
				var payoff1 = derivativePayoff.GetPayoff(priceT1);
				sumPayoff += (payoff1 - payoff);
			}
			var averagePayoff = sumPayoff / iterationsNumber;
			var discountFactor = Math.Exp(-risklessRate * timeToExpiry);
			var delta = averagePayoff * discountFactor / deltaX;

			return delta;
		}

		public double GenerateRandomReturn(double volatility, double expectedReturn, double timeToExpiry)
		{
			 var std = volatility * Math.Pow(timeToExpiry, 0.5);
			 var mean = expectedReturn * timeToExpiry;
			 var rn = NormalGenerator.RandomStandardNormal();
			 // Log-return (r − σ²/2)T + σ√T·Z with Z standard normal; σ 0.2, r 0.05, T 1 and Z 0
			 // give 0.03.
			 var result = (expectedReturn - 0.5 * Math.Pow(volatility, 2)) * timeToExpiry + volatility * Math.Pow(timeToExpiry, 0.5) * rn;
			 return result;
		}

		#region NormalGenerator Property

		/// <summary>
		/// Created on first access.
		/// </summary>
		public CNormalGenerator NormalGenerator => NormalGenerator_ ?? (NormalGenerator_ = new CNormalGenerator());

		private Statistics.CNormalGenerator NormalGenerator_;
		#endregion

	}
}
