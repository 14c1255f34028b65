/*
 * Looks up domain objects in the App.Db caches and returns shared null objects from CPlNullObjects
 * instead of null, so callers can use the result without null checks. Typed lookups also fall back
 * to the typed null object when the id exists but belongs to another asset type. Default traders,
 * portfolios and datasets come from CDefaultValues, and GetDefaultObject picks a preferred or
 * first entry from any dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using DbObjects;

namespace Raldevel
{
	public class CCachesPlAccess
	{
		public CCachesPlAccess()
		{
		}

		public CAsset GetAsset(int id)
		{
			CAsset result = App.Db.Assets[id];

			return (result != null ? result : NullAsset);
		}
		public CAsset GetAsset(string name)
		{
			CAsset result = null;
			// Linear scan in collection order; if several assets share a name, the first one found
			// is returned.
			foreach(CAsset asset in App.Db.Assets.Collection)
				if (asset.Name == name)
				{
					result = asset;
					break;
				}

			if (result == null) result = NullAsset;
			return result;
		}
		public CStock GetStock(int id)
		{
			CStock result;
			CAsset asset = App.Db.Assets[id];
			// An id that belongs to a bond or currency gives NullStock rather than a cast error.
			if (asset != null && asset is CStock)
				result = (CStock)asset;
			else
				result = NullStock;

			return result;
		}
		public CBond GetBond(int id)
		{
			CBond result;
			CAsset asset = App.Db.Assets[id];
			if (asset != null && asset is CBond)
				result = (CBond)asset;
			else
				result = NullBond;

			return result;
		}
		public CCurrency GetCurrency(int id)
		{
			CCurrency result;
			CAsset asset = App.Db.Assets[id];
			if (asset != null && asset is CCurrency)
				result = (CCurrency)asset;
			else
				result = NullCurrency;

			return result;
		}
		public CCurrency GetCurrency(string name)
		{
			CAsset asset = GetAsset(name);
			// An unknown name yields NullAsset from GetAsset, which then goes through the same
			// type test as a found asset.
			CCurrency result = (asset is CCurrency) ? (CCurrency)asset : NullCurrency;

			return result;
		}
		public CPortfolio GetPortfolio(int id)
		{
			CPortfolio result = App.Db.Portfolios[id];

			return (result != null ? result : NullPortfolio);
		}
		public CCtpt GetCtpt(int id)
		{
			CCtpt result = App.Db.Ctpts[id];

			return (result != null ? result : NullCtpt);
		}
		public CDataset GetDataset(int id)
		{
			CDataset result = App.Db.Datasets[id];

			return (result != null ? result : NullDataset);
		}
		public CTrader GetTrader(int id)
		{
			CTrader result = App.Db.Traders[id];

			return (result != null ? result : NullTrader);
		}
        public CFuturesExchange GetFuturesExchange(int id)
        {
            // The as-cast means a cached entry of another type also falls back to the null object.
            CFuturesExchange result = App.Db.FuturesExchangesCache[id] as CFuturesExchange;

            return result != null ? result : Raldevel.CPlNullObjects.Instance.NullFuturesExchange;
        }
        public CFuturesContract GetFuturesContract(int id)
        {
            CFuturesContract result = App.Db.FuturesContractsCache[id] as CFuturesContract;

            return result != null ? result : Raldevel.CPlNullObjects.Instance.NullFuturesContract;
        }

        public CFuturesContract GetFuturesContract(string name)
        {
            CFuturesContract result = null;
            // Scans the cache values in enumeration order and returns the first contract with a
            // matching name.
            foreach (CFuturesContract contract in App.Db.FuturesContractsCache.Values)
                if (contract.Name == name)
                {
                    result = contract;
                    break;
                }
            if (result == null) result = Raldevel.CPlNullObjects.Instance.NullFuturesContract;
            return result;
        }
        public CExchangeOptionContract GetExchangeOptionContract(int id)
        {
            CExchangeOptionContract result = App.Db.ExchangeOptionContractsCache[id] as CExchangeOptionContract;

            return result != null ? result : Raldevel.CPlNullObjects.Instance.NullExchangeOptionContract;
        }

		public CAsset NullAsset
		{
			get { return CPlNullObjects.Instance.NullAsset; }
		}
		public CStock NullStock
		{
			get { return CPlNullObjects.Instance.NullStock; }
		}
		public CBond NullBond
		{
			get { return CPlNullObjects.Instance.NullBond; }
		}
		public CCurrency NullCurrency
		{
			get { return CPlNullObjects.Instance.NullCurrency; }
		}
		public CPortfolio NullPortfolio
		{
			get { return CPlNullObjects.Instance.NullPortfolio; }
		}
		public CCtpt NullCtpt
		{
			get { return CPlNullObjects.Instance.NullCtpt; }
		}
		public CDataset NullDataset
		{
			get { return CPlNullObjects.Instance.NullDataset; }
		}
		public CTrader NullTrader
		{
			get { return CPlNullObjects.Instance.NullTrader; }
		}
		public bool IsNullObject(Object obj)
		{
			// Compares by reference against null and the NullAsset, NullPortfolio, NullCtpt,
			// NullDataset and NullTrader instances only.
			bool result = (obj == null) || (obj == NullAsset) || (obj == NullPortfolio) || (obj == NullCtpt) || (obj == NullDataset) || (obj == NullTrader);

			return result;
		}
		private int NullId
		{
			get { return DraroVel.CNullObjects.Instance.NullId; }
		}

		public CTrader DefaultTrader
		{
			get { return CDefaultValues.Instance.DefaultTrader; }
		}
		public CPortfolio DefaultPortfolio
		{
			get { return CDefaultValues.Instance.DefaultPortfolio; }
		}
		public CDataset DefaultDataset
		{
			get { return CDefaultValues.Instance.DefaultDataset; }
		}
		public Object GetDefaultObject(IDictionary dictionary, Object preferredObjectKey)
		{
			Object result = null;

			// The preferred value wins only if the key is present and its value is non-null.
			if (dictionary.Contains(preferredObjectKey))
				result = dictionary[preferredObjectKey];

			if (result == null && dictionary.Count > 0)
			{
				// Otherwise the first value in the dictionary's enumeration order is taken; an
				// empty dictionary gives null.
				IEnumerator iterator = dictionary.Values.GetEnumerator();
				iterator.MoveNext();

				result = iterator.Current;
			}

			return result;
		}
	}
}
