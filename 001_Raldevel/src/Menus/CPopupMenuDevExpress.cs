/*
 * Connects menu items and click events to DevExpress XtraBars. CPopupMenuDevExpress records each
 * item and adds a link to the item's bar button in the popup. The two converters translate clicks
 * in opposite directions: one passes an XtraBars item click to a plain EventHandler, the other
 * turns a plain click into an item-click event built from a stored bar item and link.
 */
using System;
#pragma warning disable 1591
namespace Menus
{
	public class CPopupMenuDevExpress : CMenu
	{
		private DevExpress.XtraBars.PopupMenu PopupMenu_;

		public CPopupMenuDevExpress()
		{
			PopupMenu_ = new DevExpress.XtraBars.PopupMenu();
		}		

		public DevExpress.XtraBars.PopupMenu PopupMenu
		{
			get
			{
				return PopupMenu_;
			}
		}

		public override void AddItem(CMenuItem mnuItem)
		{
			MenuItemsCollection_.Add(mnuItem);

			// The item must be a CMenuDevExpressItem. Any other CMenuItem fails this cast after it
			// has already been added to the item collection.
			PopupMenu_.LinksPersistInfo.AddRange(
				new DevExpress.XtraBars.LinkPersistInfo[1]{					
						new DevExpress.XtraBars.LinkPersistInfo(
							((CMenuDevExpressItem)mnuItem).BarButton)});
		}
	}

	public class CEventConverterDevExpress
	{
		private EventHandler Click_;

		public CEventConverterDevExpress()
		{
		}
		
		public EventHandler Click
		{
			get
			{
				return Click_;
			}
			set
			{
				Click_ = value;
			}
		}

		public void DevExpressEventClick(object obj,
			DevExpress.XtraBars.ItemClickEventArgs args)
		{
			if (Click_ != null)
			{
				// ItemClickEventArgs derives from EventArgs, so it is passed on unchanged.
				Click_(obj, args);
			}
		}
	}

	public class CEventConverterContextMenu
	{
		private DevExpress.XtraBars.ItemClickEventHandler Click_;

		private DevExpress.XtraBars.BarItem BarItem_;

		private DevExpress.XtraBars.BarItemLink BarItemLink_;

		public CEventConverterContextMenu(DevExpress.XtraBars.BarItem barItem,
			DevExpress.XtraBars.BarItemLink barItemLink)
		{
			BarItem_ = barItem;
			BarItemLink_ = barItemLink;
		}

		public DevExpress.XtraBars.ItemClickEventHandler Click
		{
			get
			{
				return Click_;
			}
			set
			{
				Click_ = value;
			}
		}		

		public void ContextMenuEventClick(object obj,
			EventArgs args)
		{			
			if (Click_ != null)
			{
				// The same stored bar item and link are reported for every click, whatever the
				// sender.
				Click_(obj,
					new DevExpress.XtraBars.ItemClickEventArgs(
						BarItem_, BarItemLink_));
			}			
		}
	}
}
