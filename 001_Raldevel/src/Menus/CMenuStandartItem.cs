using System;
using DevExpress.XtraBars;
using DraroVel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Menus{
	/// <summary>
	/// Wraps a standard Windows Forms MenuItem built from a DevExpress bar item link, copying the
	/// caption and the click handler.
	/// </summary>
	public class CMenuStandartItem : CMenuItem
	{
		#region private members
		private MenuItem MenuItem_ = null;
		CEventConverterContextMenu EventConverterContextMenu_ = null;
		#endregion private members
		#region ctors
		// V1.4.1: Convert DevExpress item to standart .Net MenuItem
		public CMenuStandartItem(LinkPersistInfo item)
		{
			Text = item.Item.Caption; // V1.5.2: Copy Text property
			Icon = null;
			MenuItem_ = new MenuItem(item.Item.Caption);
			// ItemClick is read through a private field by reflection; the result is the handler
			// delegate, or null when no one subscribed.
			FieldInfo Field_ = typeof(BarItem).GetField("ItemClick",BindingFlags.Instance|BindingFlags.NonPublic|BindingFlags.GetField);
			object Value_ = Field_.GetValue(item.Item);
			EventConverterContextMenu_ = new CEventConverterContextMenu(item.Item, item.Link);
			// The converter calls the original DevExpress handler with this item and link when the
			// standard menu item is clicked.
			EventConverterContextMenu_.Click = (ItemClickEventHandler) Value_;
			// V1.5.2: If there is not click handler - not add handler to MenuItem
			if(Value_!=null)
				MenuItem_.Click+=new EventHandler(EventConverterContextMenu_.ContextMenuEventClick);
		}
		#endregion ctors
		#region public properties
		public MenuItem Item
		{
			get
			{
				return MenuItem_;
			}
		}
		public CEventConverterContextMenu EventConverterContextMenu
		{
			get
			{
				return EventConverterContextMenu_;
			}
		}
		#endregion public properties
	}
}
