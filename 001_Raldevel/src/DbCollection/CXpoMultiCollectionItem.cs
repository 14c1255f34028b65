/*
 * XPO persistent item stored in its parent class's table. It holds a reference to any CXpoObject
 * in the ItemId column, with Item as an alias so queries can filter by it.
 */
using DevExpress.Xpo;

namespace DbCollection
{
	/// <summary>
	/// Summary description for CXpoMultiCollectionItem.
	/// </summary>
	[MapInheritance(MapInheritanceType.ParentTable)]
	[DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent)]
	public class CXpoMultiCollectionItem : CXpoCollectionItem
	{
		public CXpoMultiCollectionItem() { }
		public CXpoMultiCollectionItem(DevExpress.Xpo.Session session) : base(session) { }

		[PersistentAttribute("ItemId")]
		private CXpoObject Item_;

		[PersistentAlias("Item_")]
		public CXpoObject Item
		{
			get { return Item_; }
			set { Item_ = value; }
		}
	}
}
