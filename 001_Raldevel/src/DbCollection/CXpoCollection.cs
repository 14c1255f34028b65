/*
 * Persists an aggregated one-to-many list of child items through XPO and exposes it with
 * list-style operations. Every operation goes through the List property, which calls Subscribe
 * before returning the association collection named "List". Add, Remove and IndexOf are the
 * virtual primitives, and AddRange, RemoveRange, Clear, Contains and ImportRange are built on
 * them, so a subclass that overrides them changes the bulk operations too. Sort and CloneWithList
 * rebuild the list from clones of the current items.
 */
using System;
using System.Collections;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DbCollection;

namespace DbCollection
{
	[MapInheritance(MapInheritanceType.OwnTable)]
	[DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent)]
	public class CXpoCollection : CXpoObject, IEnumerable
	{
		#region CXpoCollection

		#region CXpoCollection

		public CXpoCollection() : base(){}

		public CXpoCollection(Session session) : base(session)
		{
		}
		
		#endregion

		#endregion

        /// <summary>
        /// Aggregated marks the items as owned parts of this object in XPO.
        /// </summary>
        [Association("CXpoCollection-CXpoCollectionItem", typeof(CXpoCollectionItem)), Aggregated()]
		public XPCollection List 
		{
			get { Subscribe(); return GetCollection("List"); } 
		}
        public virtual void Add(object value)
        {
            List.Add(value);
        }

        public virtual void Remove(object value)
        {
            List.Remove(value);
        }

        public void AddRange(ICollection collection)
        {
            foreach (object i in collection)
            {
                Add(i);
            }
        }

        public void RemoveRange(ICollection collection)
        {
            foreach (object i in collection)
            {
                Remove(i);
            }
        }

        /// <summary>
        /// Copies the items into a snapshot first, so removing them does not change the sequence
        /// being iterated; each removal goes through the virtual Remove.
        /// </summary>
        public virtual void Clear()
        {
            ArrayList oo = new ArrayList(List);
            RemoveRange(oo);
        }
        
		public bool Contains (object value)
		{
            return IndexOf(value)>= 0;
		}

        public virtual int IndexOf(object value)
        {
            return List.IndexOf(value);
        }

        public virtual object this[int index]
        {
            get	{ return List[index]; }
        }

        public int Count { get { return List.Count; } }

        /// <summary>
        /// After sorting, the list holds the sorted clones, not the original item objects; items
        /// must be CXpoObject and comparable with each other.
        /// </summary>
        public void Sort()
        {
            ArrayList oo = new ArrayList(CloneList());
            oo.Sort();

            ImportRange(oo);
        }

        public void ImportRange(ICollection collection)
        {
            Clear();
            AddRange(collection);
        }

        /// <summary>
        /// Each item is cast to CXpoObject, so any other item type throws InvalidCastException; the
        /// returned list is separate from this collection.
        /// </summary>
        public IList CloneList()
        {
            ArrayList o = new ArrayList();
            for (int i = 0; i < Count; i++)
                o.Add(((CXpoObject)this[i]).Clone());

            return o;
        }

        public CXpoCollection CloneWithList()
        {
            // ImportRange clears the copy's list before adding clones of this collection's items,
            // so the copy holds its own cloned items.
            CXpoCollection o = (CXpoCollection)base.Clone();
            o.ImportRange(CloneList());

            return o;
        }

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            return List.GetEnumerator();
        }

        #endregion
    }
}
