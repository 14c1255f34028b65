/*
 * Defines the shared base for trade calculators: a subclass supplies Calculate, may narrow CanUse
 * and may add to the market-data keys it needs. The display name defaults to the runtime type name
 * unless one is passed to the constructor. The key helpers build price, volatility and percent
 * keys for a trade through the key factory singleton. The object helpers build the same keys and
 * look them up in a given CMarketData.
 */
using Raldevel.Trades;

namespace Raldevel
{
	public abstract class CTradeCalculatorBase
	{
		private string FunctionName_;

		/// <summary>
		/// GetType().ToString() gives the namespace-qualified runtime type, so a subclass reports
		/// its own name, e.g. "Trades.CTradeBarrierOptionMvCalculator".
		/// </summary>
		public CTradeCalculatorBase()
		{ FunctionName_ = GetType().ToString(); }

		public CTradeCalculatorBase(string functionName)
		{ FunctionName_ = functionName; }

		public virtual string FunctionName
		{ get { return FunctionName_; } }

		public abstract object Calculate(CTrade trade, CMarketArgumentsValues args);

		/// <summary>
		/// The default accepts every trade; subclasses override it to limit which trades they
		/// handle.
		/// </summary>
		public virtual bool CanUse(CTrade trade, CMarketArgumentsValues args)
		{ return true; }

		/// <summary>
		/// Creates a new key set only when keys is null; otherwise the caller's set comes back
		/// unchanged, so overrides can add to one collection.
		/// </summary>
		public virtual CMarketDataKeys GetMarketDataNeeded(CTrade trade, CMarketDataKeys keys, CMarketArgumentsValues args)
		{
			if (keys == null) keys = new CMarketDataKeys();
			return keys;
		}

		public override string ToString()
		{ return FunctionName; }

		#region Market data keys

		public CMarketObjectKey TradePriceKey(CTrade trade, CDateDataset dd)
		{
			CMarketObjectKey key = CMarketObjectKeyFactory.Instance.CreatePriceKey(trade.Asset, dd);
			return key;
		}

		public CMarketObjectKey TradeVolatilityKey(CTrade trade, CDateDataset dd)
		{
			CMarketObjectKey key = CMarketObjectKeyFactory.Instance.CreateVolatilityKey(trade.Asset, dd);
			return key;
		}

		public CMarketObjectKey TradePercentKey(CTrade trade, CDateDataset dd)
		{
			// Unlike the price and volatility keys, the percent key is built from the asset's
			// pricing currency, not from the asset itself.
			CMarketObjectKey key = CMarketObjectKeyFactory.Instance.CreatePercentKey(trade.Asset.CurrencyPricing, dd);
			return key;
		}

		#endregion

		#region Market data objects

		public CMarketObject TradePrice(CTrade trade, CDateDataset dd, CMarketData md)
		{
			CMarketObjectKey key = TradePriceKey(trade, dd);
			CMarketObject marketObject = md.GetMarketObject(key);
			return marketObject;
		}

		public CMarketObject TradeVolatility(CTrade trade, CDateDataset dd, CMarketData md)
		{
			CMarketObjectKey key = TradeVolatilityKey(trade, dd);
			CMarketObject marketObject = md.GetMarketObject(key);
			return marketObject;
		}

		public CMarketObject TradePercent(CTrade trade, CDateDataset dd, CMarketData md)
		{
			CMarketObjectKey key = TradePercentKey(trade, dd);
			CMarketObject marketObject = md.GetMarketObject(key);
			return marketObject;
		}

		#endregion
	}
}
