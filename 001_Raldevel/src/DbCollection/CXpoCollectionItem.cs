/*
 * Makes a persistent XPO object an item of a CXpoCollection, mapped into its parent's table. The
 * item's link to its owning collection is stored in the CollectionId column.
 */
using DevExpress.Xpo;
using BaseClasses;

namespace DbCollection
{
	[DefaultMembersPersistence(DefaultMembersPersistence.PersistentAttribute)]
	[MapInheritance(MapInheritanceType.ParentTable)]
	[OwnerName("Collection")]
	public class CXpoCollectionItem : CXpoObject
	{
		/// <summary>
		/// This is one end of the named XPO association; the collection side of the same
		/// association lists the items that point back here.
		/// </summary>
		[Association("CXpoCollection-CXpoCollectionItem")]
		[Persistent("CollectionId")]
		CXpoCollection Collection_;

		#region Constructors

		public CXpoCollectionItem() { }
		
		public CXpoCollectionItem(Session session) : base(session) { }

		#endregion

        #region Persistent Aliases
		/// <summary>
		/// The public property aliases the private field, so queries written against Collection
		/// resolve to the persisted Collection_ member.
		/// </summary>
		[PersistentAlias("Collection_")]
		public CXpoCollection Collection
		{
			get { return Collection_; }
			set { Collection_ = value; }
		}
        #endregion
	}
}
