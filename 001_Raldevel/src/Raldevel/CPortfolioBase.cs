using System.Collections.Generic;

namespace Raldevel
{
	/// <summary>
	/// Summary description for CPortfolioBase.
	/// </summary>
	public abstract class CPortfolioBase
	{
		/// <summary>
		/// The portfolio's holdings.
		/// </summary>
		public abstract List<CPortfolioAsset> PortfolioAssets { get; }
	}
}
