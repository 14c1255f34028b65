/*
 * Converts between WinForms ContextMenu and DevExpress PopupMenu wrappers and attaches them to a
 * form. A ContextMenu becomes a CPopupMenuDevExpress and a PopupMenu becomes a CPopupMenuStandart,
 * so each overload produces the other kind. A null menu gives null.
 */
using System.Windows.Forms;
using DevExpress.XtraBars;


namespace Menus
{
	public class CPopupMenuFactory
	{
		public CPopupMenuFactory()
		{
		}

		public static CMenu Create(ContextMenu menu)
		{
			if(menu == null)
				return null;

			CPopupMenuDevExpress epm = new CPopupMenuDevExpress();

				for(int i = 0;i< menu.MenuItems.Count;i++)
				{
					CMenuDevExpressItem ei = new CMenuDevExpressItem(menu.MenuItems[i]);
					epm.AddItem(ei);
				}
			return epm;
		}

		public static CMenu Create(PopupMenu menu)
		{
			if(menu == null)
				return null;

			CPopupMenuStandart epm = new CPopupMenuStandart();

			// Counts ItemLinks; LinksPersistInfo is used when both lists have the same length,
			// otherwise the persist info is built from the link itself.
			for(int i = 0;i<menu.ItemLinks.Count;i++)
			{
				LinkPersistInfo info = menu.LinksPersistInfo.Count == menu.ItemLinks.Count
					? menu.LinksPersistInfo[i]
					: new LinkPersistInfo(menu.ItemLinks[i].Item, menu.ItemLinks[i].BeginGroup);
				CMenuStandartItem ei = new CMenuStandartItem(info);
				epm.AddItem(ei);
			}
			return epm;
		}




		/// <summary>
		/// Only one kind of menu should be active: this overload sets ContextMenu and clears the
		/// bar manager's popup, and the DevExpress overload does the reverse.
		/// </summary>
		public static void AttachPopupMenu(Form form, CPopupMenuStandart menu, BarManager barManager)
		{
			form.ContextMenu = menu.PopupMenu;
			barManager.SetPopupContextMenu(form, null);
		}

		public static void AttachPopupMenu(Form  form, CPopupMenuDevExpress menu, BarManager barManager)
		{
			form.ContextMenu = null;

			((System.ComponentModel.ISupportInitialize)barManager).BeginInit();

			menu.PopupMenu.Manager = barManager;
			barManager.SetPopupContextMenu(form, menu.PopupMenu);
			((System.ComponentModel.ISupportInitialize)barManager).EndInit();
		}

	}
}
