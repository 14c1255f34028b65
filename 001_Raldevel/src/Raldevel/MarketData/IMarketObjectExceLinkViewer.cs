namespace Raldevel.MarketData 
{
	/// <summary>
	/// IMarketObjectExceLinkViewer interface summary.
	/// </summary>
	public interface IMarketObjectExceLinkViewer
	{
		/// <summary>
		/// Registers or removes a market-object Excel link.
		/// </summary>
		void Add(CMarketObjectExcelLink link);
		void Remove(CMarketObjectExcelLink link);
	}
}
