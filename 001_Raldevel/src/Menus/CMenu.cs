/*
 * Menu base that keeps its own list of wrapped CMenuItem objects next to the toolkit's menu.
 * CPopupMenuStandart backs it with a WinForms ContextMenu.
 */
using System.Collections;
using System.Windows.Forms;

namespace Menus
{
    public abstract class CMenu
    {
        protected ArrayList MenuItemsCollection_;


        public CMenu()
        {
            MenuItemsCollection_ = new ArrayList();
            Enabled_ = true;
        }

        bool Enabled_;
        public bool Enabled
        {
            get { return Enabled_; }
            set { Enabled_ = value; }
        }

        public ArrayList MenuItemsCollection
        {
            get { return MenuItemsCollection_; }
        }

        public abstract void AddItem(CMenuItem menuItem);
    }


    public class CPopupMenuStandart : CMenu
    {
        private ContextMenu PopupMenu_;

        public CPopupMenuStandart()
        {
            PopupMenu_ = new ContextMenu();

        }

        public ContextMenu PopupMenu
        {
            get { return PopupMenu_; }
        }

        public override void AddItem(CMenuItem mnuItem)
        {
            // The cast accepts only CMenuStandartItem; any other item throws before either list
            // changes, so ContextMenu items and MenuItemsCollection_ stay in step.
            PopupMenu_.MenuItems.Add(((CMenuStandartItem)mnuItem).Item);
            MenuItemsCollection_.Add(mnuItem);
        }
    }
}
