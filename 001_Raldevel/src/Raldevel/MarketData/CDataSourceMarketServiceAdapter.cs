/*
 * Adapts a market service to IDataSourceSave, so saving a single market object, a market-data set
 * or a mixed collection ends in Add calls on the wrapped service. Loose market objects are wrapped
 * in a new CMarketData before being added.
 */
using System;
using System.Collections;

namespace Raldevel.MarketData
{
	/// <summary>
	/// Summary description for CDataSourceMarketServiceAdapter.
	/// </summary>
	public class CDataSourceMarketServiceAdapter: IDataSourceSave
	{
		#region constructors
		public CDataSourceMarketServiceAdapter(CMarketServiceBase marketService)
		{
			if (marketService == null) throw new ArgumentNullException("marketService");
			MarketService_ = marketService;
		}
		#endregion


		#region Saver
		public void SaveObject(object obj)
		{
			CMarketData marketData = null;
			if (obj is CMarketObject) 
			{
				marketData = new CMarketData();
				marketData.Add((CMarketObject) obj);
			} 
			else if (obj is CMarketData) marketData = (CMarketData) obj;
			else throw new InvalidOperationException();

			MarketService_.Add(marketData, true);
		}

		/// <summary>
		/// Loose market objects are batched into one CMarketData that is sent after the loop, but
		/// CMarketData items are added at once. An unsupported item throws midway, after earlier
		/// sets were added and before the batch is sent; an empty batch is never sent.
		/// </summary>
		public void SaveObjects(ICollection objs)
		{
			var newMD = new CMarketData();

			foreach (object obj in objs)
			{
				if (obj is CMarketObject) newMD.Add((CMarketObject) obj);
				else if (obj is CMarketData) MarketService_.Add((CMarketData) obj, true);
				else throw new InvalidOperationException();
			}
			if (newMD.Dictionary.Count > 0) MarketService_.Add(newMD, true);
		}
		#endregion


		#region data members & properties
		private CMarketServiceBase MarketService_;
		#endregion
	}
}
