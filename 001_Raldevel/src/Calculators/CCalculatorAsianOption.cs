/*
 * Monte Carlo calculator for Asian options, built on the path-dependent base class. It holds two
 * settings: whether the average replaces the price or the strike, and whether the average is
 * arithmetic or geometric. A new CAsianOptionPayoff is configured from them each time Payoff is
 * read, and the base parameter list is edited so the property grid shows them. Changing either
 * setting refreshes property info first and then recalculates or resets.
 */
using System;
using StructuredProducts;
using Settings;
using Raldevel.MarketData;
using Trades;

namespace Calculators
{
	public class CCalculatorAsianOption : CCalculatorPathDependentOptionBase
	{
		private CTradeAsianOption.enmAverageProperty AverageProperty_ = CTradeAsianOption.enmAverageProperty.Price;
		private CTradeAsianOption.enmAveragingType AveragingType_ = CTradeAsianOption.enmAveragingType.Arithmetic;

		public CCalculatorAsianOption()
		{

		}

		public CTradeAsianOption.enmAverageProperty AverageProperty
		{
			get
			{
				return AverageProperty_;
			}
			set
			{
				// Setting the same value again is ignored, which avoids a needless refresh and
				// recalculation.
				if(AverageProperty_!= value )
				{
					AverageProperty_ = value; 

					// The refresh comes first because the parameter list depends on
					// AverageProperty: Strike is hidden for average-strike options.
					OnUpdatePropertiesInfo();
					CalculateOrResetCalculation();
				}

			}

		}

		public CTradeAsianOption.enmAveragingType AveragingType
		{
			get
			{
				return AveragingType_;
			}
			set
			{
				if(AveragingType_ != value)
				{
					AveragingType_ = value; 

					OnUpdatePropertiesInfo();
					CalculateOrResetCalculation();
				}

			}

		}

		public override string TypeDescription { get { return "Asian Option" ; } }
		public override string HelpDescription { get { return "The calculator calculates the value and greeks of an Asian Option using Monte Carlo simulation. The asian option can have an arbitrary set of monitoring dates."; } }

		/// <summary>
		/// A new payoff is built on every read, so later setting changes do not alter a payoff
		/// already handed out.
		/// </summary>
		protected override CPathDependentOptionPayoff Payoff
		{
			get
			{
				CAsianOptionPayoff payoff = new CAsianOptionPayoff();

				payoff.IsAveragePrice = AverageProperty == CTradeAsianOption.enmAverageProperty.Price;

				payoff.IsArithmeticAverage = AveragingType == CTradeAsianOption.enmAveragingType.Arithmetic;

				return payoff;
			}
		}

		protected override CPropertyInfoCollection ParametersPropertiesInfo
		{
			get
			{
				CPropertyInfoCollection properties = base.ParametersPropertiesInfo;

				// In the average-strike case the strike comes from the average, so the fixed
				// Strike parameter is removed.
				if(AverageProperty == CTradeAsianOption.enmAverageProperty.Strike)
					properties.Remove("Strike");


				CPropertyInfo aversgePropsertyProperty;
				
				aversgePropsertyProperty = new CPropertyInfo("AverageProperty","Asian Option Type","Indicates whether the asian option is a fixed-strike (average price) or floating-strike (average strike) option.",new string[]{base.ParametersCategoryName},true,typeof(CTradeAsianOption.enmAverageProperty));

				CPropertyInfo averageingTypeProperty;
				
				averageingTypeProperty = new CPropertyInfo("AveragingType","Averaging Type","Indicates the type of average that is used to calculate the average price: arithmetic or geometric.",new string[]{base.ParametersCategoryName},true,typeof(CTradeAsianOption.enmAveragingType));


				CPropertyInfo americanEuropeanProperty = properties.GetPropertyInfo("AmericanEuropean");
				
				// Both new entries are anchored on AmericanEuropean, so the order of these two
				// calls decides their order relative to each other.
				properties.AddAfter(averageingTypeProperty,americanEuropeanProperty);
				properties.AddAfter(aversgePropsertyProperty,americanEuropeanProperty);

				return properties;
			}
		}
	}
}
