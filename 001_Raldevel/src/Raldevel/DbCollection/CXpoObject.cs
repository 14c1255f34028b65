using System;
using System.Reflection;
using System.Collections;

using DevExpress.Xpo;

using Raldevel;
using BaseClasses;
using DraroVel;
using Raldevel.Utils;

namespace DbCollection
{
	[
	Persistent("Objects"),
	DevExpress.Xpo.OptimisticLocking("ObjectVersion"),
	DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclared)
	]
	public class CXpoObject : XPLiteObject, ICloneable, IReadable, IHasKey
	{
		#region Constructors
		/// <summary>
		/// Binds to the shared default session of the CDatabaseXpo singleton and hooks the
		/// aggregated collections.
		/// </summary>
		public CXpoObject() : base(DefaultSession)
		{
			Subscribe();
		}
		/// <summary>
		/// Clone looks up this session-taking constructor by reflection, so every subclass needs
		/// one.
		/// </summary>
		public CXpoObject(Session session) : base(session)
		{
			Subscribe();
		}
		#endregion

		#region Properties

		/// <summary>
		/// The alias lets queries on ObjectId map to the private key field ObjectId_.
		/// </summary>
		[PersistentAlias("ObjectId_")]
		public int ObjectId
		{
			get
			{
				return ObjectId_;
			}
			set
			{
				ObjectId_ = value;
			}
		}

		public bool IsNew
		{
			get
			{
				return ObjectId == 0;
			}
		}
		#endregion

		#region Singleton

		public static DevExpress.Xpo.Session DefaultSession { get { return CDatabaseXpo.Instance.DefaultSession; } }

		#endregion

		#region Events

		/// <summary>
		/// Loading from the database discards pending removals; the backing field is tested so that
		/// no list is allocated needlessly.
		/// </summary>
		protected override void OnLoading()
		{
			if(DeletedObjects_ != null)
			{
				DeletedObjects.Clear();
			}
			base.OnLoading ();
		}
		
		/// <summary>
		/// Before saving, removed children that were not re-added to another owner are deleted, and
		/// then the queue is emptied.
		/// </summary>
		protected override void OnSaving()
		{
			if(DeletedObjects_ != null)
			{
				Session.Delete(HomelessDeletedObjects);
				DeletedObjects.Clear();
			}
			base.OnSaving();
		}

		/// <summary>
		/// On delete, the same homeless children are deleted along with this object.
		/// </summary>
		protected override void OnDeleting()
		{
			if(DeletedObjects_ != null)
			{
				Session.Delete(HomelessDeletedObjects);
				DeletedObjects.Clear();
			}
			base.OnDeleting();
		}
		#endregion
		#region Overrides

		/// <summary>
		/// Inside an open transaction the base call runs directly; otherwise the public BaseReload
		/// is passed by name to CMethod and run in a new transaction. Save and Delete follow the
		/// same pattern, so the Base* method names must stay in step with these strings.
		/// </summary>
		public void Reload()
		{
			if(this.Session.InTransaction)
			{
				BaseReload();
			}
			else
			{
				CMethod meth = new CMethod(this, "BaseReload", new object[]{});
				CDatabase.Instance.RunTransaction(this.Session, meth);
			}
		}

		public void Save()
		{
			if(this.Session.InTransaction)
			{
				BaseSave();
			}
			else
			{
				CMethod meth = new CMethod(this, "BaseSave", new object[]{});
				CDatabase.Instance.RunTransaction(this.Session, meth);
			}
		}

		public void Delete()
		{
			if(this.Session.InTransaction)
			{
				BaseDelete();
			}
			else
			{
				CMethod meth = new CMethod(this, "BaseDelete", new object[]{});
				CDatabase.Instance.RunTransaction(this.Session, meth);
			}
		}
		#endregion

		#region base

		/// <summary>
		/// These public wrappers give the transaction runner a callable entry to the XPO base
		/// methods by name.
		/// </summary>
		public void BaseReload()
		{
			base.Reload();
		}
		public void BaseSave()
		{
			base.Save();
		}
		public void BaseDelete()
		{
			base.Delete();
		}
		#endregion
		#region Compare Functions

		/// <summary>
		/// Two unsaved objects (both ids 0) fall back to base equality; otherwise ids decide. For
		/// example, two instances with id 5 are equal, while id 0 against id 5 is not.
		/// </summary>
		public override bool Equals(object obj)
		{
			bool equal = false;
			CXpoObject other = obj as CXpoObject;
			if(other != null)
			{
				if(this.ObjectId == 0 && other.ObjectId == 0) equal = base.Equals(obj);
				else equal = this.ObjectId == other.ObjectId;
			}
			return equal;
		}

		#endregion
		#region Clone

		/// <summary>
		/// Creates an empty object of the runtime type in the same session, then copies state into
		/// it through Read.
		/// </summary>
		public virtual object Clone()
		{
			Type type = this.GetType();
			ConstructorInfo constructor = type.GetConstructor(new Type[]{typeof(Session)});
			CXpoObject newObj = (CXpoObject)constructor.Invoke(new object[]{Session});
			newObj.Read(this);
			return newObj;
		}
		#endregion
		#region IReadable Members

		/// <summary>
		/// Non-CXpoObject input is ignored. Subscribe runs first so that the removals made while
		/// copying collections are recorded.
		/// </summary>
		public virtual void Read(object obj)
		{
			CXpoObject from = obj as CXpoObject;
			if(from != null)
			{
				Subscribe();
				ReadFields(from);
				ReadCollections(from);
			}
		}
		private void ReadFields(CXpoObject obj)
		{
			// Walks from the runtime type up to, but excluding, CXpoObject. Its own private fields
			// (key and removal list) are therefore not copied. Inherited non-private fields can
			// appear at several levels and are simply set more than once.
			Type type = obj.GetType();
			ArrayList fields = new ArrayList();
			while(type != typeof(CXpoObject))
			{
				FieldInfo[] infos =	type.GetFields(
					BindingFlags.Instance |
					BindingFlags.Public |
					BindingFlags.NonPublic |
					BindingFlags.FlattenHierarchy
					);
				fields.AddRange(infos);
				type = type.BaseType;
			}

			foreach(FieldInfo fieldInfo in fields)
			{
				// A field that cannot be read or set is skipped, so the remaining fields are still
				// copied.
				try
				{
					object val = fieldInfo.GetValue(obj);
					fieldInfo.SetValue(this, val);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Each aggregated collection is replaced by clones of the source's items.
		/// </summary>
		private void ReadCollections(CXpoObject obj)
		{
			foreach(string cN in CollectionsNames)
			{
				XPCollection thisCollection = this.GetCollection(cN);
				XPCollection fromCollection = obj.GetCollection(cN);
				CopyCollection(thisCollection, fromCollection);
			}
		}

		private IList CollectionsNames
		{
			get
			{
				ArrayList names = new ArrayList();
				PropertyInfo[] properties = this.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty);
				foreach(PropertyInfo info in properties)
				{
					// Only properties carrying exactly one AggregatedAttribute declared directly
					// on them count (inherit is false).
					object[] atts = info.GetCustomAttributes(typeof(AggregatedAttribute), false);
					if(atts.Length == 1) names.Add(info.Name);
				}
				return names;
			}
		}

		private string OwnerName
		{
			get
			{
				string ownerName = null;
				// Returns null when the type has no OwnerNameAttribute; inherited attributes are
				// included.
				object[] atts = this.GetType().GetCustomAttributes(typeof(OwnerNameAttribute), true);
				if(atts.Length == 1) ownerName = (atts[0] as OwnerNameAttribute).Name;
				return ownerName;
			}
		}


		#endregion
		#region own functions

		protected void CopyCollection(DevExpress.Xpo.XPCollection to, DevExpress.Xpo.XPCollection from)
		{
			// The items are snapshotted before removal so the collection is not changed while it
			// is being enumerated. Each removal raises AfterRemove and queues the item.
			foreach(object item in new ArrayList(to))
				to.Remove(item);
			// Every source item must implement ICloneable, or the foreach cast throws.
			foreach(ICloneable item in from)
			{
				object newItem = item.Clone();
				to.Add(newItem);
			}
		}
		#endregion
		#region IHasKey Members

		public virtual object Key
		{
			get
			{
				return this.ObjectId;
			}
			// The setter ignores its value; the key is always ObjectId.
			set
			{
			}
		}
		#endregion
		#region Deleted Objects

		protected void Subscribe()
		{
			foreach(string name in CollectionsNames)
			{
				XPCollection collection = this.GetCollection(name);
				// Removing before adding keeps exactly one handler per collection across repeated
				// calls.
				collection.CollectionChanged -= new XPCollectionChangedEventHandler(OnCollectionChanged);
				collection.CollectionChanged += new XPCollectionChangedEventHandler(OnCollectionChanged);
			}
		}

		/// <summary>
		/// A removed item is queued and its owner reference cleared. An added item is unqueued and
		/// its owner set to this, so an item moved to another owner is not deleted on save.
		/// ChangedObject must be a CXpoObject.
		/// </summary>
		private void OnCollectionChanged(object sender, XPCollectionChangedEventArgs e)
		{
			if(e.CollectionChangedType == XPCollectionChangedType.AfterRemove)
			{
				if(!DeletedObjects.Contains(e.ChangedObject))
					DeletedObjects.Add(e.ChangedObject);
				string ownerName = (e.ChangedObject as CXpoObject).OwnerName;
				Functions.SetPropertyValue(ownerName, e.ChangedObject, null);
			}
			else if(e.CollectionChangedType == XPCollectionChangedType.AfterAdd)
			{
				if(DeletedObjects.Contains(e.ChangedObject))
					DeletedObjects.Remove(e.ChangedObject);
				string ownerName = (e.ChangedObject as CXpoObject).OwnerName;
				Functions.SetPropertyValue(ownerName, e.ChangedObject, this);
			}
		}

		private IList DeletedObjects
		{
			get
			{
				// Created lazily on first use.
				if(DeletedObjects_ == null) DeletedObjects_ = new ArrayList();
				return DeletedObjects_;
			}
		}

		/// <summary>
		/// Selects the queued items whose owner property is null at the time of the query.
		/// </summary>
		protected IList HomelessDeletedObjects
		{
			get
			{
				ArrayList homelessDeletedObjects = new ArrayList();
				foreach(CXpoObject xpoObj in DeletedObjects)
					if(Functions.GetPropertyValue(xpoObj.OwnerName, xpoObj) == null) homelessDeletedObjects.Add(xpoObj);
				return homelessDeletedObjects;
			}
		}
		#endregion
		[Key(true), Persistent("ObjectId")]
		private int ObjectId_ = 0;
		#region Fields

		private IList DeletedObjects_ = null;

		#endregion
	}
}
