/*
 * Keeps an ordered list of market object keys without repeats, with helpers to add price, percent
 * and volatility keys, filter by market object type and build copies. Repeats are judged by the
 * keys' Equals. An overload ignores date and dataset, and CreateMarketDataKeysUnique uses it to
 * collapse keys that differ only there before stamping a common date, current flag and dataset on
 * them. Clone and the unique-copy methods fill the new object with clones of the keys rather than
 * the same key objects.
 */
using System;
using System.Collections;
using Raldevel;
using DbObjects;
using DraroVel;

namespace Raldevel
{
	public class CMarketDataKeys:ICloneable,IEnumerable
	{
		#region Attributes

		/// <summary>
		/// Insertion order is kept. Collection exposes this list itself, so adding through it skips
		/// the null and repeat checks in Add.
		/// </summary>
		private ArrayList Collection_ = new ArrayList();
		#endregion
		#region Construction and Destruction
		//--------------------------------------------------------------					
		//					CONSTRUCTION AND DESTRUCTION
		//--------------------------------------------------------------	
public CMarketDataKeys(){}
		public CMarketDataKeys(CMarketObjectKey[] keys)
		{
			Add(keys);
		}

		#endregion
		#region Properties
   //--------------------------------------------------------------					
    //							PROPERTIES
    //--------------------------------------------------------------	
    
        public CMarketObjectKey[] Array
		{
			get
			{
				// Returns a new array each time, so changing it does not alter the list.
				return (CMarketObjectKey[])Collection_.ToArray(typeof(CMarketObjectKey));
			}
		}


		public IList Collection
		{
			get
			{
				return Collection_;
			}
		}
		#endregion
		#region Methods

		public void Add(CMarketObjectKey marketObjectKey)
		{
			// Null keys are ignored, and a key equal to one already held, date and dataset
			// included, is skipped.
			if(marketObjectKey == null)
				return;

			// adicionar somente se a chave de dados do mercado já não existe
			if(!Contains(marketObjectKey, false))
				Collection_.Add(marketObjectKey);
		}	


		public void Add(CMarketObjectKey[] keys)
		{
			foreach(CMarketObjectKey key in keys)
				Add(key);
		}

		

		public bool Contains(CMarketObjectKey marketObjectKey, bool ignoreDateDataset)
		{
			bool contains = false;
			
			// ArrayList.Contains compares with Equals(object); the other branch uses the key's
			// Equals overload that takes the ignore flag.
			if(!ignoreDateDataset)
				contains = Collection_.Contains(marketObjectKey);
			else
			{
				foreach(CMarketObjectKey key in Collection)
				{
					if(key.Equals(marketObjectKey, ignoreDateDataset))
					{
						contains = true;
						break;
					}
				}
			}

			return contains;
		}

		public bool Contains(CMarketObjectKey marketObjectKey)
		{
			bool contains = Contains(marketObjectKey, false);
			return contains;
		}


		public void AddPrice(DateTime date, bool isCurrent, int datasetId, int assetId)
		{
			CMarketObjectKey key = CMarketObjectKey.Factory.CreatePriceKey(assetId, date, isCurrent, datasetId);
			Add(key);
		}

		public void AddPercent(DateTime date, bool isCurrent, int datasetId, int currencyId)
		{
			CMarketObjectKey key = CMarketObjectKey.Factory.CreatePercentKey(currencyId, date, isCurrent, datasetId);
			Add(key);
		}

		public void AddVolatility(DateTime date, bool isCurrent, int datasetId, int assetId)
		{
			CMarketObjectKey key = CMarketObjectKey.Factory.CreateVolatilityKey(assetId, date, isCurrent, datasetId);
			Add(key);
		}
		


		public CMarketDataKeys GetKeys(enmMarketObjectType[] types)
		{
			CMarketDataKeys keys = new CMarketDataKeys();

			foreach(enmMarketObjectType type in types)
				keys.Add( GetKeys(type) );

			return keys;
		}

		

		public CMarketObjectKey[] GetKeys(enmMarketObjectType type)
		{
			ArrayList returnKeys = new ArrayList(Collection.Count);

			//pegar somente as chaves de dados de mercado do tipo requerido
			foreach(CMarketObjectKey key in Collection)
			{
				if(key.MarketObjectType == type)
					returnKeys.Add(key);
			}

			CMarketObjectKey[] keysArray = (CMarketObjectKey[])returnKeys.ToArray(typeof(CMarketObjectKey));
			return keysArray;
		}


		public CMarketDataKeys GetMarketDataKeys(enmMarketObjectType type)
		{
			CMarketDataKeys keys = new CMarketDataKeys();
			
			// pega as chaves daquele tipo
			CMarketObjectKey[] marketKeys = GetKeys(type);
			keys.Add(marketKeys);

			return keys;
		}

	
		public ICollection GetDbKeys(enmMarketObjectType type)
		{
			ArrayList dbKeys = new ArrayList();

			CMarketObjectKey[] marketKeys = GetKeys(type);
			foreach(CMarketObjectKey key in marketKeys)
				dbKeys.Add(key.DbKey);

			return dbKeys;
		}

		//-------------------------------------------------------


		/// <summary>
		/// Creates a market data keys object holding clones
		/// of the keys of this object, skipping keys that
		/// differ only by date and dataset.
		/// </summary>
		/// <returns></returns>
		public CMarketDataKeys CreateMarketDataKeysUnique()
		{
			CMarketDataKeys marketDataKeys = new CMarketDataKeys();
			
			foreach(CMarketObjectKey keyCheck in Collection)
			{
				// Only the first key of each group that differs only by date and dataset is kept.
				if(marketDataKeys.Contains(keyCheck, true))
					continue;

				CMarketObjectKey keyClone = (CMarketObjectKey)keyCheck.Clone();
				
				marketDataKeys.Add(keyClone);
			}							

			return marketDataKeys;
		}

		
		/// <summary>
		/// Creates unique keys with date and iscurrent embedded.
		/// </summary>
		/// <param name="date"></param>
		/// <param name="isCurrent"></param>
		/// <returns></returns>
		public CMarketDataKeys CreateMarketDataKeysUnique(DateTime date, bool isCurrent, int datasetId)
		{
			CMarketDataKeys marketDataKeys = CreateMarketDataKeysUnique();

			// The keys here are clones, so stamping them leaves this object's keys unchanged. A
			// datasetId of 0 keeps each clone's own dataset.
			for(int i=0; i<marketDataKeys.Collection.Count; i++)
			{
				CMarketObjectKey key = (CMarketObjectKey)marketDataKeys.Collection[i];
				key.Date = date;
				key.IsCurrent = isCurrent;

				if(datasetId != 0)
					key.DatasetId = datasetId;
			}

			return marketDataKeys;
		}
		

		#region Remove Stuff

		public void Remove(CMarketObjectKey key)
		{
			// ArrayList.Remove removes the first equal key and does nothing if none is found.
			Collection_.Remove(key);
		}


		public void Remove(CMarketDataKeys keys)
		{
			foreach(CMarketObjectKey key in keys.Collection)
				Remove(key);
		}


		#endregion Remove Stuff

		#endregion
		#region ICloneable

		public object Clone()
		{
			CMarketDataKeys keys = new CMarketDataKeys();

			foreach(CMarketObjectKey key in Collection)
			{
				CMarketObjectKey keyClone = (CMarketObjectKey)key.Clone();
				keys.Add(keyClone);
			}

			return keys;
		}
		#endregion
		#region Validation and exception handling

		public bool AllKeysAreUnique
		{
			get
			{
				bool success = true;

				try
				{
					// Hashtable.Add throws on a repeated key. The exception is reported through
					// CGui.Exception and turned into false, which catches repeats that entered
					// through Collection.
					Hashtable table = new Hashtable();
					foreach(CMarketObjectKey key in Collection)
						table.Add(key, key);

				}
				catch(Exception excp)
				{
					CGui.Exception(excp);
					success = false;
				}
				return success;
			}
		}

		#endregion
		#region IEnumerable

		public IEnumerator GetEnumerator()
		{
			// Enumerates the live list, so changing it during enumeration makes the enumerator
			// throw.
			return Collection.GetEnumerator();
		}

		#endregion
	}
}
