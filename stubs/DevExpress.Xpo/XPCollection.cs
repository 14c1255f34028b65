// Stand-in for DevExpress XPO (DevExpress.Xpo.dll): XPCollection, its change event, SortProperty
// and XPPageSelector. A collection is either a query (the objects of a type and its subclasses
// that match a criteria) or the association collection of an owner; it loads on first use,
// Reload makes it load again on the next use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Data.Filtering;

namespace DevExpress.Xpo
{
	public enum XPCollectionChangedType
	{
		AfterAdd,
		AfterRemove
	}

	public class XPCollectionChangedEventArgs : EventArgs
	{
		private readonly XPCollectionChangedType CollectionChangedType_;
		private readonly object ChangedObject_;

		public XPCollectionChangedEventArgs(XPCollectionChangedType collectionChangedType, object changedObject)
		{
			CollectionChangedType_ = collectionChangedType;
			ChangedObject_ = changedObject;
		}

		public XPCollectionChangedType CollectionChangedType { get { return CollectionChangedType_; } }
		public object ChangedObject { get { return ChangedObject_; } }
	}

	public delegate void XPCollectionChangedEventHandler(object sender, XPCollectionChangedEventArgs e);

	/// <summary>A sort order of a collection; the stand-in returns objects in key order.</summary>
	public class SortProperty
	{
	}

	public class XPCollection : Component, IList
	{
		private readonly Session Session_;
		private readonly Type ObjectType_;
		private readonly CriteriaOperator Criteria_;
		private readonly XPBaseObject Owner_;
		private readonly XpoAssociation Association_;
		private readonly ArrayList Items_ = new ArrayList();
		private readonly List<object> Removed_ = new List<object>();
		private bool Loaded_;
		private int Skip_;
		private int Top_;

		public event XPCollectionChangedEventHandler CollectionChanged;

		#region Construction
		public XPCollection(Session session, Type objType) : this(session, objType, null) { }

		public XPCollection(Session session, Type objType, CriteriaOperator theCriteria, params SortProperty[] sortProperties)
		{
			Session_ = session;
			ObjectType_ = objType;
			Criteria_ = theCriteria;
		}

		/// <summary>The association collection of owner.</summary>
		internal XPCollection(Session session, XPBaseObject owner, XpoAssociation association)
		{
			Session_ = session;
			Owner_ = owner;
			Association_ = association;
			ObjectType_ = association.ElementType;
		}

		public Session Session { get { return Session_; } }
		public Type ObjectType { get { return ObjectType_; } }
		internal XpoAssociation Association { get { return Association_; } }
		#endregion

		#region Loading
		/// <summary>Loads the objects now if they are not loaded yet.</summary>
		public void Load()
		{
			if (Loaded_) return;
			Loaded_ = true;
			List<object> found;
			if (Association_ != null)
			{
				found = Session_.QueryChildren(Association_, Owner_);
				found.RemoveAll(o => Removed_.Exists(r => ReferenceEquals(r, o)));
			}
			else
			{
				found = Session_.Query(ObjectType_, Criteria_, null);
				if (Skip_ > 0 || Top_ > 0)
				{
					int skip = Math.Min(Skip_, found.Count);
					int take = Top_ > 0 ? Math.Min(Top_, found.Count - skip) : found.Count - skip;
					found = found.GetRange(skip, take);
				}
			}
			Items_.AddRange(found);
		}

		/// <summary>Drops the loaded objects; the next use loads them again from the store.</summary>
		public void Reload()
		{
			Items_.Clear();
			Removed_.Clear();
			Loaded_ = false;
		}

		/// <summary>The objects loaded so far, without loading.</summary>
		internal object[] LoadedItems { get { return Loaded_ ? Items_.ToArray() : new object[0]; } }

		internal object[] LoadedItemsAfterLoad()
		{
			Load();
			return Items_.ToArray();
		}

		/// <summary>The objects removed from an association collection since its owner was last saved.</summary>
		internal object[] TakeRemoved()
		{
			object[] removed = Removed_.ToArray();
			Removed_.Clear();
			return removed;
		}

		/// <summary>Paging by XPPageSelector: skip objects, then keep at most top (0: all).</summary>
		internal void SetPaging(int skip, int top)
		{
			Skip_ = skip;
			Top_ = top;
			if (Association_ == null) Reload();
		}

		/// <summary>The number of matching objects without paging.</summary>
		internal int TotalCount
		{
			get { return Association_ != null ? Count : Session_.Query(ObjectType_, Criteria_, null).Count; }
		}
		#endregion

		#region Content
		public int Count { get { Load(); return Items_.Count; } }

		public object this[int index]
		{
			get { Load(); return Items_[index]; }
		}

		object IList.this[int index]
		{
			get { return this[index]; }
			set { throw new NotSupportedException(); }
		}

		/// <summary>The position of the object itself, else of an object equal to it.</summary>
		public int IndexOf(object value)
		{
			Load();
			for (int i = 0; i < Items_.Count; i++)
				if (ReferenceEquals(Items_[i], value)) return i;
			return Items_.IndexOf(value);
		}

		public bool Contains(object value) { return IndexOf(value) >= 0; }

		/// <summary>The loaded object with the key; null when none.</summary>
		public object Lookup(object key)
		{
			Load();
			foreach (object o in Items_)
				if (XpoClassInfo.ValuesEqual(XpoClassInfo.Get(o.GetType()).GetKey(o), key)) return o;
			return null;
		}

		/// <summary>
		/// Adds the object (an object already in gives its index). In an association collection the
		/// object's back-reference is set to the owner.
		/// </summary>
		public int Add(object newObject)
		{
			Load();
			if (Association_ != null) SetBackReference(newObject, Owner_, false);
			for (int i = 0; i < Items_.Count; i++)
				if (ReferenceEquals(Items_[i], newObject)) return i;
			int index = Items_.Add(newObject);
			Removed_.RemoveAll(o => ReferenceEquals(o, newObject));
			OnCollectionChanged(XPCollectionChangedType.AfterAdd, newObject);
			return index;
		}

		public void AddRange(ICollection objects)
		{
			foreach (object o in new ArrayList(objects)) Add(o);
		}

		/// <summary>Removes the object; in an association collection its back-reference to the owner is cleared.</summary>
		public void Remove(object theObject)
		{
			int index = IndexOf(theObject);
			if (index < 0) return;
			object removed = Items_[index];
			Items_.RemoveAt(index);
			if (Association_ != null)
			{
				SetBackReference(removed, Owner_, true);
				Removed_.Add(removed);
			}
			OnCollectionChanged(XPCollectionChangedType.AfterRemove, removed);
		}

		/// <summary>Takes a deleted object out without an event.</summary>
		internal void RemoveDeleted(object item)
		{
			for (int i = 0; i < Items_.Count; i++)
				if (ReferenceEquals(Items_[i], item)) { Items_.RemoveAt(i); return; }
		}

		private void SetBackReference(object item, object owner, bool clear)
		{
			if (item == null) return;
			XpoMember m = XpoClassInfo.Get(item.GetType()).BackReference(Association_.Name);
			if (m == null) return;
			object current = m.GetValue(item);
			if (clear) { if (ReferenceEquals(current, owner)) m.SetValue(item, null); }
			else if (!ReferenceEquals(current, owner)) m.SetValue(item, owner);
		}

		private void OnCollectionChanged(XPCollectionChangedType type, object item)
		{
			XPCollectionChangedEventHandler handler = CollectionChanged;
			if (handler != null) handler(this, new XPCollectionChangedEventArgs(type, item));
		}

		/// <summary>Enumerates a copy, so the collection may change meanwhile.</summary>
		public IEnumerator GetEnumerator()
		{
			Load();
			return Items_.ToArray().GetEnumerator();
		}
		#endregion

		#region IList, ICollection
		int IList.Add(object value) { return Add(value); }
		void IList.Insert(int index, object value) { throw new NotSupportedException(); }
		void IList.RemoveAt(int index) { Remove(this[index]); }
		void IList.Clear()
		{
			foreach (object o in LoadedItemsAfterLoad()) Remove(o);
		}
		bool IList.IsReadOnly { get { return false; } }
		bool IList.IsFixedSize { get { return false; } }
		void ICollection.CopyTo(Array array, int index) { Load(); Items_.CopyTo(array, index); }
		bool ICollection.IsSynchronized { get { return false; } }
		object ICollection.SyncRoot { get { return this; } }
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing) Reload();
			base.Dispose(disposing);
		}
	}

	/// <summary>Shows one page of a collection at a time.</summary>
	public class XPPageSelector : Component
	{
		private XPCollection Collection_;
		private int PageSize_;
		private int CurrentPage_;

		/// <summary>The collection paged; set null to show it whole again.</summary>
		public XPCollection Collection
		{
			get { return Collection_; }
			set
			{
				if (Collection_ != null && Collection_ != value) Collection_.SetPaging(0, 0);
				Collection_ = value;
				CurrentPage_ = 0;
				Apply();
			}
		}

		/// <summary>Objects on a page; 0 shows the whole collection as one page.</summary>
		public int PageSize
		{
			get { return PageSize_; }
			set { PageSize_ = Math.Max(0, value); Apply(); }
		}

		public int PageCount
		{
			get
			{
				if (Collection_ == null) return 0;
				if (PageSize_ <= 0) return 1;
				int total = Collection_.TotalCount;
				return Math.Max(1, (total + PageSize_ - 1) / PageSize_);
			}
		}

		/// <summary>The page shown, from 0; kept within the pages there are.</summary>
		public int CurrentPage
		{
			get { return CurrentPage_; }
			set
			{
				CurrentPage_ = Math.Max(0, Math.Min(value, PageCount - 1));
				Apply();
			}
		}

		private void Apply()
		{
			if (Collection_ == null) return;
			if (PageSize_ > 0) Collection_.SetPaging(CurrentPage_ * PageSize_, PageSize_);
			else Collection_.SetPaging(0, 0);
		}
	}
}
