using System.Collections.Generic;

namespace Raldevel
{
	/// <summary>
	/// A portfolio made of several single-asset portfolios.
	/// </summary>
	public class CPortfolioManyAssets : CPortfolioBase
	{
		private List<CPortfolioAsset> PortfolioAssetCollection_;

		public CPortfolioManyAssets()
		{
		}

		/// <summary>
		/// The single-asset portfolios; created empty on first use.
		/// </summary>
		public List<CPortfolioAsset> PortfolioAssetCollection
		{
			get
			{
				if (PortfolioAssetCollection_ == null)
					PortfolioAssetCollection_ = new List<CPortfolioAsset>();
				return PortfolioAssetCollection_;
			}
		}

		public override List<CPortfolioAsset> PortfolioAssets
		{
			get { return PortfolioAssetCollection; }
		}
	}
}
