using System;

namespace Raldevel.MarketData
{
	/// <summary>
	/// Edits one market object (its key, bid and ask) in the object editor; opened by the market
	/// data view (CTableFactoryPl.CreateMarketDataView) for the object chosen.
	/// </summary>
	public class frmMarketObject : Settings.frmObject
	{
		public frmMarketObject(Object obj)
			: base(obj, false, true, false)
		{
		}
	}
}
