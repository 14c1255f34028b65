namespace Raldevel.MarketData
{
	/// <summary>
	/// A market object paired with the import link whose key matches it (see
	/// CMarketDataImportManager.GetMarketObjectImportLinks).
	/// </summary>
	public class CMarketObjectImportLink
	{
		#region LifeCycle

		public CMarketObjectImportLink(CMarketObject marketObject, CMarketDataImportLink importLink)
		{
			MarketObject_ = marketObject;
			ImportLink_ = importLink;
		}

		#endregion

		#region Properties

		private CMarketObject MarketObject_;
		public CMarketObject MarketObject
		{
			get { return MarketObject_; }
		}

		private CMarketDataImportLink ImportLink_;
		public CMarketDataImportLink ImportLink
		{
			get { return ImportLink_; }
		}

		#endregion

		public override string ToString()
		{
			return MarketObject_ + " - " + ImportLink_;
		}
	}
}
