/*
 * Defines the base for a portfolio tied to one asset. Subclasses supply market value, credit MtM,
 * positions, market-data needs, emptiness, expiry and cloning. This class adds overloads that
 * default to full market value (CMvType.MvFull) or to the asset's pricing currency. The asset is
 * fetched from the application cache by AssetId on every access, and ToString and Equals both go
 * through that lookup. A portfolio also reports itself as a one-item PortfolioAssets list.
 */
using System;
using System.Collections.Generic;

namespace Raldevel {
	public abstract class CPortfolioAsset : CPortfolioBase, ICloneable {
		/// <summary>
		/// Id used for every cache lookup in Asset; the setter can change it after construction.
		/// </summary>
		int AssetId_;

		public abstract double Mv(DateTime date, bool isCurrent, int datasetId, int valuationCurrencyId, 
			CMarketData md, CMvType mvType);
		public abstract double CreditMtm(DateTime date, bool isCurrent, int datasetId);
		public abstract double PositionCash(DateTime date);
		public abstract double PositionForward(DateTime date);
		public abstract double PositionOption(DateTime date);
		public abstract CMarketDataKeys GetMarketDataNeeded(CMarketDataKeys marketDataKeys, DateTime date, bool isCurrent,
			int datasetId, int valuationCurrencyId);
		public abstract bool IsEmpty { get; }
		public abstract DateTime GetDateExpiry();
		public abstract object Clone();

		public CPortfolioAsset(int assetId) {
			AssetId_ = assetId;
		}

		public int AssetId {
			get { return AssetId_; }
			set { AssetId_ = value; }
		}

		public DbObjects.CAsset Asset {
			// Nothing is stored here: each read asks App.Db.Caches again, so a changed AssetId
			// takes effect at once.
			get { return App.Db.Caches.GetAsset(AssetId); }
		}

		/// <summary>
		/// Shortcut for a full market value; the overload below does the same from the dataset's
		/// and currency's Ids.
		/// </summary>
		public double Mv(DateTime date, bool isCurrent, 
			int datasetId, int valuationCurrencyId, CMarketData md) {
			double result = Mv(date, isCurrent, datasetId, valuationCurrencyId, md, CMvType.MvFull);
			return result;
		}

		public double Mv(DateTime date, bool isCurrent, 
			DbObjects.CDataset dataset, DbObjects.CCurrency valuationCurrency, CMarketData md) {
			double result = Mv(date, isCurrent, dataset.Id, valuationCurrency.Id, md, CMvType.MvFull);
			return result;
		}

		public CMarketDataKeys GetMarketDataNeeded(CMarketDataKeys marketDataKeys, CMarketArgumentsValues args) {
			CMarketDataKeys result = CPortfolioMvCalculator.Instance.GetMarketDataNeeded(this, marketDataKeys, args);
			return result;
		}

		public CMarketDataKeys GetMarketDataNeeded(CMarketDataKeys marketDataKeys,
			DateTime date, bool isCurrent, int datasetId) {
			// When no valuation currency is given, the asset's own pricing currency is used.
			int valuationCurrencyId = Asset.CurrencyPricingId;
			return GetMarketDataNeeded(marketDataKeys, date, isCurrent, datasetId, valuationCurrencyId);
		}

		public string GetStructureDescription(DateTime date, string separator) {
			// The date and separator don't affect the result, so all three overloads end in this
			// fixed text.
			const string structureDescriptionString = "View Portfolio";
			return structureDescriptionString;
		}

		public string GetStructureDescription(DateTime date) {
			return GetStructureDescription(date, ", ");
		}

		public string GetStructureDescription(DateTime date, bool multipleLines) {
			return GetStructureDescription(date, multipleLines ? "\r\n" : ", ");
		}

		public static string GetDescription(CPortfolioAsset portfolio, bool multipleLines) {
			// Checked in order: null first, then IsEmpty, so IsEmpty is never called on null.
			string result =
				portfolio == null ? "The portfolio is not loaded." :
				portfolio.IsEmpty ? "The portfolio is empty." :
				portfolio.GetStructureDescription(DateTime.Now, multipleLines);
			return result;
		}

		public override string ToString() {
			return Asset.ToString();
		}

		public override bool Equals(object obj) {
			bool result = false;
			CPortfolioAsset portfolioAsset = obj as CPortfolioAsset;
			// Two portfolios are equal when their cached assets are equal; any object that isn't a
			// CPortfolioAsset gives false.
			if (portfolioAsset != null)
				result = Asset.Equals(portfolioAsset.Asset);
			return result;
		}

		public override List<CPortfolioAsset> PortfolioAssets {
			get {
				List<CPortfolioAsset> result = new List<CPortfolioAsset>();
				result.Add(this);
				return result;
			}
		}
	}
}
