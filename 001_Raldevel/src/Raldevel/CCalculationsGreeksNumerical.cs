/*
 * Computes portfolio greeks by finite differences. It values the portfolio, then either bumps one
 * market input or moves the date forward a day, values it again and divides the change in value by
 * the size of the step. The bump size comes from a percentage kept in the application's
 * calculation settings, which PercentChange and GetDeltaX read.
 */
using DbObjects;
using Log;
using DraroVel.Validation;
using Settings;

namespace Raldevel
{
	/// <summary>
	/// Summary description for CCalculationsGreeksNumerical.
	/// </summary>
	public class CCalculationsGreeksNumerical : CCalculationsGreeks
	{
		#region CalculatePortfolioGreek

		public override double CalculatePortfolioGreek(CGreekVariable greekVariable, CPortfolioAssetTrades portfolio, 
			System.DateTime date, bool isCurrent, int datasetId, int valuationCurrencyId, CMarketData md, COperationLogSimple opl)
		{
			double result = 0;

			CMarketObjectKey greekVariableKey = greekVariable.Key;

			// The set of market data keys the portfolio needs decides whether the greek variable
			// affects it at all.
			CMarketDataKeys mdNeeded=CCalculations.Instance.CalculationsPortfolio.GetMarketDataNeeded(null, portfolio,  date, isCurrent, datasetId, valuationCurrencyId) ;
            // Gamma always throws; otherwise, if the portfolio does not need the variable the
            // result is 0.
            if (greekVariable.Greek != enmGreeks.Gamma && (mdNeeded.Contains(greekVariableKey) || greekVariable.Greek == enmGreeks.Theta))
			{
				md = (CMarketData) md.Clone();    // to not affect the initial market data collection

				double mv0 = CCalculations.Instance.CalculationsPortfolio.CalculatePortfolioMv(portfolio, date,  isCurrent, datasetId, valuationCurrencyId, md, CMvType.MvFull, opl);

				double deltaX;

				// Theta uses a one-day step: the valuation date and the date on every market
				// object key in md move forward by one day, so the result is the change in value
				// per day.
				if (greekVariable.Greek == enmGreeks.Theta)
				{
					deltaX = 1;
				    date = date.AddDays(deltaX);

				    foreach (CMarketObject myMarkertObject in md)
				    {
				        myMarkertObject.Key.Date = date;
				    }
				}
				else
				{
					CMarketObject value = md.GetMarketObject(greekVariableKey);
					// The bump is relative: a value of 50 with PercentChange 0.01 gives 0.5. A
					// value of zero uses PercentChange itself as an absolute step.
					deltaX = GetDeltaX(value.Middle);
					if (deltaX == 0)
						deltaX = PercentChange;
					value.Middle = value.Middle + deltaX;
				}

                double mv1 = CCalculations.Instance.CalculationsPortfolio.CalculatePortfolioMv(portfolio, date, isCurrent, datasetId, valuationCurrencyId, md, CMvType.MvFull, opl);

				double deltaMv = mv1 - mv0;
				// Example: mv0 = 1000 and mv1 = 1005 after a bump of 0.5 give 10.
				result = deltaMv / deltaX;

				// Rho and vega are also divided by 100, the same scaling the analytical rho in
				// CCalculationsGreeks applies.
				if (greekVariable.Greek == enmGreeks.Rho || greekVariable.Greek == enmGreeks.Vega)
				{
					result = result / 100;
				}
			}
            else if (greekVariable.Greek == enmGreeks.Gamma)
            {
                throw new DraroVel.Validation.UserException("Numerical calculation of gamma is not implemented.", new System.NotImplementedException());
            }

            return result;
		}

		#endregion

		public double PercentChange
		{
			get { return App.ApplicationSettings.CalculationSettings.PercentChangeToUseInNumericalGreeksCalculation; }
			set
			{
                // The negated comparisons reject NaN as well as 0, 1 and anything outside that
                // range.
                if (!(value > 0) || !(value < 1))
                    throw new UserException("The value must lie between 0% and 100%.", new System.ArgumentException());

                App.ApplicationSettings.CalculationSettings.PercentChangeToUseInNumericalGreeksCalculation = value;
			}
		}

		public double GetDeltaX(double x)
		{
			double result = x * PercentChange;
			return result;
		}

	}
}
