/*
 * Contract for fetching market objects, either by key or as a price, percent or volatility looked
 * up by asset or currency ids, date, current flag and dataset id.
 */
using System;
using DbObjects;

namespace Raldevel 
{
	/// <summary>
	/// Description of IMarketDataProvider.
	/// </summary>
	public interface IMarketDataProvider 
	{
		CMarketObject GetMarketObject(CMarketObjectKey key);

		CMarketObject GetPrice(int assetId, int priceCurrencyId, DateTime date, bool isCurrent, int datasetId);
		CMarketObject GetPercent(int currencyId, DateTime date, bool isCurrent, int datasetId);
		CMarketObject GetVolatility(int assetId, int priceCurrencyId, DateTime date, bool isCurrent, int datasetId);
	}
}
