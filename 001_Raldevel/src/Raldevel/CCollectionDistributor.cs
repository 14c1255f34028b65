using System.Collections;

namespace Raldevel
{
	/// <summary>
	/// Teilt Collections nach Schluesselbedingungen auf.
	/// </summary>
	public abstract class CCollectionDistributor
	{
		#region Constructors
		public CCollectionDistributor()
		{
		}
		#endregion
		#region Functions
		public virtual object CreateCollection(object identifier)
		{
			return new ArrayList();
		}
		public virtual void AddToCollection(object collection, object item)
		{
			IList list = (IList)collection;
			list.Add(item);
		}
		#endregion
		#region Propertyies
		public System.Collections.IDictionary CollectionsDictionary
		{
			get
			{
				return CollectionsDictionary_;
			}
			set
			{
				CollectionsDictionary_ = value;
			}
		}

		public ICollection UnclassifiedObjects
		{
			get
			{
				return UnclassifiedObjects_;
			}
		}

		public bool CreateNewCollections
		{
			get
			{
				return CreateNewCollections_;
			}
			set
			{
				CreateNewCollections_ = value;
			}
		}
		#endregion
		#region Fields
		private IDictionary CollectionsDictionary_ = new Hashtable();
		private ArrayList UnclassifiedObjects_ = new ArrayList();
		private bool CreateNewCollections_ = true;
		#endregion
		#region own functions
		public void DistributeCollection(ICollection collection)
		{
			foreach(object obj in collection)
			{
				object identifier = GetCollectionIdentifier(obj);
				// A Hashtable returns null for a missing key, which is what triggers creating a
				// collection here. A null identifier would make the Add below throw.
				object collection1 = CollectionsDictionary[identifier];
				if(collection1 == null)
				{
					// New collections are made whatever CreateNewCollections says, and
					// UnclassifiedObjects is never filled by this method.
					collection1 = CreateCollection(identifier);
					CollectionsDictionary.Add(identifier, collection1);
				}
				AddToCollection(collection1, obj);
			}
		}
		public abstract object GetCollectionIdentifier(object item);
		#endregion
	}
}
