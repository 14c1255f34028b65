/*
 * Holds one asset's portfolio as trades plus stand-alone flows. Valuation, position and
 * market-data questions are answered by handing the portfolio to the portfolio calculation
 * singletons. Trades, Flows and AssetInflowOutflows are created lazily on first read, so callers
 * never get null from them. Flow queries combine each trade's flows for a date with the stored
 * flows into a new collection. Price helpers gather distinct contract prices and option strikes
 * and take their minimum or maximum.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using Raldevel.Trades;

namespace Raldevel {
	public class CPortfolioAssetTrades : CPortfolioAsset, BaseClasses.IHasChangedEvent {
		CTradesAsset Trades_;
		CFlows Flows_;
		IList AssetInflowOutflows_;

		public CPortfolioAssetTrades(int assetId) : base(assetId) { }
		public CPortfolioAssetTrades() : this(0) { }

		public override double Mv(DateTime date, bool isCurrent, int datasetId, int valuationCurrencyId, 
			CMarketData md, CMvType mvType) {
			double result = CCalculations.Instance.CalculationsPortfolio.
				CalculatePortfolioMv(this, date, isCurrent, datasetId, valuationCurrencyId, md, 
				mvType, Log.COperationLogSimple.Empty);
			return result;
		}

		public override double CreditMtm(DateTime date, bool isCurrent, int datasetId) {
			// Credit MtM isn't computed for this type, so callers always get NaN.
			double result = double.NaN;
			return result;
		}

		public override double PositionCash(DateTime date) {
			double result = CCalculationsPortfolio.Instance.CalculatePositionCash(this, date);
			return result;
		}

		public override double PositionForward(DateTime date) {
			double result = CCalculationsPortfolio.Instance.CalculatePositionForward(this, date);
			return result;
		}

		public override double PositionOption(DateTime date) {
			double result = CCalculationsPortfolio.Instance.CalculatePositionOption(this, date);
			return result;
		}

		public override CMarketDataKeys GetMarketDataNeeded(CMarketDataKeys keys,
			DateTime date, bool isCurrent, int datasetId, int valuationCurrencyId) {
			CMarketDataKeys result = App.Calculations.CalculationsPortfolio.GetMarketDataNeeded(keys, this, date, isCurrent,
				datasetId, valuationCurrencyId);
			return result;
		}

		public override bool IsEmpty {
			get {
				// Reading Trades and Flows here creates them if needed, so a portfolio that was
				// never filled counts as empty.
				bool result = (Trades.Count == 0) && (Flows.Count == 0);
				return result;
			}
		}

		public override DateTime GetDateExpiry() {
			// Takes the earliest expiry among option flows and among trades flagged UseExpiryDate,
			// skipping MinValue results as "no date". For example, option expiries at day 30 and
			// day 45 plus a trade returning MinValue give day 30. If nothing is found, MaxValue
			// stays and today is returned instead.
			DateTime result = DateTime.MaxValue;
			foreach (CFlow flow in Flows) {
				if (flow is COptionFlow) {
					DateTime computedDateExpiry = CCalculationsFlows.Instance.GetDateExpiryFlow(flow);
					if ((computedDateExpiry < result) && (computedDateExpiry > DateTime.MinValue))
						result = computedDateExpiry;
				}
			}
			foreach (CTrade trade in Trades) {
				if (trade.UseExpiryDate) {
					DateTime computedDateExpiry = CCalculationsFlows.Instance.GetDateExpiryTrade(trade);
					if ((computedDateExpiry < result) && (computedDateExpiry > DateTime.MinValue))
						result = computedDateExpiry;
				}
			}
			if (result == DateTime.MaxValue)
				result = DateTime.Today;
			return result;
		}

		[Browsable(true)]
		public CTradesAsset Trades {
			get {
				if (Trades_ == null) {
					// Built with the AssetId current at first read; a later AssetId change doesn't
					// rebuild it. Validation is switched off for this collection.
					Trades_ = new CTradesAsset(AssetId, false, null);
					Trades_.ValidationEnabled = false;
				}
				return Trades_;
			}
			set { Trades_ = value; }
		}

		public CFlows Flows {
			get {
				if (Flows_ == null)
					Flows_ = new CFlows();
				return Flows_;
			}
			set { Flows_ = value; }
		}

		public IList AssetInflowOutflows {
			get {
				if (AssetInflowOutflows_ == null)
					AssetInflowOutflows_ = new ArrayList();
				return AssetInflowOutflows_;
			}
			set { AssetInflowOutflows_ = value; }
		}

		public IList AllTrades {
			// Returns a fresh ArrayList copy, so callers can add to or remove from the list
			// without touching Trades.
			get { return new ArrayList(Trades); }
		}

		public List<CTrade> TradesList {
			get {
				var result = new List<CTrade>();
				foreach (CTrade trade in Trades)
					result.Add(trade);
				return result;
			}
		}

		public CFlows GetFlowsNotAggregated(DateTime date) {
			// The date is normalised through CDateCurrent before each trade generates its flows
			// for it.
			date = CDateCurrent.GetDate(date);
			var flows = new CFlows();
			foreach (CTrade trade in Trades)
				flows.AddRange(trade.Flows(date));
			// Stored flows are appended after the trade flows, through a new CFlows built from
			// Flows, so the returned collection is a separate object from the Flows property.
			var flowsExisting = new CFlows(Flows, true);
			flows.AddRange(flowsExisting);
			return flows;
		}

		public CFlows GetFlowsAggregated(DateTime date) {
			date = CDateCurrent.GetDate(date);
			CFlows flows = GetFlowsNotAggregated(date);
			// Aggregation runs on the freshly built collection, not on Flows.
			flows.Aggregate(date);
			return flows;
		}

		public CFlows GetFlows(DateTime date) {
			return GetFlowsNotAggregated(date);
		}

		public double[] SpecialPrices {
			get {
				// Adds distinct trade contract prices first, then option strikes not already
				// present, in first-seen order. ArrayList.Contains compares boxed doubles with
				// Equals, so a repeated NaN is dropped too. For example, trades at 100, 100 and
				// 105 with a strike of 100 give {100, 105}.
				var pricesList = new ArrayList();
				double price;
				foreach (CTrade trade in Trades) {
					price = trade.PriceContract;
					if (!pricesList.Contains(price))
						pricesList.Add(price);
				}
				COptionFlow optionFlow;
				foreach (CFlow flow in Flows) {
					optionFlow = flow as COptionFlow;
					if (optionFlow != null) {
						price = optionFlow.Strike;
						if (!pricesList.Contains(price))
							pricesList.Add(price);
					}
				}
				double[] prices = (double[])pricesList.ToArray(typeof(double));
				return prices;
			}
		}

		public double MinimumPrice {
			get {
				double result = GetMinimumValue(SpecialPrices);
				return result;
			}
		}

		public double MaximumPrice {
			get {
				double result = GetMaximumValue(SpecialPrices);
				return result;
			}
		}

		double GetMinimumValue(double[] values) {
			double result = GetMinimumMaximumValue(values, true);
			return result;
		}

		double GetMaximumValue(double[] values) {
			double result = GetMinimumMaximumValue(values, false);
			return result;
		}

		double GetMinimumMaximumValue(double[] values, bool isMinimum) {
			// Empty input gives NaN. Otherwise the result starts at the first value, then the loop
			// walks SpecialPrices. A value that IsGreater than the result replaces a maximum; any
			// other value replaces a minimum. For example, {100, 105, 95} gives a minimum of 95
			// and a maximum of 105. A NaN entry is never greater, so for the minimum it becomes
			// the result.
			double result = double.NaN;
			if (values.Length > 0) {
				result = values[0];
				double value;
				foreach (double item in SpecialPrices) {
					value = item;
					if (IsGreater(value, result)) {
						if (!isMinimum) result = value;
					} else {
						if (isMinimum) result = value;
					}
				}
			}
			return result;
		}

		bool IsGreater(double lhs, double rhs) {
			// Orders NaN below everything: a NaN left side is never greater, and any number is
			// greater than a NaN right side.
			bool result;
			if (double.IsNaN(lhs))
				result = false;
			else if (double.IsNaN(rhs))
				result = true;
			else 
				result = lhs > rhs;
			return result;
		}
		
		bool IsSmaller(double lhs, double rhs) {
			bool result = !IsGreater(lhs, rhs);
			return result;
		}

		#region IHasChangedEvent Members

		public event EventHandler Changed;

		public void OnChanged() {
			// The null check skips raising the event when no handler is attached.
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		#endregion

		public override object Clone() {
			var result = new CPortfolioAssetTrades(AssetId);
			// The clone receives the same Trades instance, while Flows goes through its own Clone.
			// AssetInflowOutflows isn't carried over.
			result.Trades = Trades;
			result.Flows = (CFlows)Flows.Clone();
			return result;
		}
	}
}
