// Stand-in for DevExpress XPO (DevExpress.Xpo.dll): the base classes of persistent objects.
// An object belongs to one session; Save/Delete/Reload go through it and call the virtual
// OnSaving/OnDeleting/OnLoading. GetCollection gives the association collection of a property.
using System;
using System.Collections.Generic;

namespace DevExpress.Xpo
{
	public class XPBaseObject : IXPSimpleObject
	{
		private Session Session_;
		private Dictionary<string, XPCollection> Collections_;

		/// <summary>An object of the default session (the first store opened).</summary>
		public XPBaseObject() : this(null) { }

		public XPBaseObject(Session session)
		{
			Session_ = session ?? XpoDefault.Session;
		}

		public Session Session { get { return Session_; } }

		internal void SetSession(Session session) { Session_ = session; }

		#region Save, Delete, Reload
		public void Save()
		{
			Session.Save(this);
		}

		public void Delete()
		{
			Session.Delete(this);
		}

		public void Reload()
		{
			Session.Reload(this);
		}

		/// <summary>Runs before the object is saved.</summary>
		protected virtual void OnSaving() { }
		/// <summary>Runs before the object is deleted.</summary>
		protected virtual void OnDeleting() { }
		/// <summary>Runs before stored values are loaded into the object.</summary>
		protected virtual void OnLoading() { }

		internal void CallOnSaving() { OnSaving(); }
		internal void CallOnDeleting() { OnDeleting(); }
		internal void CallOnLoading() { OnLoading(); }
		#endregion

		#region Association collections
		/// <summary>
		/// The collection of an [Association] XPCollection property: the objects whose
		/// back-reference points to this one, loaded on first use. The same collection is returned
		/// on every call.
		/// </summary>
		public XPCollection GetCollection(string propertyName)
		{
			if (Collections_ == null) Collections_ = new Dictionary<string, XPCollection>();
			XPCollection collection;
			if (!Collections_.TryGetValue(propertyName, out collection))
			{
				XpoAssociation association;
				if (!XpoClassInfo.Get(GetType()).Collections.TryGetValue(propertyName, out association))
					throw new ArgumentException("'" + propertyName + "' is not an association collection property of " + GetType().FullName + ".", "propertyName");
				collection = new XPCollection(Session, this, association);
				Collections_.Add(propertyName, collection);
			}
			return collection;
		}

		/// <summary>The association collections made so far.</summary>
		internal IEnumerable<XPCollection> Collections
		{
			get { return Collections_ != null ? new List<XPCollection>(Collections_.Values) : new List<XPCollection>(); }
		}

		/// <summary>After a reload the collections load again on their next use.</summary>
		internal void ResetCollections()
		{
			if (Collections_ != null)
				foreach (XPCollection c in Collections_.Values) c.Reload();
		}

		/// <summary>Takes a deleted object out of the collection of that association, if made.</summary>
		internal void RemoveFromAssociation(string associationName, object item)
		{
			if (Collections_ == null) return;
			foreach (XPCollection c in Collections_.Values)
				if (c.Association.Name == associationName) c.RemoveDeleted(item);
		}
		#endregion
	}

	/// <summary>A persistent object whose key is declared by the class itself ([Key]).</summary>
	public class XPLiteObject : XPBaseObject
	{
		public XPLiteObject() { }
		public XPLiteObject(Session session) : base(session) { }
	}
}
