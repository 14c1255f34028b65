// Stand-in for DevExpress XPO (DevExpress.Xpo.dll): Session, data layers and XpoDefault.
//
// Connection string (App.config "XPO.ConnectionString", CDatabaseXpo.ConnectionString,
// Session.ConnectionString, XpoDefault.GetConnectionProvider) names the file of the object store:
//   - a plain path:                        Raldevel.xml   or   C:\data\Raldevel.xml
//   - key=value pairs with a Data Source:  XpoProvider=InMemoryDataStore;Data Source=Raldevel.xml
//     (File=, FileName= and AttachDbFilename= are read like Data Source; other keys are ignored)
// A relative path (and |DataDirectory|) is taken from the program's folder
// (AppDomain.BaseDirectory); '\' works as a separator on Mono too. When the Data Source is a
// folder (e.g. "data source=.;initial catalog=PLaNETa") the file is <folder>/<Initial Catalog>.xml.
// A string naming no file (empty, or key=value pairs without a Data Source) gives a store kept
// in memory only. The file is read when the store is first opened and rewritten after every
// commit (and after every Save/Delete outside a transaction); it is created on the first save.
//
// Behaviour: one store per file for the whole process, shared by all sessions and data layers.
// A session keeps one object per stored key (its identity map), builds objects from records on
// demand, and sees its own uncommitted changes; other sessions see them after commit. Queries by
// a type return its subclasses. [Key(true)] int keys are given on the first save; key structs
// compare by value. Save also saves new referenced objects, [Aggregated] references and the
// objects of association collections (all of them when aggregated, else the new ones); Delete
// also deletes [Aggregated] references and collections. OnSaving/OnDeleting/OnLoading run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Xml.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
	public enum LockingOption
	{
		None,
		Optimistic
	}

	/// <summary>An object that belongs to a session.</summary>
	public interface IXPSimpleObject
	{
		Session Session { get; }
	}

	/// <summary>What sessions are built on: a dictionary and a data store.</summary>
	public interface IDataLayer
	{
		IDbConnection Connection { get; }
		XPDictionary Dictionary { get; }
	}

	/// <summary>A data layer over one store.</summary>
	public class SimpleDataLayer : IDataLayer
	{
		private readonly XpoObjectStore Store_;
		private readonly XPDictionary Dictionary_;
		private NoSqlDbConnection Connection_;

		public SimpleDataLayer(IDataStore provider) : this(new ReflectionDictionary(), provider) { }

		internal SimpleDataLayer(XPDictionary dictionary, IDataStore provider)
		{
			Store_ = provider as XpoObjectStore;
			if (Store_ == null) throw new ArgumentException("The data store must come from XpoDefault.GetConnectionProvider.", "provider");
			Dictionary_ = dictionary ?? new ReflectionDictionary();
		}

		internal XpoObjectStore Store { get { return Store_; } }

		/// <summary>A connection with no SQL database behind it: its commands throw when run.</summary>
		public IDbConnection Connection
		{
			get
			{
				if (Connection_ == null) Connection_ = new NoSqlDbConnection(Store_);
				return Connection_;
			}
		}

		public XPDictionary Dictionary { get { return Dictionary_; } }
	}

	/// <summary>A data layer shared by sessions on several threads; the store locks each access.</summary>
	public class ThreadSafeDataLayer : SimpleDataLayer
	{
		public ThreadSafeDataLayer(XPDictionary dictionary, IDataStore provider) : base(dictionary, provider) { }
	}

	public static class XpoDefault
	{
		private static Session Session_;

		/// <summary>The store the connection string names (see the top of Session.cs).</summary>
		public static IDataStore GetConnectionProvider(string connectionString, AutoCreateOption autoCreateOption)
		{
			return XpoObjectStore.Get(connectionString, autoCreateOption);
		}

		/// <summary>The session of objects made without one (new XPBaseObject()).</summary>
		internal static Session Session
		{
			get
			{
				if (Session_ == null) Session_ = new Session();
				return Session_;
			}
		}
	}

	/// <summary>
	/// A unit of work on the object store: loads, saves and deletes objects, with transactions.
	/// </summary>
	public class Session : Component
	{
		private sealed class Pending
		{
			public object Instance;
			/// <summary>The record to write; null when the object is deleted.</summary>
			public XpoRecord Record;
		}

		private IDataLayer DataLayer_;
		private string ConnectionString_;
		private IDbConnection Connection_;
		private XpoObjectStore Store_;
		private XPDictionary Dictionary_;
		private AutoCreateOption AutoCreateOption_ = AutoCreateOption.DatabaseAndSchema;
		private LockingOption LockingOption_ = LockingOption.Optimistic;

		private readonly Dictionary<Type, Dictionary<object, object>> Objects_ = new Dictionary<Type, Dictionary<object, object>>();
		private readonly Dictionary<object, long> Versions_ = new Dictionary<object, long>(ReferenceComparer.Instance);
		private readonly HashSet<object> Deleted_ = new HashSet<object>(ReferenceComparer.Instance);
		private readonly Dictionary<Type, Dictionary<object, Pending>> Pending_ = new Dictionary<Type, Dictionary<object, Pending>>();
		private readonly List<object> NewKeys_ = new List<object>();
		private readonly List<object> NewlyDeleted_ = new List<object>();
		private bool InTransaction_;
		private int Depth_;

		#region Construction and connection
		public Session() { }

		public Session(IDataLayer layer)
		{
			DataLayer_ = layer;
		}

		public IDataLayer DataLayer { get { return DataLayer_; } }

		/// <summary>The connection string of the store; set it before Connect on a session made without a data layer.</summary>
		public string ConnectionString
		{
			get { return ConnectionString_ ?? Store.ConnectionString; }
			set { ConnectionString_ = value; Store_ = null; }
		}

		/// <summary>A connection of the stand-in (from a data layer) selects its store; it runs no SQL.</summary>
		public IDbConnection Connection
		{
			get
			{
				if (Connection_ != null) return Connection_;
				if (DataLayer_ != null) return DataLayer_.Connection;
				return Connection_ = new NoSqlDbConnection(Store);
			}
			set { Connection_ = value; Store_ = null; }
		}

		public AutoCreateOption AutoCreateOption
		{
			get { return AutoCreateOption_; }
			set { AutoCreateOption_ = value; }
		}

		public LockingOption LockingOption
		{
			get { return LockingOption_; }
			set { LockingOption_ = value; }
		}

		public XPDictionary Dictionary
		{
			get
			{
				if (DataLayer_ != null) return DataLayer_.Dictionary;
				if (Dictionary_ == null) Dictionary_ = new ReflectionDictionary();
				return Dictionary_;
			}
		}

		/// <summary>Opens the store (reads its file); throws when the file can not be read.</summary>
		public void Connect()
		{
			XpoObjectStore store = Store;
		}

		internal XpoObjectStore Store
		{
			get
			{
				if (Store_ == null)
				{
					SimpleDataLayer layer = DataLayer_ as SimpleDataLayer;
					NoSqlDbConnection connection = Connection_ as NoSqlDbConnection;
					if (layer != null) Store_ = layer.Store;
					else if (!string.IsNullOrEmpty(ConnectionString_)) Store_ = XpoObjectStore.Get(ConnectionString_, AutoCreateOption_);
					else if (connection != null) Store_ = connection.Store;
					else if (Connection_ != null) Store_ = XpoObjectStore.Get(Connection_.ConnectionString, AutoCreateOption_);
					else Store_ = XpoObjectStore.Default;
				}
				return Store_;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (InTransaction_) RollbackTransaction();
				Objects_.Clear();
				Versions_.Clear();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Transactions
		public bool InTransaction { get { return InTransaction_; } }

		public void BeginTransaction()
		{
			if (InTransaction_) throw new InvalidOperationException("The session's transaction has already begun.");
			InTransaction_ = true;
		}

		/// <summary>Writes the transaction's saves and deletes to the store (and its file).</summary>
		public void CommitTransaction()
		{
			InTransaction_ = false;
			if (Depth_ == 0) CommitPending();
		}

		/// <summary>
		/// Drops the transaction's saves and deletes; objects that got their key in it are new again
		/// (key 0), deleted objects are no longer deleted. Values changed in memory stay.
		/// </summary>
		public void RollbackTransaction()
		{
			InTransaction_ = false;
			RollbackPending();
		}

		/// <summary>Runs a Save/Delete: outside a transaction all of its changes are committed together at its end.</summary>
		private void Run(Action action)
		{
			bool outer = Depth_ == 0 && !InTransaction_;
			Depth_++;
			try
			{
				action();
			}
			catch
			{
				Depth_--;
				if (outer) RollbackPending();
				throw;
			}
			Depth_--;
			if (outer && !InTransaction_) CommitPending();
		}

		private void CommitPending()
		{
			List<XpoStoreChange> changes = new List<XpoStoreChange>();
			List<Pending> written = new List<Pending>();
			foreach (KeyValuePair<Type, Dictionary<object, Pending>> table in Pending_)
				foreach (KeyValuePair<object, Pending> p in table.Value)
				{
					XpoStoreChange c = new XpoStoreChange();
					c.Root = table.Key;
					c.Key = p.Key;
					c.Record = p.Value.Record;
					changes.Add(c);
					written.Add(p.Value);
				}
			Pending_.Clear();
			NewKeys_.Clear();
			NewlyDeleted_.Clear();
			Store.Commit(changes);
			foreach (Pending p in written)
			{
				if (p.Record != null) Versions_[p.Instance] = p.Record.Version;
				else Forget(p.Instance);
			}
		}

		private void RollbackPending()
		{
			foreach (object o in NewKeys_)
			{
				Forget(o);
				XpoClassInfo.Get(o.GetType()).SetKey(o, null);
			}
			foreach (object o in NewlyDeleted_) Deleted_.Remove(o);
			Pending_.Clear();
			NewKeys_.Clear();
			NewlyDeleted_.Clear();
		}

		private Pending FindPending(Type root, object key)
		{
			Dictionary<object, Pending> table;
			Pending p;
			return Pending_.TryGetValue(root, out table) && table.TryGetValue(key, out p) ? p : null;
		}

		private void PutPending(Type root, object key, object instance, XpoRecord record)
		{
			Dictionary<object, Pending> table;
			if (!Pending_.TryGetValue(root, out table))
			{
				table = new Dictionary<object, Pending>();
				Pending_.Add(root, table);
			}
			Pending p = new Pending();
			p.Instance = instance;
			p.Record = record;
			table[key] = p;
		}
		#endregion

		#region Identity map
		private object FindLoaded(Type root, object key)
		{
			Dictionary<object, object> table;
			object obj;
			return Objects_.TryGetValue(root, out table) && table.TryGetValue(key, out obj) ? obj : null;
		}

		private void Register(Type root, object key, object obj)
		{
			Dictionary<object, object> table;
			if (!Objects_.TryGetValue(root, out table))
			{
				table = new Dictionary<object, object>();
				Objects_.Add(root, table);
			}
			object old;
			if (table.TryGetValue(key, out old) && !ReferenceEquals(old, obj)) Versions_.Remove(old);
			table[key] = obj;
		}

		private void Forget(object obj)
		{
			XpoClassInfo info = XpoClassInfo.Get(obj.GetType());
			object key = info.GetKey(obj);
			Dictionary<object, object> table;
			object old;
			if (key != null && Objects_.TryGetValue(info.KeyRoot, out table) && table.TryGetValue(key, out old) && ReferenceEquals(old, obj))
				table.Remove(key);
			Versions_.Remove(obj);
		}

		/// <summary>True when the object is in the store or saved in this session's open changes.</summary>
		private bool IsStored(object obj)
		{
			XpoClassInfo info = XpoClassInfo.Get(obj.GetType());
			object key = info.GetKey(obj);
			if (key == null) return false;
			Pending p = FindPending(info.KeyRoot, key);
			if (p != null) return p.Record != null;
			return Store.Find(info.KeyRoot, key) != null;
		}
		#endregion

		#region Loading
		/// <summary>The object of a stored key in this session, built from its record if needed; null when not stored.</summary>
		internal object GetObject(Type type, object key)
		{
			if (key == null) return null;
			XpoClassInfo info = XpoClassInfo.Get(type);
			Pending p = FindPending(info.KeyRoot, key);
			if (p != null) return p.Record != null ? p.Instance : null;
			XpoRecord r = Store.Find(info.KeyRoot, key);
			return r != null ? Materialize(r) : null;
		}

		private object ResolveRef(XpoRef r)
		{
			return GetObject(r.Type, r.Key);
		}

		private object Materialize(XpoRecord r)
		{
			XpoClassInfo info = XpoClassInfo.Get(r.Type);
			object obj = FindLoaded(info.KeyRoot, r.Key);
			if (obj != null && obj.GetType() == r.Type)
			{
				long version;
				if (!Versions_.TryGetValue(obj, out version) || version != r.Version) LoadInto(obj, info, r);
				return obj;
			}
			obj = XpoClassInfo.CreateInstance(r.Type, this);
			info.SetKey(obj, r.Key);
			Register(info.KeyRoot, r.Key, obj);
			LoadInto(obj, info, r);
			return obj;
		}

		private void LoadInto(object obj, XpoClassInfo info, XpoRecord r)
		{
			Versions_[obj] = r.Version;
			Deleted_.Remove(obj);
			XPBaseObject xpo = obj as XPBaseObject;
			if (xpo != null) xpo.CallOnLoading();
			foreach (XpoMember m in info.Members)
			{
				if (m.IsKey || !m.CanWrite) continue;
				XElement e = r.Member(m.Id);
				if (e == null) continue;
				try
				{
					m.SetValue(obj, XpoClassInfo.ReadValue(e, m.MemberType, ResolveRef));
				}
				catch (Exception)
				{
					// A member whose value can not be set back keeps the value its constructor gave.
				}
			}
			if (xpo != null) xpo.ResetCollections();
		}

		/// <summary>Reads a member path of a record without building its object.</summary>
		private static object RecordValue(XpoClassInfo info, XpoRecord r, string path)
		{
			string[] parts = path.Split('.');
			XpoMember m = info.FindStoredMember(parts[0]);
			XElement e = m.IsKey ? null : r.Member(m.Id);
			object value = m.IsKey ? r.Key : e == null ? null : XpoClassInfo.ReadValue(e, m.MemberType, null);
			return parts.Length > 1 && value != null ? XpoClassInfo.GetPathValue(value, parts, 1) : value;
		}

		/// <summary>The stored objects of a type and its subclasses, with this session's open changes.</summary>
		private List<KeyValuePair<XpoRecord, object>> Select(Type type)
		{
			List<KeyValuePair<XpoRecord, object>> result = new List<KeyValuePair<XpoRecord, object>>();
			List<XpoRecord> stored = Store.Select(type);
			if (Pending_.Count == 0)
			{
				foreach (XpoRecord r in stored) result.Add(new KeyValuePair<XpoRecord, object>(r, null));
				return result;
			}
			HashSet<Pending> seen = new HashSet<Pending>();
			foreach (XpoRecord r in stored)
			{
				Pending p = FindPending(XpoClassInfo.Get(r.Type).KeyRoot, r.Key);
				if (p == null) result.Add(new KeyValuePair<XpoRecord, object>(r, null));
				else
				{
					seen.Add(p);
					if (p.Record != null && type.IsAssignableFrom(p.Record.Type)) result.Add(new KeyValuePair<XpoRecord, object>(p.Record, p.Instance));
				}
			}
			foreach (Dictionary<object, Pending> table in Pending_.Values)
				foreach (Pending p in table.Values)
					if (p.Record != null && !seen.Contains(p) && type.IsAssignableFrom(p.Record.Type))
						result.Add(new KeyValuePair<XpoRecord, object>(p.Record, p.Instance));
			return result;
		}

		/// <summary>
		/// Objects of the type (and subclasses) matching the criteria (null: all). Criteria on stored
		/// members are checked on the records; others on the built objects.
		/// </summary>
		internal List<object> Query(Type type, CriteriaOperator criteria, Func<XpoRecord, bool> recordFilter)
		{
			List<object> result = new List<object>();
			List<string> paths = null;
			if (!ReferenceEquals(criteria, null))
			{
				paths = new List<string>();
				criteria.CollectPaths(paths);
			}
			foreach (KeyValuePair<XpoRecord, object> entry in Select(type))
			{
				XpoRecord r = entry.Key;
				if (recordFilter != null && !recordFilter(r)) continue;
				bool checkedOnRecord = false;
				if (paths != null)
				{
					XpoClassInfo info = XpoClassInfo.Get(r.Type);
					if (paths.TrueForAll(info.CanReadFromRecord))
					{
						if (!criteria.Fit(path => RecordValue(info, r, path))) continue;
						checkedOnRecord = true;
					}
				}
				object obj = entry.Value ?? Materialize(r);
				if (obj == null || Deleted_.Contains(obj)) continue;
				if (paths != null && !checkedOnRecord && !criteria.Fit(path => XpoClassInfo.GetPathValue(obj, path))) continue;
				result.Add(obj);
			}
			return result;
		}

		/// <summary>The stored objects whose association back-reference points to the owner.</summary>
		internal List<object> QueryChildren(XpoAssociation association, object owner)
		{
			XpoClassInfo ownerInfo = XpoClassInfo.Get(owner.GetType());
			object key = ownerInfo.GetKey(owner);
			if (key == null) return new List<object>();
			Type root = ownerInfo.KeyRoot;
			return Query(association.ElementType, null, delegate (XpoRecord r)
			{
				XpoMember m = XpoClassInfo.Get(r.Type).BackReference(association.Name);
				XElement e = m != null ? r.Member(m.Id) : null;
				XpoRef target = e != null ? XpoClassInfo.ReadValue(e, m.MemberType, null) as XpoRef : null;
				return target != null && XpoClassInfo.Get(target.Type).KeyRoot == root && key.Equals(target.Key);
			});
		}

		/// <summary>Reads the object's stored values again (OnLoading runs); an object not stored is left as it is.</summary>
		public void Reload(object theObject)
		{
			if (theObject == null) return;
			XpoClassInfo info = XpoClassInfo.Get(theObject.GetType());
			object key = info.GetKey(theObject);
			if (key == null || FindPending(info.KeyRoot, key) != null) return;
			XpoRecord r = Store.Find(info.KeyRoot, key);
			if (r == null) return;
			Register(info.KeyRoot, key, theObject);
			LoadInto(theObject, info, r);
		}
		#endregion

		#region Saving
		/// <summary>Saves the object, with its new references, aggregated parts and association collections.</summary>
		public void Save(object theObject)
		{
			Run(delegate { SaveCore(new object[] { theObject }); });
		}

		public void Save(ICollection objects)
		{
			Run(delegate { SaveCore(new ArrayList(objects).ToArray()); });
		}

		private void SaveCore(object[] objects)
		{
			List<object> list = new List<object>();
			HashSet<object> visited = new HashSet<object>(ReferenceComparer.Instance);
			foreach (object o in objects) Collect(o, true, list, visited);
			foreach (object o in list) AssignKey(o);
			foreach (object o in list)
			{
				XpoClassInfo info = XpoClassInfo.Get(o.GetType());
				object key = info.GetKey(o);
				PutPending(info.KeyRoot, key, o, BuildRecord(o, info, key));
			}
		}

		private void Collect(object o, bool top, List<object> list, HashSet<object> visited)
		{
			if (o == null || !XpoClassInfo.IsPersistentType(o.GetType()) || !visited.Add(o)) return;
			if (Deleted_.Contains(o))
			{
				if (!top) return;
				Deleted_.Remove(o);
			}
			XPBaseObject xpo = o as XPBaseObject;
			if (xpo != null) xpo.CallOnSaving();
			list.Add(o);
			XpoClassInfo info = XpoClassInfo.Get(o.GetType());
			foreach (XpoMember m in info.Members)
			{
				if (m.MemberType.IsValueType || m.MemberType == typeof(string) || m.MemberType == typeof(byte[])) continue;
				object v;
				try { v = m.GetValue(o); }
				catch (Exception) { continue; }
				if (v != null && XpoClassInfo.IsPersistentObject(v) && (m.Aggregated || !IsStored(v))) Collect(v, false, list, visited);
			}
			if (xpo != null)
				foreach (XPCollection c in xpo.Collections)
				{
					foreach (object item in c.LoadedItems)
						if (c.Association.Aggregated || !IsStored(item)) Collect(item, false, list, visited);
					foreach (object item in c.TakeRemoved())
						if (IsStored(item)) Collect(item, false, list, visited);
				}
		}

		private void AssignKey(object o)
		{
			XpoClassInfo info = XpoClassInfo.Get(o.GetType());
			object key = info.GetKey(o);
			if (key == null)
			{
				if (!info.GeneratesKey) throw new InvalidOperationException("The key of the " + o.GetType().FullName + " object is not set.");
				key = Store.NextKey(info.KeyRoot, info.KeyType);
				info.SetKey(o, key);
				NewKeys_.Add(o);
			}
			Register(info.KeyRoot, key, o);
		}

		private static XpoRecord BuildRecord(object o, XpoClassInfo info, object key)
		{
			XElement data = new XElement("O", new XAttribute("t", XpoClassInfo.TypeName(o.GetType())));
			XElement k = new XElement("K");
			XpoClassInfo.WriteValue(k, info.KeyType, key);
			data.Add(k);
			foreach (XpoMember m in info.Members)
			{
				if (m.IsKey) continue;
				XElement e = new XElement("M", new XAttribute("n", m.Id));
				try
				{
					XpoClassInfo.WriteValue(e, m.MemberType, m.GetValue(o));
				}
				catch (Exception)
				{
					// A member that can not be read or written is left out of the record.
					continue;
				}
				data.Add(e);
			}
			return new XpoRecord(o.GetType(), key, data);
		}
		#endregion

		#region Deleting
		/// <summary>Deletes the object with its aggregated references and collections.</summary>
		public void Delete(object theObject)
		{
			Run(delegate { DeleteCore(theObject, new HashSet<object>(ReferenceComparer.Instance)); });
		}

		public void Delete(ICollection objects)
		{
			Run(delegate
			{
				HashSet<object> visited = new HashSet<object>(ReferenceComparer.Instance);
				foreach (object o in new ArrayList(objects)) DeleteCore(o, visited);
			});
		}

		private void DeleteCore(object o, HashSet<object> visited)
		{
			if (o == null || !XpoClassInfo.IsPersistentType(o.GetType()) || !visited.Add(o)) return;
			XPBaseObject xpo = o as XPBaseObject;
			if (xpo != null) xpo.CallOnDeleting();
			XpoClassInfo info = XpoClassInfo.Get(o.GetType());
			foreach (XpoMember m in info.Members)
			{
				if (!m.Aggregated) continue;
				object v;
				try { v = m.GetValue(o); }
				catch (Exception) { continue; }
				DeleteCore(v, visited);
			}
			if (xpo != null)
				foreach (XpoAssociation a in info.Collections.Values)
					if (a.Aggregated)
						foreach (object item in xpo.GetCollection(a.PropertyName).LoadedItemsAfterLoad())
							DeleteCore(item, visited);
			object key = info.GetKey(o);
			if (key != null && IsStored(o)) PutPending(info.KeyRoot, key, o, null);
			if (Deleted_.Add(o)) NewlyDeleted_.Add(o);
			foreach (XpoMember m in info.Members)
			{
				if (m.AssociationName == null) continue;
				XPBaseObject owner;
				try { owner = m.GetValue(o) as XPBaseObject; }
				catch (Exception) { continue; }
				if (owner != null) owner.RemoveFromAssociation(m.AssociationName, o);
			}
		}
		#endregion
	}
}
