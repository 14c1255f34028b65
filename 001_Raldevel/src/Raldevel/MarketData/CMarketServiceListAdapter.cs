/*
 * Adapts a CMarketServiceBase to the non-generic IList interface, so that adding or removing items
 * writes market data through the service. Input to Add, Insert and Remove is normalised to a
 * CMarketData by ObjectTo. Reading, indexing, clearing and enumerating throw
 * NotSupportedException, and Count is always 0.
 */
using System;
using System.Collections;
using BaseClasses;

namespace Raldevel.MarketData
{
	public class CMarketServiceListAdapter : IList
	{
		#region Fields
		private CMarketServiceBase MarketService_;
		#endregion
		#region Constructors
		/// <summary>
		/// The parameterless constructor leaves MarketService null, so it must be set before Add,
		/// Insert or Remove are called.
		/// </summary>
		public CMarketServiceListAdapter()
		{
		}

		public CMarketServiceListAdapter(CMarketServiceBase marketService)
		{
			MarketService_ = marketService;
		}

		#endregion
		#region Properties
		public CMarketServiceBase MarketService
		{
			get{ return MarketService_;}
			set{ MarketService_ = value;}
		}



		#endregion
		#region IList Members

		bool IList.IsReadOnly
		{
			get { return false; }
		}

		object IList.this[int index]
		{
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}

		void IList.RemoveAt(int index)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The index is ignored and the value is simply added through the service.
		/// </summary>
		public void Insert(int index, object value)
		{
			Add(value);
		}

		public void Remove(object value)
		{
            MarketService.Remove(ObjectTo(value), true);
		}

		bool IList.Contains(object value)
		{
            throw new NotSupportedException();
		}

		void IList.Clear()
		{
			throw new NotSupportedException();
		}

		int IList.IndexOf(object value)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The service call receives the value as CMarketData. The returned index is always 0,
		/// because the list exposes no positions.
		/// </summary>
		public int Add(object value)
		{
            MarketService.Add(ObjectTo(value), true);
			return 0;
		}

		bool IList.IsFixedSize
		{
			get { return false; }
		}

        /// <summary>
        /// This accepts a CMarketObject, which is wrapped in a new CMarketData, or a CMarketData as
        /// it is. It also accepts a one-dimensional array whose element type is CMarketObject or
        /// derives from it, which is copied into a new CMarketData. Anything else, including null,
        /// throws InvalidOperationException.
        /// </summary>
        private CMarketData ObjectTo(object obj)
        {
            CMarketData result = null;
            if (obj is CMarketObject)
            {
                result = new CMarketData();
                result.Add((CMarketObject)obj);
            }
            else if (obj is CMarketData)
            {
                result = (CMarketData)obj;
            }
            else if (obj != null)
            {
                Type type = obj.GetType();
                if (type.IsArray && type.GetArrayRank() == 1 && typeof(CMarketObject).IsAssignableFrom(type.GetElementType()))
                {
                    result = new CMarketData();
                    var objs = (IEnumerable)obj;
                    foreach (CMarketObject mo in objs)
                        result.Add(mo);
                }
            }
            if (result == null)
                throw new InvalidOperationException();
            return result;
        }
		#endregion

		#region ICollection Members

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		int ICollection.Count
		{
			get { return 0; }
		}

		void ICollection.CopyTo(Array array, int index)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The market service object is returned as the synchronisation root.
		/// </summary>
		object ICollection.SyncRoot
		{
			get { return MarketService; }
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
