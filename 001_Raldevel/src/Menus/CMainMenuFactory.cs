/*
 * Converts a WinForms MainMenu into a CMainMenuDevExpress by walking its items depth-first and in
 * order. Leaves become bar items, items with children become sub-items, and MdiList items become
 * MDI children lists. A static flag carries a pending "-" separator forward to the next nested
 * item added.
 */
using System.Windows.Forms;


namespace Menus
{
	/// <summary>
	/// Summary description for CMainMenuFactory.
	/// </summary>
	public class CMainMenuFactory
	{
		/// <summary>
		/// A "-" entry sets this, and the next nested item or sub-item is added with it. For
		/// example, Open, -, Exit adds Exit with the separator flag. Being static, the flag is
		/// shared by every call.
		/// </summary>
		private static bool separate_;

		public CMainMenuFactory()
		{
		}

		public static CMenu Create(MainMenu menu)
		{
			if(menu==null)
				return null;
			CMainMenuDevExpress mainMenuDevExpress=new CMainMenuDevExpress(menu.GetForm());

			//Recorrer recursivamente la estructura del menú original mirando si hay SubItems.
			for(int i=0; i< menu.MenuItems.Count; i++)
			{
				// Reset for each top-level item, so a trailing separator does not carry into the
				// next top-level menu.
				separate_=false;
				Search_Deep(mainMenuDevExpress, null, menu.MenuItems[i]);
			}

			return mainMenuDevExpress;
		}

		private static void Search_Deep(CMainMenuDevExpress mainMenuDevExpress, CMenuDevExpressSubItem subItem, MenuItem item)
		{
			CMenuDevExpressSubItem menuDevExpressSubItem=new CMenuDevExpressSubItem(item);

			if(item.MenuItems.Count==0)
			{
				// Es un Item
				if(item.Text=="-")
				{
					//separador
					separate_=true;
				}
				else
				{
					if(!item.MdiList)
					{
						// Top-level leaves are added to the bar as sub-item wrappers, while nested
						// leaves become CMenuDevExpressItem buttons.
						if(subItem==null)
							mainMenuDevExpress.AddItem(menuDevExpressSubItem);
						else
						{
							CMenuDevExpressItem menuDevExpressItem=new CMenuDevExpressItem(item);
							subItem.AddItem(mainMenuDevExpress.BarManager, menuDevExpressItem, separate_);
							separate_=false;
						}
					}
					else
					{
						//No puede existir como item simple
						if(subItem==null)
							mainMenuDevExpress.AddMdiListItem(item.Text);
						else
						{
							menuDevExpressSubItem=new CMenuDevExpressSubItem(item);
							subItem.AddSubItem(mainMenuDevExpress.BarManager, menuDevExpressSubItem, separate_);
							menuDevExpressSubItem.AddMdiListItem(mainMenuDevExpress.BarManager, item.Text);
						}
					}
				}
			}
			else
			{
				// Es un Item con MenuItems, por tanto es un SubItem
				menuDevExpressSubItem=new CMenuDevExpressSubItem(item);
				if(subItem==null)
					mainMenuDevExpress.AddItem(menuDevExpressSubItem);
				else
				{
					subItem.AddSubItem(mainMenuDevExpress.BarManager, menuDevExpressSubItem, separate_);
					separate_=false;
				}
					

				// The MDI list is added before the children are walked, so it sits first in this
				// sub-item's SubItems, which the popup index mapping depends on.
				if(item.MdiList)
					menuDevExpressSubItem.AddMdiListItem(mainMenuDevExpress.BarManager, item.Text);

				for(int i=0; i< item.MenuItems.Count;i++)
				{
					Search_Deep(mainMenuDevExpress, menuDevExpressSubItem, item.MenuItems[i]);
				}
			}

		}
	}		
}
