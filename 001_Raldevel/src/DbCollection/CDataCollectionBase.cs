/*
 * Defines an abstract, non-generic IList base for collections backed by the database. Subclasses
 * supply storage, enumeration, element access, query-driven reads through GetList and GetCursor,
 * paging, and commit through a unit of work. The base adds a lazily resolved Database and a lazily
 * created events holder. Its helper methods are written only in terms of the abstract members, so
 * they work for any subclass. The range helpers loop over Add, Remove or Update, and the query
 * helpers build dictionaries, first-item lookups and key lookups on top of GetList and the
 * enumerator.
 */
using System;
using System.Collections;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Data.SqlTypes;
using DbCollection;
using DbObjects;
using BaseClasses;
using Settings;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Utils;

namespace DbCollection {
    public abstract class CDataCollectionBase : IList, IHasObjectMethodsEvents {
        // DATA: UNDERLYING DATABASE.
        protected CDatabase Database_ = null;
        // DATA: GENERAL.
        private CObjectMethodsEvents ObjectMethodsEvents_ = null;

        // ENUMERATOR HELPERS.
        public abstract IEnumerator GetEnumerator();

        ///////////////////////////////////////
        // IMPLEMENTATION OF ICOLLECTION.
        ///////////////////////////////////////
        public abstract bool IsSynchronized { get; }
        public abstract int Count { get; }
        public abstract void CopyTo(Array array, int index);
        public abstract object SyncRoot { get; }

        ///////////////////////////////////////
        // IMPLEMENTATION OF ILIST.
        ///////////////////////////////////////
        public abstract bool IsReadOnly { get; }

        // ACCESSORY METHODS.
        public abstract object this[int index] { get; set; }
        public abstract void RemoveAt(int index);
        public abstract void Insert(int index, object value);
        public abstract void Remove(object value);
        public abstract bool Contains(object value);
        public abstract void Clear();
        public abstract int IndexOf(object value);
        public abstract int Add(object value);

        ///////////////////////////////////////////
        // SIZE ATTRIBUTES.
        ///////////////////////////////////////////
        public abstract bool IsFixedSize { get; }

        ///////////////////////////////////////////////
        // READ/MODIFY/ADD/REMOVE/ELIMINATE DATA USING QUERY.
        ///////////////////////////////////////////////
        public abstract void Update(object value);
        public abstract IList GetList(object query);
        public abstract CDataCursor GetCursor(object query);

        ///////////////////////////////
        // USING OF PAGES.
        ///////////////////////////////
        public abstract bool UsePages { get; set; }
        public abstract int PageSize { get; set; }
        public abstract int PageCount { get; }
        public abstract int Page { get; set; }

        /////////////////////////////
        // TRANSACTION CONTEXT
        ////////////////////////////
        public abstract object TransactionContext {
            get;
        }

        //////////////////////////////
        // EXECUTING OF TRANSACTION.
        //////////////////////////////
        public abstract void Commit(CUnitOfWork uow);

        // DATABASE: PROPERTY.
        public virtual CDatabase Database {
            get {
                // A null field falls back to the shared CDatabase.Instance when read, whether it
                // was never set or was set to null through the setter.
                if (Database_ == null)
                    Database_ = CDatabase.Instance;
                return Database_;
            }
            set { Database_ = value; }
        }

        // OBJECT METHODS-EVENTS INFO.
        public CObjectMethodsEvents ObjectMethodsEvents {
            get {
                // The holder is created on first access, so callers never see null and collections
                // that never use it never build it.
                if (ObjectMethodsEvents_ == null)
                    ObjectMethodsEvents_ = new CObjectMethodsEvents();
                return ObjectMethodsEvents_;
            }
        }

        ////////////////////////////////////////////////////
        // IMPLEMENTATION OF ADDITIONAL METHODS USING ACCESSORY METHODS.
        ////////////////////////////////////////////////////
        public virtual void AddRange(ICollection collection) {
            // Makes one Add call per element, in the collection's enumeration order. If an Add
            // throws, the elements added before it stay added.
            foreach (object o in collection)
                Add(o);
        }
        public virtual void RemoveRange(ICollection collection) {
            foreach (object o in collection)
                Remove(o);
        }
        public virtual void UpdateRange(ICollection collection) {
            foreach (object o in collection)
                Update(o);
        }

        public virtual IDictionary GetDictionary(object query) {
            // Every element returned by GetList must implement IHasKey, or the foreach cast throws
            // InvalidCastException. Hashtable.Add throws ArgumentException on a duplicate key or a
            // null key, so keys must be unique and non-null within one query result.
            IList list = GetList(query);
            Hashtable result = new Hashtable(list.Count);
            foreach (IHasKey item in list)
                result.Add(item.Key, item);
            return result;
        }
        public virtual IList GetAllList() {
            // The null query goes straight to the subclass, which decides what null selects;
            // GetAllDictionary and GetAllCursor pass null the same way.
            IList result = GetList(null);
            return result;
        }
        public virtual IDictionary GetAllDictionary() {
            IDictionary result = GetDictionary(null);
            return result;
        }
        public virtual CDataCursor GetAllCursor() {
            CDataCursor result = GetCursor(null);
            return result;
        }
        public virtual object GetFirstObject(object query) {
            IList list = GetList(query);
            // The whole query result is loaded before the first item is taken, and an empty result
            // gives null.
            object result = (list.Count > 0) ? list[0] : null;
            return result;
        }
        public virtual object GetObject(object key) {
            object result = null;
            // Scans linearly through the subclass enumerator and returns the first element whose
            // key matches, or null. The key object's own Equals decides the match, so the types
            // must agree: a boxed int key 5 does not equal a long 5L, and the scan finds nothing.
            foreach (IHasKey obj in this) {
                object objKey = obj.Key;
                if (objKey.Equals(key)) {
                    result = obj;
                    break;
                }
            }
            return result;
        }
    }
}
