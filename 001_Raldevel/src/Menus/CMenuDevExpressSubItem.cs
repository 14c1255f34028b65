/*
 * Wraps a WinForms MenuItem as a DevExpress BarSubItem whose links are the converted children. The
 * constructor copies the caption and uses reflection to take the item's click handler from
 * MenuItem's non-public fields, then forwards ItemClick to it. It also hooks Popup so the bar tree
 * is refreshed from the WinForms item each time it opens. The Add methods append to SubItems, link
 * the entry under the bar sub-item and register it with the BarManager.
 */
using System;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using System.Reflection;

namespace Menus
{
	/// <summary>
	/// Summary description for CMenuDevExpressSubItem.
	/// </summary>
	public class CMenuDevExpressSubItem : CMenuItem
	{
		public CMenuDevExpressSubItem(MenuItem item)
		{
			Text=item.Text;
			Icon=null;

			MenuSubItemsCollection_=new System.Collections.ArrayList();

			barSubItem_=new BarSubItem();
			barSubItem_.Caption=item.Text;

			// Reads MenuItem's private "data" object and its "onClick" field, so this depends on
			// those WinForms field names. GetField returns null when a name is absent.
			FieldInfo TheField=typeof(MenuItem).GetField("data", 
				BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField); 
			object TheData = TheField.GetValue(item);
			FieldInfo TheField2 = TheData.GetType().GetField("onClick", 
				BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField); 
			eventConverterDevExpress_=new CEventConverterDevExpress();
			eventConverterDevExpress_.Click=(EventHandler)TheField2.GetValue(TheData);
			if(TheField2!=null)
				barSubItem_.ItemClick+=new ItemClickEventHandler(eventConverterDevExpress_.DevExpressEventClick);

			// The updater receives the same ArrayList instance, so entries appended later by the
			// Add methods are seen at popup time.
			barSubItem_.Popup+=new EventHandler(new CMenuItemUpdate(item, barSubItem_, MenuSubItemsCollection_).OnPopup);	
		}

		public void AddItem(BarManager barManager,	CMenuItem mnuItem, bool separate)
		{
			MenuSubItemsCollection_.Add(mnuItem);

			// When separate is true, the link is built with the extra true argument, which is how
			// a preceding "-" reaches the bar.
			if(!separate)
				this.barSubItem_.LinksPersistInfo.AddRange(new LinkPersistInfo[]{
																	new LinkPersistInfo(((CMenuDevExpressItem)mnuItem).BarButton)});
			else
				this.barSubItem_.LinksPersistInfo.AddRange(new LinkPersistInfo[]{
																	new LinkPersistInfo(((CMenuDevExpressItem)mnuItem).BarButton, true)});

			barManager.BeginInit();
			// mnuItem must be a CMenuDevExpressItem; any other CMenuItem throws
			// InvalidCastException at the cast.
			barManager.Items.AddRange(new BarItem[] {((CMenuDevExpressItem)mnuItem).BarButton});
			barManager.EndInit();
		}

		public void AddSubItem(BarManager barManager,	CMenuItem mnuItem, bool separate)
		{
			MenuSubItemsCollection_.Add(mnuItem);

			if(!separate)
				barSubItem_.LinksPersistInfo.AddRange(new LinkPersistInfo[]{
																	new LinkPersistInfo(((CMenuDevExpressSubItem)mnuItem).BarSubItem)	});
			else
				barSubItem_.LinksPersistInfo.AddRange(new LinkPersistInfo[]{
																	new LinkPersistInfo(((CMenuDevExpressSubItem)mnuItem).BarSubItem, true)	});

			barManager.BeginInit();
			barManager.Items.AddRange(new BarItem[] {((CMenuDevExpressSubItem)mnuItem).BarSubItem});
			barManager.EndInit();
		}

		public void AddMdiListItem(BarManager barManager, string caption)
		{
			BarMdiChildrenListItem barItem=new BarMdiChildrenListItem();
			barItem.Caption=caption;
			// The MDI list entry goes into SubItems too but has no MenuItem counterpart, which
			// OnPopup offsets with addedElements.
			MenuSubItemsCollection_.Add(barItem);

			barManager.BeginInit();
			barSubItem_.LinksPersistInfo.AddRange(new LinkPersistInfo[]{ new LinkPersistInfo(barItem) });

			barManager.Items.AddRange(new BarItem[] {barItem});
			barManager.EndInit();
		}

		private class CMenuItemUpdate
		{
			public readonly MenuItem	  MItem;
			public readonly BarSubItem	  BarItem;
			public readonly System.Collections.ArrayList SubItems;
		
			public CMenuItemUpdate(MenuItem mItem, BarSubItem barItem, System.Collections.ArrayList menuSubItemsCollection)
			{
				MItem	        = mItem;
				BarItem	        = barItem;
				SubItems        = menuSubItemsCollection;
			}

			/// <summary>
			/// Refreshes the caption, enabled state and visibility of this sub-item and of each
			/// direct child from the WinForms items. Changes made to those items in code therefore
			/// appear the next time this menu opens.
			/// </summary>
			public void OnPopup(object sender, EventArgs e)
			{
					BarItem.Caption=MItem.Text;
					BarItem.Enabled=MItem.Enabled;
					if(MItem.Visible)
						BarItem.Visibility=BarItemVisibility.Always;
					else
						BarItem.Visibility=BarItemVisibility.Never;

					int removedElements=0;
					int addedElements=0;

					for(int i=0; i<MItem.MenuItems.Count;i++)
					{
						MenuItem mi = MItem.MenuItems[i];

						// Separators are never added to SubItems, so a "-" only shifts the index
						// and no slot is read for it.
						if(mi.Text=="-")
						{
							removedElements++;
							continue;
						}

						// The slot is i minus separators seen plus MDI lists seen. For example, an
						// MDI list first, then children Cascade, -, Tile give SubItems [list,
						// Cascade, Tile]. At i=0 the slot is the list, so i-- retries i=0 at slot
						// 1 (Cascade). i=1 is the separator and is skipped, and i=2 maps to
						// 2-1+1=2 (Tile).
						object obj = SubItems[i-removedElements+addedElements];

						if(obj is CMenuItem)
							((CMenuItem)obj).Text=mi.Text;

						if(obj is BarMdiChildrenListItem)
						{
							i--;
							addedElements++;
						}

						// Only buttons also copy Checked; sub-items take just the caption, enabled
						// state and visibility.
						if(obj is CMenuDevExpressItem)
						{
							((CMenuDevExpressItem)obj).BarButton.Caption=mi.Text;
							((CMenuDevExpressItem)obj).BarButton.Checked=mi.Checked;
							((CMenuDevExpressItem)obj).BarButton.Enabled=mi.Enabled;
							if(mi.Visible)
								((CMenuDevExpressItem)obj).BarButton.Visibility=BarItemVisibility.Always;
							else
								((CMenuDevExpressItem)obj).BarButton.Visibility=BarItemVisibility.Never;
						}

						if(obj is CMenuDevExpressSubItem)
						{
							((CMenuDevExpressSubItem)obj).barSubItem_.Caption=mi.Text;
							((CMenuDevExpressSubItem)obj).barSubItem_.Enabled=mi.Enabled;
							if(mi.Visible)
								((CMenuDevExpressSubItem)obj).barSubItem_.Visibility=BarItemVisibility.Always;
							else
								((CMenuDevExpressSubItem)obj).barSubItem_.Visibility=BarItemVisibility.Never;
						}
				
					}

			}
		}
		private System.Collections.ArrayList MenuSubItemsCollection_;
		private BarSubItem barSubItem_;
		/// <summary>
		/// Returns the live list, not a copy, so changing it shifts the slots that OnPopup reads.
		/// </summary>
		public	System.Collections.ArrayList SubItems
		{
			get
			{
				return MenuSubItemsCollection_;
			}
		}
		public BarSubItem BarSubItem
		{
			get
			{
				return barSubItem_;
			}
		}
		private CEventConverterDevExpress eventConverterDevExpress_;
		public CEventConverterDevExpress EventConverterDevExpress
		{
			get { return eventConverterDevExpress_; }
		}
	}
}
