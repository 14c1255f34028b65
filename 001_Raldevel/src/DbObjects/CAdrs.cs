/*
 * Keeps the list of ADR links in an XPO-backed CDataCollectionXpo, where each CAdr ties one stock
 * to a base stock. Add and Remove keep each linked stock's Adr back-reference in step with the
 * collection, and they save the stock before the collection changes. Lookups first resolve an
 * integer stock id through App.Db.Caches. When the cache returns its NullStock, they answer null,
 * false or an empty list without querying. Otherwise they filter the collection on its "Stock" or
 * "BaseStock" member.
 */
using System;
using System.Collections;

using DevExpress.Xpo;
using DevExpress.Data.Filtering;

using Raldevel;

using DbCollection;

namespace DbObjects
{
	#region CAdrs

	[Serializable]
	public class CAdrs
	{
		#region LifeCycle

		public CAdrs()
		{
			this.Collection_ = new CDataCollectionXpo(typeof(CAdr));
		}

		#endregion
		#region Properties

		private readonly CDataCollectionXpo Collection_;
		public ICollection Collection
		{
			get
			{
				return this.Collection_;
			}
		}

		#endregion
		#region Methods

		public void Add(CAdr adr)
		{
			// Validation runs first, so a rejected ADR leaves both the stock and the collection
			// untouched.
			this.ValidateAdd(adr);

			adr.Stock.Adr = adr;
			adr.Stock.Save();

			this.Collection_.Add(adr);
		}

		/// <summary>
		/// Throws ApplicationException in three cases, checked in this order: the stock is already
		/// listed as an ADR, the stock is already some ADR's base, or the ADR points at its own
		/// base. The first rule that fails decides the message.
		/// </summary>
		public void ValidateAdd(CAdr adr)
		{
			if (this.IsAdr(adr.StockId))
				throw new ApplicationException("This ADR has already been added to the list.");
			
			if (this.IsBaseStock(adr.StockId))
				throw new ApplicationException("This stock has ADRs and cannot be an ADR itself.");

			if (adr.StockId == adr.BaseStockId)
				throw new ApplicationException("The base stock and its ADR must be two different stocks.");

		}

		public void Remove(CAdr adr)
		{
			adr.Stock.Adr = null;
			adr.Stock.Save();

			this.Collection_.Remove(adr);
		}

		public CAdr this[int StockId]
		{
			get
			{
				CAdr adr = null;

				CStock stock = App.Db.Caches.GetStock(StockId);

				// An id the cache does not know returns null instead of running a query.
				if (stock != App.Db.Caches.NullStock)
				{
					CriteriaOperator filter = new BinaryOperator("Stock", stock);
					adr = this.Collection_.GetFirstObject(filter) as CAdr;
				}

				return adr;
			}
		}

		public void Clear()
		{
			// Walks a copy of the list, because Remove takes each item out of the collection that
			// would otherwise be enumerated.
			foreach(CAdr adr in new ArrayList(this.Collection))
				this.Remove(adr);
		}

		public ICollection GetAdrs(int BaseStockId)
		{
			ICollection list;

			CStock stock = App.Db.Caches.GetStock(BaseStockId);
				
			// For an unknown base id the result is an empty ArrayList, not null.
			if (stock != App.Db.Caches.NullStock)
			{
				CriteriaOperator filter = new BinaryOperator("BaseStock", stock);

				list = ((CDataCollectionBase)this.Collection_).GetList(filter);
			}
			else
				list = new ArrayList();

			return list;
		}

		public int[] GetAdrIds(int BaseStockId)
		{
			ArrayList list = new ArrayList();

			foreach(CAdr adr in this.GetAdrs(BaseStockId))
				list.Add(adr.StockId);

			int[] ids = new int[list.Count];

			list.CopyTo(ids);

			return ids;
		}

		public CStock[] GetAdrStocks(int baseStockId)
		{
			ArrayList stocks = new ArrayList();

			int[] ids = this.GetAdrIds(baseStockId);
			foreach(int id in ids)
			{
				CAsset asset = App.Db.Caches.GetAsset(id);
				stocks.Add(asset);
			}

			CStock[] retStocks = (CStock[])stocks.ToArray(typeof(CStock));

			return retStocks;
		}

		public int[] GetBaseStockIds()
		{
			ArrayList list = new ArrayList();

			// Keeps only the first occurrence of each base id, in collection order. For example,
			// links with bases 5, 7 and 5 give [5, 7].
			foreach(CAdr adr in this.Collection)
				if (!list.Contains(adr.BaseStockId))
					list.Add(adr.BaseStockId);

			int[] baseStockIds = new int[list.Count];

			list.CopyTo(baseStockIds);

			return baseStockIds;
		}

		public bool IsAdr(int StockId)
		{
			bool isAdr = false;

			CStock stock = App.Db.Caches.GetStock(StockId);
			
			if (stock != App.Db.Caches.NullStock)
			{
				CriteriaOperator filter = new BinaryOperator("Stock", stock);
				IList list = ((CDataCollectionBase)this.Collection_).GetList(filter);
				// True as soon as one link uses this stock as its ADR. An id the cache does not
				// know gives false.
				isAdr = list.Count > 0;
			}

			return isAdr;
		}

		public bool IsBaseStock(int StockId)
		{
			bool isBase = false;

			CStock stock = App.Db.Caches.GetStock(StockId);
			
			if (stock != App.Db.Caches.NullStock)
			{
				CriteriaOperator filter = new BinaryOperator("BaseStock", stock);
				IList list = ((CDataCollectionBase)this.Collection_).GetList(filter);
				// True when at least one link uses this stock as its base. An id the cache does
				// not know gives false.
				isBase = list.Count > 0;
			}

			return isBase;
		}

		#endregion
	}

	#endregion
}
