using System;
using DbObjects;

namespace Raldevel
{
	/// <summary>
	/// Creates the asset positions of a portfolio: a currency gives a currency position, any other
	/// asset a security position; flows on a later date give the matching future flow position.
	/// </summary>
	public class CPortfolioPositionsManager
	{
		#region Singleton

		private static CPortfolioPositionsManager Instance_;

		public CPortfolioPositionsManager()
		{
		}

		public static CPortfolioPositionsManager Instance
		{
			get
			{
				if (Instance_ == null)
					Instance_ = new CPortfolioPositionsManager();
				return Instance_;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// A position of zero quantity in the asset.
		/// </summary>
		public CPositionAsset CreatePositionAsset(CAsset asset)
		{
			CPositionAsset result;
			if (asset is CCurrency)
				result = new CPositionCurrency((CCurrency)asset);
			else
				result = new CPositionSecurity(asset);
			return result;
		}

		/// <summary>
		/// A future flow position of zero quantity in the asset on the date.
		/// </summary>
		public CPositionFutureAssetFlow CreatePositionFutureAsset(CAsset asset, DateTime date)
		{
			CPositionFutureAssetFlow result;
			if (asset is CCurrency)
				result = new CPositionFutureCurrencyFlow((CCurrency)asset, date);
			else
				result = new CPositionFutureSecurityFlow(asset, date);
			return result;
		}

		#endregion
	}
}
