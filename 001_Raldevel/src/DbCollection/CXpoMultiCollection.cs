/*
 * Keeps references to arbitrary persistent objects by wrapping each in a CXpoMultiCollectionItem
 * stored in the inherited List. The overrides translate between the two views: Add wraps, while
 * the indexer, IndexOf, ItemList and the enumerator unwrap to Item, so callers see the referenced
 * objects rather than the wrapper rows. Because the base bulk operations call these virtual
 * members, AddRange, Contains and ImportRange also work on unwrapped objects.
 */
using System;
using System.Collections;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DbCollection;
using System.Collections.Generic;

namespace DbCollection
{
	[MapInheritance(MapInheritanceType.OwnTable)]
	[DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent)]
	public class CXpoMultiCollection : CXpoCollection
	{
		public CXpoMultiCollection() : base(){	}
		
		public CXpoMultiCollection(Session session) : base(session){}

        /// <summary>
        /// Builds a new array of unwrapped items on each access, so IndexOf and Remove each cost a
        /// full pass over the list.
        /// </summary>
        public IList<CXpoObject> ItemList
        {
            get
            {
                CXpoObject[] i = new CXpoObject[List.Count];
                for (int y = 0; y < List.Count; y++)
                    i[y] = ((CXpoMultiCollectionItem)List[y]).Item;

                return i;
            }
        }

        #region Overrides

        public override void Add(object value)
        {
            CXpoMultiCollectionItem i = new CXpoMultiCollectionItem();
            i.Item = (CXpoObject)value;

            List.Add(i);
        }
        /// <summary>
        /// Finds the position among unwrapped items, then passes the wrapper at that position
        /// (through the base indexer) to the base Remove; values not found are ignored.
        /// </summary>
        public override void Remove(object value)
        {
            int i = IndexOf(value);

            if (i >= 0) base.Remove(base[i]);
        }
        /// <summary>
        /// Removes wrappers straight from List, because the overridden Remove expects unwrapped
        /// objects and would not find wrappers.
        /// </summary>
        public override void Clear()
        {
            ArrayList oo = new ArrayList(List);

            foreach (object i in oo)
                List.Remove(i);
        }
        public override int IndexOf(object value)
        {
            return ItemList.IndexOf((CXpoObject)value);
        }
        public override object this[int index]
        {
            get
            {
                return ((CXpoMultiCollectionItem)List[index]).Item;
            }
		}

        #endregion

		#region IEnumerable Members

		/// <summary>
		/// This hides rather than overrides the base method, so foreach over a CXpoMultiCollection
		/// variable unwraps items, while enumeration through a CXpoCollection or IEnumerable
		/// reference yields the wrapper items.
		/// </summary>
		public new IEnumerator GetEnumerator()
		{
            return new MultiCollectionEnumerator(List.GetEnumerator());
		}

        #endregion

        #region MultiCollectionEnumerator
        class MultiCollectionEnumerator : IEnumerator
        {
            IEnumerator Enumerator_;
			public MultiCollectionEnumerator(IEnumerator enumerator)
			{
                Enumerator_ = enumerator;
		    }
		
            #region IEnumerable Members

            public object Current
            {
                get { return ((CXpoMultiCollectionItem)Enumerator_.Current).Item; }
            }
	
            public bool MoveNext()	{ return Enumerator_.MoveNext();       }
	
            public void Reset()		{ Enumerator_.Reset(); }

            #endregion
        }

        #endregion
    }
}
