/*
 * Values Asian options through a path-dependent Monte Carlo engine. GetMarketDataNeeded lists the
 * keys the valuation reads, including underlying prices on monitoring dates already past.
 * CalculateMvOrDeltaForPathDependentOption fetches those from the supplied market data and
 * converts strike and prices to the requested currency. It then fills the payoff with the trade
 * terms and fixed past prices and runs the engine. The result is signed by quantity and may
 * include the premium flow; the greeks calculator calls the same method with other functions.
 */
using System;

using Raldevel;

using StructuredProducts;

using DbObjects;

using Raldevel.Trades;

using Log;
using CollectionsGeneric = System.Collections.Generic;

using CovariancesCalculation.TimeSeries;

namespace Trades
{
	/// <summary>
	/// Summary description for CTradeAsianOptionMvCalculator.
	/// </summary>
	public class CTradeAsianOptionMvCalculator: CTradeCalculatorBase
	{
		#region constructors and destructor
		protected CTradeAsianOptionMvCalculator()
		{
		}
		#endregion

		#region Instance

		private static CTradeAsianOptionMvCalculator Instance_;

		public static CTradeAsianOptionMvCalculator Instance
		{
			get 
			{
				if (Instance_ == null) Instance_ = new CTradeAsianOptionMvCalculator();
				return Instance_;
			}
		}
		#endregion

		#region CanUse

		public override bool CanUse(CTrade trade, CMarketArgumentsValues args) => trade is CTradeAsianOption;

		#endregion

		#region Calculate

		public override object Calculate(CTrade trade, CMarketArgumentsValues args)
		{
			var result = double.NaN;

			// Non-Asian trades return NaN.
			if (!CanUse(trade, args)) return result;

			var tAsian = trade as CTradeAsianOption;
			CPathDependentOptionPayoff payoff = GetPayoff(tAsian);
			result = CalculateMvOrDeltaForPathDependentOption(tAsian, args, payoff, CCalculationsOptions.enmFunctions.FullMV);
			return result;
		}
		#endregion

		#region GetMarketDataNeeded

		public override CMarketDataKeys GetMarketDataNeeded(CTrade trade, CMarketDataKeys keys, CMarketArgumentsValues args)
		{
			// A null keys argument starts a new set.
			if (keys == null) keys = new CMarketDataKeys();

			if (CanUse(trade, args))
			{
				var tPdo = trade as CTradePathDependentOption;
				keys = GetBaseMarketDataNeededForPathDependentOption(tPdo, keys, args);
			}
			return keys;
		}

		public CMarketDataKeys GetBaseMarketDataNeededForPathDependentOption(CTradePathDependentOption trade, CMarketDataKeys keys, CMarketArgumentsValues args)
		{
			// Starts from the keys the binary-option calculator lists for exotic options.
			keys = CTradeBinaryOptionMvCalculator.Instance.GetBaseMarketDataNeededForExoticOption(trade, keys, args);

			var date = args.Date;
			CDataset dataset = args.Dataset;

			if (!trade.IsExpired(date))
			{
				// Dates are sorted, so the loop stops at the first date on or after the valuation
				// day, since only past fixings need prices. With monitoring days 1, 15 and 29
				// valued on day 20, prices for days 1 and 15 are requested.
				foreach (DateTime d in trade.SortedMonitoringDates)
				{
					if (d >= date.Date)
					{
						break;
					}

					// Same key shape that the valuation method reads back for each past date.
					keys.Add(CMarketObjectKey.Factory.CreatePriceKey(trade.Asset.Id, d, false, dataset.Id));
				}
			}
			return keys;
		}
		#endregion

		public double CalculateMvOrDeltaForPathDependentOption(CTradePathDependentOption trade, CMarketArgumentsValues args, CPathDependentOptionPayoff payoff, CCalculationsOptions.enmFunctions function)
		{
			var date = args.Date;
			var current = args.IsCurrent;
			CDataset dataset = args.Dataset;
			CDateDataset dateDataset = args.DateDataset;
			CCurrency currency = args.Currency;
			CMarketData marketData = args.MarketData;
			CMvType mvType = args.MvType;
			COperationLogSimple operationLogSimple = args.OperationLogSimple;

			double result = 0.0;

			// Expired trades skip simulation: MV functions return the cash-settlement payment,
			// other functions 0.
			if (trade.IsExpired(date))
			{
				result = CCalculationsOptions.IsMvFunction(function) ? trade.CsPayment : 0.0;
			}
			else
			{
				var price = (double)(CPrice)TradePrice(trade, dateDataset, marketData);
				CMarketObject volObject = TradeVolatility(trade, dateDataset, marketData);
				// Volatility and rate are taken for the span from the valuation date to expiry.
				var volatility = CCalculations.Instance.GetVolatility(volObject, date, trade.DateExpiry, price, trade.Strike, operationLogSimple);

				CMarketObject percentObject = TradePercent(trade, dateDataset, marketData);
				var risklessRate = CCalculations.Instance.GetRate(percentObject, date, trade.DateExpiry);

				var iterationsNumber = Raldevel.App.ApplicationSettings.CalculationSettings.PathDependentOptionsMonteCarloIterationsNumber;

				// Strike and spot are converted into the requested currency so they match the
				// converted past prices.
				var strike = Raldevel.MarketData.CFxRatesCalculations.Instance.Convert(trade.Strike, trade.CurrencyStrike, currency, marketData, dateDataset);
				price = Raldevel.MarketData.CFxRatesCalculations.Instance.Convert(price, trade.Asset.CurrencyPricing, currency, marketData, dateDataset);

				var prices = new CTimeSeries();
				System.Collections.Generic.List<DateTime> monitoringDates = new System.Collections.Generic.List<DateTime>();
				foreach (DateTime d in trade.SortedMonitoringDates)
				{
					// Past fixings get their observed, converted price; every monitoring date,
					// past or future, goes into the list given to the payoff.
					if (d < date.Date)
					{
						var p = (double)(CPrice)marketData.GetMarketObject(CMarketObjectKey.Factory.CreatePriceKey(trade.Asset.Id, d, false, dataset.Id));
						p = Raldevel.MarketData.CFxRatesCalculations.Instance.Convert(p, trade.Asset.CurrencyPricing, currency, marketData, dateDataset);
						prices.Add(d, p);
					}
					monitoringDates.Add(d);
				}

				payoff.IsCall = trade.IsCall;
				payoff.Strike = strike;
				payoff.DateExpiry = trade.DateExpiry;
				payoff.MonitoringDates = monitoringDates;

				result = CMonteCarloPddValuationEngine.Instance.CalculatePathDependentDerivativeFunction(payoff, date.Date, risklessRate, price, volatility, iterationsNumber, prices, function);
			}
			// The trade's quantity sign is applied before any premium is added.
			result *= trade.QuantitySign;
			// Premium flow MV is added only for MV functions, when the MV type includes the money
			// cash position component and the trade is concluded on the date.
			if (CCalculationsOptions.IsMvFunction(function) && mvType.ContainsMvComponent(enmMvComponents.MoneyCashPositionMv) && trade.IsConcluded(date))
			{
				var premium = Raldevel.App.Calculations.CalculationsFlows.CalculateFlowMv(trade.PremiumFlow, date, current, dataset.Id, currency.Id, marketData, operationLogSimple);
				result += premium;
			}
			return result;
		}

		/// <summary>
		/// Creates a new payoff on each call with only the two averaging flags set; the valuation
		/// method fills in strike, dates and direction.
		/// </summary>
		public CPathDependentOptionPayoff GetPayoff(CTradeAsianOption option)
		{
			var payoff = new CAsianOptionPayoff
			{
				IsAveragePrice = (option.AverageProperty == CTradeAsianOption.enmAverageProperty.Price),
				IsArithmeticAverage = (option.AveragingType == CTradeAsianOption.enmAveragingType.Arithmetic)
			};
			return payoff;
		}


	}
}
