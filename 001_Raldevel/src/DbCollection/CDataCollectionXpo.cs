/*
 * Adapts a DevExpress XPO XPCollection of one persistent type to the CDataCollectionBase list
 * contract. The session, the XPCollection and the page selector are created lazily on first
 * access. Assigning Database drops the session and collection, so both are rebuilt against the new
 * database's default session. Each mutating call (Add, Remove, Clear, Update and the range forms)
 * runs its Do* worker directly when the collection's session is already in a transaction.
 * Otherwise it hands the worker's name and arguments to Database.RunTransaction as a CMethod.
 * Enumeration reloads the collection first, and a static table counts reloads per object type for
 * ReloadInfo.
 */
using System;
using System.Collections;
using DevExpress.Xpo;
using DraroVel;

namespace DbCollection
{
	/// <summary>
	/// IDataCollection implementation for XPCollection.
	/// </summary>
	public class CDataCollectionXpo: CDataCollectionBase
	{
		/// <summary>
		/// Null until the Collection property first builds it; the Database setter resets it to
		/// null.
		/// </summary>
		private XPCollection Collection_;
		private XPPageSelector PageSelector_;

		private Session Session_;
		private Type ObjectType_;

		//------------------------------------constructor-------------------
		public CDataCollectionXpo(Type objType)
		{
			ObjectType_ = objType;
		}
		//---------------constructor with parameters----------
		public CDataCollectionXpo(Type objType, Session session) : this(objType) { Session = session; }
		//------------------------------------Database----------------------
		public override CDatabase Database
		{
			get 
			{ 
				// Without an explicit assignment, the collection uses the CDatabaseXpo singleton.
				if (Database_ == null) Database_ = CDatabaseXpo.Instance;
				return Database_; 
			}
			set 
			{
				Database_ = value;
				// Clearing the session makes the Session getter fetch the new database's
				// DefaultSession on its next use.
				Session_ = null;
				Collection_ = null; // so that it could be recreated on the next access with correct session
			}
		}
		//---------------------IEnumerable impl------------------
		//--------------GetEnumerator----------------------
		public override IEnumerator GetEnumerator()
		{
			// Every enumeration reloads from the session first, so the items reflect current
			// storage, and each pass adds one to the reload statistics.
			Reload();
			IEnumerator enumer = ((IEnumerable)Collection).GetEnumerator();
			return enumer;
		}
		//---------------------Reload-------------
		private void Reload()
		{
			Collection.Reload();
			//--------------statistical info
			int count = 0;
			// The table holds boxed ints, so the count is read, removed and re-added incremented;
			// for example, the first reload of a type stores 1 and the second stores 2.
			if (ReloadInfoDictionary.Contains(Collection.ObjectType))
			{
				count = (int)ReloadInfoDictionary[Collection.ObjectType];
				ReloadInfoDictionary.Remove(Collection.ObjectType);
			}
			ReloadInfoDictionary.Add(Collection.ObjectType, ++count);
		}
		// ----------statistical info for Reload
		private static IDictionary ReloadInfoDictionary = new System.Collections.Hashtable();
		//--- ReloadInfo
		public static string ReloadInfo
		{
			get
			{
				// Produces one "TypeName : count" line per type, in Hashtable key order; it is
				// empty if nothing has been reloaded yet.
				string message = "";
				foreach (Type objtype in ReloadInfoDictionary.Keys)
					message += objtype.Name + " : " + ((int)ReloadInfoDictionary[objtype]).ToString() + "\n";
				return message;
			}
		}

		//------------------------ICollection impl-----------------------
		//---------------------CopyTo(Array,Int)----------------------
		public override void CopyTo(Array array, int index)
		{
			((ICollection)Collection).CopyTo(array, index);
		}
		//----------------Count--------------
		public override int Count { get { int cnt = Collection.Count; return cnt; } }
		//-----------------IsSynchronized----------
		public override bool IsSynchronized
		{
			get { bool isSynchr = ((ICollection)Collection).IsSynchronized; return isSynchr; }
		}
		//----------------SyncRoot-----------
		public override object SyncRoot
		{
			get { object syncroot = ((ICollection)Collection).SyncRoot; return syncroot; }
		}
		//----------------------IList impl---------------------
		//----------------------Add--------------------------
		public override int Add(object value)
		{
			// DoAdd writes the new index into this holder, so the index can be read here whether
			// DoAdd ran directly or inside RunTransaction.
			Int result = new Int();
			if (Collection.Session.InTransaction) DoAdd(value, result);
			else Database.RunTransaction(Collection.Session, new CMethod(this, "DoAdd", value, result));
			return result.value;
		}
		//-----------------------Remove-------------------
		public override void Remove(object value)
		{
			if (Collection.Session.InTransaction) DoRemove(value);
			else Database.RunTransaction(Collection.Session, new CMethod(this, "DoRemove", value));
		}
		//-------------------RemoveAt---------------
		public override void RemoveAt(int index)
		{
			// Resolves the object at the index, then goes through Remove, so removal by position
			// gets the same transaction handling.
			Remove(Collection[index]);
		}
		//---------------Insert------------------------
		public override void Insert(int index, object value)
		{
			// Positional insertion and assignment through the indexer both throw; items can only
			// be appended through Add or AddRange.
			throw new NotSupportedException();
		}
		//---------------Clear--------------------
		public override void Clear()
		{
			if (Collection.Session.InTransaction) DoClear();
			else Database.RunTransaction(Collection.Session, new CMethod(this, "DoClear"));
		}
		//---------------------IndexOf--------------------
		public override int IndexOf(object value)
		{
			int idx = Collection.IndexOf(value);
			return idx;
		}
		//------------------Contains-------------------
		public override bool Contains(object value)
		{
			// IndexOf returns -1 for an absent object, which maps to false.
			bool contains = IndexOf(value) >= 0;
			return contains;
		}
		//----------------Item-----------------
		public override object this[int index]
		{
			get { object obj = Collection[index]; return obj; }
			set { throw new NotSupportedException(); }
		}


		//----- IsReadOnly
		public override bool IsReadOnly
		{
			get { bool isReadOnly = ((IList)Collection).IsReadOnly; return false; }
		}
		//--- IsFixedSize
		public override bool IsFixedSize
		{
			get { bool isFixedSize = ((IList)Collection).IsFixedSize; return false; }
		}
		//--------DoAdd----------------------------
		private void DoAdd(object value, Int result)
		{
			// The object is saved through the session before being appended to the loaded
			// collection, and the returned index comes from XPCollection.Add.
			Collection.Session.Save(value);
			result.value = Collection.Add(value);
		}
		//--------DoRemove----------------------
		private void DoRemove(object value)
		{
			Collection.Session.Delete(value);
		}
		//-------DoClear----------------------
		private void DoClear()
		{
			// Passing this wrapper makes the session enumerate it through GetEnumerator, which
			// reloads the collection before each loaded object is deleted.
			Collection.Session.Delete((ICollection)this);
		}
		//-------------Update----------------------------------------
		public override void Update(object value)
		{
			if (Collection.Session.InTransaction) DoUpdate(value);
			else Database.RunTransaction(Collection.Session, new CMethod(this, "DoUpdate", value));
		}
		/// <summary>
		/// Saving through the session persists the object's current state; the collection itself is
		/// not touched.
		/// </summary>
		private void DoUpdate(object value)
		{
			Collection.Session.Save(value);
		}
		//-------------AddRange-----------------------
		public override void AddRange(ICollection collection)
		{
			if (Collection.Session.InTransaction) DoAddRange(collection);
			else Database.RunTransaction(Collection.Session, new CMethod(this, "DoAddRange", collection));
		}
		//-------------RemoveRange-----------------------
		public override void RemoveRange(ICollection collection)
		{
			if (Collection.Session.InTransaction) DoRemoveRange(collection); 
			else Database.RunTransaction(Collection.Session, new CMethod(this, "DoRemoveRange", collection));
		}
		//-------------UpdateRange-----------------------
		public override void UpdateRange(ICollection collection)
		{
			if (Collection.Session.InTransaction) DoUpdateRange(collection); 
			else Database.RunTransaction(Collection.Session, new CMethod(this, "DoUpdateRange", collection));
		}
		//------------DoAddRange-----------------------------------
		private void DoAddRange(ICollection collection)
		{
			// The whole range is saved first, then appended to the loaded collection in one step.
			Collection.Session.Save(collection);
			Collection.AddRange(collection);
		}
		//--------DoRemoveRange------------------------------------
		private void DoRemoveRange(ICollection collection)
		{
			Collection.Session.Delete(collection);
		}
		//--------DoUpdateRange--------------------
		private void DoUpdateRange(ICollection collection)
		{
			Collection.Session.Save(collection);
		}

		//------------------GetList---------------------
		public override IList GetList(object query)
		{
			// A CQuery is translated to criteria and then filtered in memory. A CriteriaOperator
			// or null goes straight to a new XPCollection, and null applies no criteria. Any other
			// query type throws ArgumentException.
			IList list = null;
			if (query is CQuery) list = GetList((CQuery)query);
			else if (query is DevExpress.Data.Filtering.CriteriaOperator || query == null) list = GetList((DevExpress.Data.Filtering.CriteriaOperator)query);
			else throw new ArgumentException("GetList: invalid query type.");
			return list;
		}
		//---------------GetCursor----------------
		public override CDataCursor GetCursor(object query)
		{
			// The cursor receives only the object type and the query, not this instance's session.
			CDataCursor curs = new CDataCursorXpo(ObjectType_, query);
			return curs;
		}
		//-------------GetList----------------------------
		private IList GetList(CQuery query)
		{
			// The translated criteria narrow what is loaded, then query.Contains decides each
			// object. The result is a detached ArrayList, not a live collection.
			DevExpress.Data.Filtering.CriteriaOperator opts = CQueryFactory.Instance.GetCriteriaOperator(query);
			XPCollection xpc = new XPCollection(Collection.Session, Collection.ObjectType, opts);
			ArrayList list = new ArrayList(xpc.Count);
			foreach(object obj in xpc) 
				if (query.Contains(obj)) list.Add(obj);
			return list;
		}
		//------------GetList---------
		private IList GetList(DevExpress.Data.Filtering.CriteriaOperator query)
		{
			// Returns a live XPCollection on the same session and type, so later loads reflect the
			// session's current data.
			XPCollection xpc = new XPCollection(Collection.Session, Collection.ObjectType, query);
			return xpc;
		}



		#region Pages
		//---------------------UsePages
		public override bool UsePages 
		{ 
			// Paging counts as on while the selector is attached to the collection; setting false
			// detaches it.
			get { return (PageSelector.Collection != null); }
			set { PageSelector.Collection = value ? Collection : null; }
		}
		//------------PageSize
		public override int PageSize
		{ 
			get { return PageSelector.PageSize; }
			set { PageSelector.PageSize = value; }
		}
		//----------PageCount
		public override int PageCount
		{ 
			get { return PageSelector.PageCount; }
		}
		//---------Page
		public override int Page
		{
			get { return PageSelector.CurrentPage; }
			set { PageSelector.CurrentPage = value; }
		}
		#endregion

		//---------------------TransactionContext--------------------------
		public override object TransactionContext { get { return Collection.Session; } }

		//----------------------Commit----------------------
		public override void Commit(CUnitOfWork uow)
		{
			// Entries are applied in a fixed order: validation first, then removals, then updated
			// objects saved directly, then additions, and finally the unit of work is emptied.
			// Each Remove and Add opens its own transaction unless the session is already in one.
			uow.ValidateCollections();
			// remove
			foreach (object obj in uow.RemovedObjects) Remove(obj);
			// update
			foreach (object obj in uow.UpdatedObjects) Collection.Session.Save(obj);
			// add
			foreach (object obj in uow.AddedObjects) Add(obj);
			// clear unit of work
			uow.Clear();
		}

		

		#region Props
		//-------------Session
		public Session Session
		{
			get
			{
				// The database must be a CDatabaseXpo, because the cast throws otherwise.
				if (Session_ == null) Session_ = ((CDatabaseXpo)Database).DefaultSession;
				return Session_;
			}
			set { Session_ = value; }
		}
		//---------Collection
		private XPCollection Collection
		{
			get
			{
				// The XPCollection is bound to the session current at creation time and kept until
				// the Database setter clears it.
				if (Collection_ == null) 
					Collection_ = new XPCollection(Session, ObjectType_);
				return Collection_;
			}
		}
		//----------PageSelector
		private XPPageSelector PageSelector
		{
			get
			{
				if (PageSelector_ == null) PageSelector_ = new XPPageSelector();
				return PageSelector_;
			}
		}
		//---------ObjectType
		public Type ObjectType { get { return ObjectType_; } }
		#endregion

		//---------Int
		private class Int
		{
			/// <summary>
			/// A mutable holder for DoAdd's result, starting at 0.
			/// </summary>
			public int value = 0;
		}
	}
}
