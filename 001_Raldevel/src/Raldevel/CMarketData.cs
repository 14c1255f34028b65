/*
 * Holds market objects in one hashtable keyed by CMarketObjectKey, with at most one object per
 * key. The objects are prices, percents, volatilities, fx rates and other types. Every Add
 * overload ends in Add(CMarketObject), so a later object for an existing key replaces the earlier
 * one; the typed AddXxx helpers only build the key through CMarketObjectKeyFactory and pass the
 * value on. GetMarketObject and its typed wrappers fall back to a placeholder from the market
 * service when a key is absent, while GetMarketObjectOrNull returns null. The same hashtable backs
 * Dictionary, the enumerator and the lazily built IList adapter.
 */
using System;
using System.Collections;

using Raldevel.MarketData;
using DbObjects;

namespace Raldevel
{
	public class CMarketData : ICloneable, IEnumerable,IFxRatesProvider
	{
		private CMarketDataList MarketDataList_;

		/// <summary>
		/// Hashtable places each entry by its key's hash when it is inserted, which is why
		/// SetDataset re-adds every object after editing key fields.
		/// </summary>
		private Hashtable Dictionary_ = new Hashtable();
		public CMarketData()
		{
		}
		//PROPERTIES
		public IDictionary Dictionary
		{
			get{ return this.Dictionary_;}
		}
		public CMarketDataKeys MarketDataKeys
		{
			get
			{
				// The cast to CMarketObjectKey[] throws InvalidCastException if any stored key is
				// of another type.
				ArrayList list = new ArrayList(this.Dictionary.Keys);
				CMarketObjectKey[] keys = (CMarketObjectKey[])list.ToArray(typeof(CMarketObjectKey));
				CMarketDataKeys marketDataKeys = new CMarketDataKeys(keys);
				return marketDataKeys;
			}
		}
		//ADD MarketObject
		public void Add(CMarketObject mo)
		{
			// Removing first turns Add into a replace; Hashtable.Add throws ArgumentException on a
			// duplicate key.
			if(this.Dictionary_.ContainsKey(mo.Key)) this.Dictionary_.Remove(mo.Key);
			this.Dictionary_.Add(mo.Key,mo);
		}
		public void Add(CMarketObjectKey key, double marketObjectValue)
		{
			// The type info registered for the key's market object type builds the object from the
			// single value.
			CMarketDataTypeInfo typeInfo = CMarketDataManager.Instance.GetTypeInfo(key.MarketObjectType);
			CMarketObject mo = typeInfo.CreateMarketObject(key,marketObjectValue);
			this.Add(mo);
		}
		public void Add(IDictionary dic, enmMarketObjectType marketObjectType)
		{
			foreach(DictionaryEntry entry in dic)
			{
				CKey k     = (CKey)entry.Key;
				CPrice val = (CPrice)entry.Value;
				CMarketObjectKey key   = new CMarketObjectKey(marketObjectType,k);
				// Bid and ask are used as given, and a plain CMarketObject is built without the
				// type-info lookup used by the single-value overload.
				CMarketObject mo       = new CMarketObject(key,val.Bid,val.Ask); 
				this.Add(mo);
			}
		}
		public void Add(CMarketData md)
		{
			// Skipping self avoids changing this hashtable while enumerating it, which would throw
			// InvalidOperationException. Objects are shared by reference, not copied.
			if(!ReferenceEquals(this,md))
			{
				foreach(CMarketObject mo in md.Dictionary.Values) this.Add(mo);
			}
		}
		//ADD SPECIFIC MarketObjects  using default current dataset
		public void AddCurrentPrice(string assetName, double value)
		{
			CMarketObjectKey key = CMarketObjectKeyFactory.Instance.CreatePriceKey(assetName);
			this.Add(key,value);
		}
		public void AddCurrentPercent(string currencyName, double value)
		{
			CMarketObjectKey key = CMarketObjectKeyFactory.Instance.CreatePercentKey(currencyName);
			this.Add(key,value);
		}
		public void AddCurrentVolatility(string assetName, double value)
		{
			CMarketObjectKey key = CMarketObjectKeyFactory.Instance.CreateVolatilityKey(assetName);
			this.Add(key,value);
		}
		public void AddCurrentFxRate(string currencyOneName, string currencyTwoName, double value)
		{
			CMarketObjectKey key = CMarketObjectKeyFactory.Instance.CreateFxRateKey(currencyOneName, currencyTwoName);
			this.Add(key,value);
		}
		//ADD SPECIFIC MarketObjects using the passed dataset 
		public void AddPrice(string assetName, double value, CDateDataset dd)
		{
			CMarketObjectKey key = CMarketObjectKeyFactory.Instance.CreatePriceKey(assetName,dd);
			this.Add(key,value);
		}
		public void AddPercent(string currencyName, double value, CDateDataset dd)
		{
			CMarketObjectKey key = CMarketObjectKeyFactory.Instance.CreatePercentKey(currencyName,dd);
			this.Add(key,value);
		}
		public void AddVolatility(string assetName, double value, CDateDataset dd)
		{
			CMarketObjectKey key = CMarketObjectKeyFactory.Instance.CreateVolatilityKey(assetName,dd);
			this.Add(key,value);
		}
		public void AddFxRate(string currencyOneName, string currencyTwoName, double value, CDateDataset dd)
		{
			CMarketObjectKey key = CMarketObjectKeyFactory.Instance.CreateFxRateKey(currencyOneName, currencyTwoName,dd);
			this.Add(key,value);
		}
		//GET MarketObjects
		public CMarketObject GetMarketObject(CMarketObjectKey key) 
		{
			// The Hashtable indexer yields null for an absent key. The placeholder from the market
			// service is returned but not stored, so each miss asks the service again.
			CMarketObject mo = (CMarketObject)this.Dictionary_[key];
			if(mo == null) mo = App.Db.MarketService.CreateMissingMarketObject(key);
			return mo;
		}
		public CMarketObject GetMarketObjectOrNull(CMarketObjectKey key) 
		{
			CMarketObject mo = (CMarketObject)this.Dictionary_[key];
			return mo;
		}
		public CMarketObject GetPrice(int assetId, int priceCurrencyId,DateTime date,bool isCurrent, int datasetId)
		{
			CMarketObjectKey key = CMarketObjectKey.Factory.CreatePriceKey(assetId,priceCurrencyId, date,isCurrent,datasetId);
			return this.GetMarketObject(key);
		}
		public CMarketObject GetPercent(int currencyId,DateTime date,bool isCurrent, int datasetId)
		{
			CMarketObjectKey key = CMarketObjectKey.Factory.CreatePercentKey(currencyId,date,isCurrent,datasetId);
			return this.GetMarketObject(key);
		}
		public CMarketObject GetVolatility(int assetId, int priceCurrencyId,  DateTime date,bool isCurrent, int datasetId)
		{
			CMarketObjectKey key = CMarketObjectKey.Factory.CreateVolatilityKey(assetId,priceCurrencyId,date,isCurrent,datasetId);
			return this.GetMarketObject(key);
		}
		public CMarketObject[] GetMarketObjects(enmMarketObjectType type)
		{
			ArrayList ar = new ArrayList();
			foreach(CMarketObject mo in this.Dictionary_.Values)
			{
				if(mo.Key.MarketObjectType == type) ar.Add(mo);
			}
			return (CMarketObject[])ar.ToArray(typeof(CMarketObject));
		}
		/// <summary>
		/// Keys with no entry are skipped, so the result can hold fewer objects than keys. The
		/// objects are shared with this set.
		/// </summary>
		public CMarketData GetMarketData(CMarketDataKeys keys)
		{
			CMarketData markedData = new CMarketData();
			foreach(CMarketObjectKey key in keys.Collection)
			{
				CMarketObject mo = (CMarketObject)this.Dictionary[key];
				if(mo != null) markedData.Add(mo);
			}
			return markedData;
		}
		//REMOVE
		public void Remove(CMarketObjectKey key)
		{
			this.Dictionary_.Remove(key);
		}
		public void Remove(CMarketDataKeys keys)
		{
			foreach(CMarketObjectKey key in keys.Collection) this.Remove(key);
		}
		//GET AVAILABLE KEYS
		public CMarketDataKeys GetMissingKeys(CMarketDataKeys neededKeys)
		{
			CMarketDataKeys missingKeys = new CMarketDataKeys();
			foreach(CMarketObjectKey key in neededKeys.Collection)
			{
				if(!this.Dictionary.Contains(key)) missingKeys.Add(key);
			}
			return missingKeys;
		}
		public CMarketDataKeys GetAvailableKeys(CMarketDataKeys neededKeys)
		{
			CMarketDataKeys availableKeys = new CMarketDataKeys();
			foreach(CMarketObjectKey key in neededKeys.Collection)
			{
				if(this.Dictionary.Contains(key)) availableKeys.Add(key);
			}
			return availableKeys;
		}
		public CMarketDataKeys GetMarketDataKeys()
		{
			CMarketDataKeys keys = new CMarketDataKeys();
			foreach(CMarketObjectKey key in this.Dictionary.Keys)  keys.Add(key);
			return keys;

		}
		//ICloneable Impelemntation
		public object Clone()
		{
			CMarketData md = new CMarketData();
			foreach(CMarketObject mo1 in this.Dictionary.Values)
			{
				// Each object is cloned so the new set can be edited independently, and it is
				// stored under whatever Key its clone reports.
				CMarketObject mo = (CMarketObject)mo1.Clone();
				md.Add(mo);
			}
			return md;

		}
		//IList adapter
		public IList List
		{
			get
			{
				// The adapter is built once over this instance's hashtable and then reused.
				if(this.MarketDataList_ == null) this.MarketDataList_ = new CMarketDataList(this);
				return this.MarketDataList_;
			}
		}
		//IEnumerable implementation
		public IEnumerator GetEnumerator()
		{
			return this.Dictionary.Values.GetEnumerator();
		}
		//Nested class
		private class CMarketDataList : BaseClasses.CListAdapterForDictionary
		{
			private CMarketData MarketData_;

			public CMarketDataList(CMarketData md) : base(md.Dictionary)
			{
				this.MarketData_ = md;
			}
			public CMarketData MarketData
			{
				get{ return this.MarketData_;}
			}
		}
		public double Convert(CCurrency currencyFrom, CCurrency currencyTill, DateTime date, bool isCurrent, CDataset dataset)
		{
			// Passes this market data set to the fx-rates service as the rate source, together
			// with the trailing true flag.
			double fx = App.Db.FxRatesService.Convert(currencyFrom.Id,currencyTill.Id,date,isCurrent,dataset.Id,this,true);
			return fx;
		}

		/// <summary>
		/// Sets DatasetId on every stored key and on each object's own key, then clears the table
		/// and re-adds all objects so they sit under their updated keys. If two entries end up with
		/// equal keys, Add keeps the one re-added last and the set shrinks.
		/// </summary>
		public void SetDataset(int datasetId)
		{
			IDictionary tmp = this.Dictionary;
			foreach(DictionaryEntry entry in tmp)
			{
				((CMarketObjectKey)entry.Key).DatasetId = datasetId;
			}
			foreach(CMarketObject mo in tmp.Values)
			{
				mo.Key.DatasetId = datasetId;
			}
			foreach(CMarketObjectKey key in tmp.Keys)
			{
				key.DatasetId = datasetId;
			}
			// The values are copied before Clear, because Hashtable.Values is a live view that
			// Clear would empty.
			ArrayList values = new ArrayList(tmp.Values);
			this.Dictionary_.Clear();
			foreach(CMarketObject mo in values)
				this.Add(mo);
		}

		public static CMarketDataFactory Factory
		{
			get{ return CMarketDataFactory.Instance;}
		}
	}
}
