/*
 * Provides a back end whose premium and greeks come from the closed-form COption functions, with
 * Name set to "Standard Functions". Premium validates and logs the inputs, lowers the spot price
 * by the discounted value of the cash flows passed with the option, and then calls
 * COption.Premium. The greeks validate, take the year fraction and pass the unadjusted price
 * straight to COption. ImpliedVolatility solves for volatility by bisection over this class's
 * Premium.
 */
using System;
using DbObjects;
using Log;
using Raldevel.Curves;

namespace Raldevel
{
	public class CCalculationsOptionsSimple : CCalculationsOptions
	{
		public CCalculationsOptionsSimple()
		{
            Name = "Standard Functions";
		}

		public override double Premium( enmAssetTypes baseAssetType, bool isCall, bool isEuropean, double strike, DateTime dateCurrent, DateTime dateExpiry, double volatility, double currentPrice, double ratePricing, double rateDealing, double[] cashFlows, DateTime[] dates, COperationLogSimple opl )
		{
            ValidateParameters( strike, volatility, currentPrice );
            opl.Add( "Calculating premium using standard Black and Scholes model for european options." );
            double timeToExpiry = GetTimeToExpiry( dateCurrent, dateExpiry );
            LogOptionParameters( opl, isEuropean, isCall, strike, dateCurrent, dateExpiry, timeToExpiry, volatility, currentPrice, ratePricing, rateDealing, cashFlows.Length );
            // Cash flows such as dividends lower the price fed to the model: a price of 100 with
            // flows worth 3 after discounting is priced as 97.
            currentPrice = PriceMinusDiscountedCashFlows( cashFlows, dates, dateCurrent, dateExpiry, ratePricing, currentPrice );

			double premium = COption.Premium( isCall, isEuropean, strike, timeToExpiry, volatility, currentPrice, ratePricing );
            opl.Add( "Option premium = {0}", premium );
			return premium;
		}

        private double PriceMinusDiscountedCashFlows( double[] cashFlows, DateTime[] dates, DateTime dateCurrent, DateTime dateExpiry, double rate, double price )
        {
            double discountedCash = DiscountedCashFlows( cashFlows, dates, dateCurrent, dateExpiry, rate );
            double r = price - discountedCash;
            return r;
        }

        /// <summary>
        /// Pairs the arrays into CCashFlow objects and discounts them with a flat CRate built from
        /// the pricing rate; CCalculations.Instance.DiscountedCashFlows handles the window between
        /// the dates.
        /// </summary>
        private double DiscountedCashFlows( double[] cashFlows, DateTime[] dates, DateTime dateCurrent, DateTime dateExpiry, double rate )
        {
            CCashFlow[] cashFlowsDated = CreateCashFlows( cashFlows, dates );
            double r = CCalculations.Instance.DiscountedCashFlows( cashFlowsDated, dateCurrent, dateCurrent, dateExpiry, new CRate( rate ) );
            return r;
        }

		/// <summary>
		/// Unlike Premium, the greeks ignore cashFlows and dates and use currentPrice unchanged,
		/// and they read the year fraction through App.Calculations rather than GetTimeToExpiry.
		/// Delta also drops isEuropean.
		/// </summary>
		public override double Delta( enmAssetTypes baseAssetType, bool isCall, bool isEuropean, double strike, DateTime dateCurrent, DateTime dateExpiry, double volatility, double currentPrice, double ratePricing, double rateDealing, double[] cashFlows, DateTime[] dates, COperationLogSimple opl )
		{
            ValidateParameters( strike, volatility, currentPrice );
			double timeToExpiry = App.Calculations.CalculationsDateTime.GetYearsPeriod( dateCurrent, dateExpiry );
			double delta = COption.Delta( isCall, strike, timeToExpiry, volatility, currentPrice, ratePricing );
			return delta;
		}

		public override double Gamma( enmAssetTypes baseAssetType, bool isCall, bool isEuropean, double strike, DateTime dateCurrent, DateTime dateExpiry, double volatility, double currentPrice, double ratePricing, double rateDealing, double[] cashFlows, DateTime[] dates, COperationLogSimple opl )
        {
            ValidateParameters( strike, volatility, currentPrice );
			double timeToExpiry = App.Calculations.CalculationsDateTime.GetYearsPeriod( dateCurrent, dateExpiry );
			double gamma = COption.Gamma( isCall, isEuropean, strike, timeToExpiry, volatility, currentPrice, ratePricing );
			return gamma;
		}

		public override double Vega( enmAssetTypes baseAssetType, bool isCall, bool isEuropean, double strike, DateTime dateCurrent, DateTime dateExpiry, double volatility, double currentPrice, double ratePricing, double rateDealing, double[] cashFlows, DateTime[] dates, COperationLogSimple opl )
		{
            ValidateParameters( strike, volatility, currentPrice );
			double timeToExpiry = App.Calculations.CalculationsDateTime.GetYearsPeriod( dateCurrent, dateExpiry );
			double vega = COption.Vega( isCall, isEuropean, strike, timeToExpiry, volatility, currentPrice, ratePricing );
			return vega;
		}

		public override double Theta( enmAssetTypes baseAssetType, bool isCall, bool isEuropean, double strike, DateTime dateCurrent, DateTime dateExpiry, double volatility, double currentPrice, double ratePricing, double rateDealing, double[] cashFlows, DateTime[] dates, COperationLogSimple opl )
		{
			ValidateParameters( strike, volatility, currentPrice );
			double timeToExpiry = App.Calculations.CalculationsDateTime.GetYearsPeriod( dateCurrent, dateExpiry );
			double theta = COption.Theta( isCall, isEuropean, strike, timeToExpiry, volatility, currentPrice, ratePricing );
			return theta;
		}

		public override double Rho( enmAssetTypes baseAssetType, bool isCall, bool isEuropean, double strike, DateTime dateCurrent, DateTime dateExpiry, double volatility, double currentPrice, double ratePricing, double rateDealing, double[] cashFlows, DateTime[] dates, COperationLogSimple opl )
		{
			ValidateParameters( strike, volatility, currentPrice );
			double timeToExpiry = App.Calculations.CalculationsDateTime.GetYearsPeriod( dateCurrent, dateExpiry );
			double rho = COption.Rho( isCall, isEuropean, strike, timeToExpiry, volatility, currentPrice, ratePricing );
			return rho;
		}

		/// <summary>
		/// Searches for a volatility between 0.0001 and 3.0, using CSolver's defaults of 1e-05
		/// accuracy on the premium and 200 steps. Each trial goes through Premium, so validation
		/// and the cash-flow adjustment happen there. A target above the premium at volatility 3.0
		/// leaves every step too low, so the lower limit climbs and the result ends close to 3.0. A
		/// target below the premium at 0.0001 ends close to 0.0001.
		/// </summary>
		public override double ImpliedVolatility( enmAssetTypes baseAssetType, bool isCall, bool isEuropean, double strike, DateTime dateCurrent, DateTime dateExpiry, double premium, double currentPrice, double ratePricing, double rateDealing, double[] cashFlows, DateTime[] dates, COperationLogSimple opl )
		{
			CSolverImpliedVolatility solver = new CSolverImpliedVolatility( this, baseAssetType, isCall, isEuropean, strike, dateCurrent, dateExpiry, currentPrice, ratePricing, rateDealing, cashFlows, dates );
			double vola=solver.Solve( premium, 0.0001, 3.0 );
			return vola;
		}
	}
}
