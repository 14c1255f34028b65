/*
 * A shared menu helper that converts standard WinForms menus into DevExpress bar menus and shows
 * them. Context menus get one BarManager per form, which is cached in Managers_ and disposed
 * together with the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars;
using System.Drawing;

namespace Menus
{
    public class CMenuManager
    {
        protected CMenuManager() { }

        private static CMenuManager Instance_ = new CMenuManager();

        /// <summary>
        /// Keyed by form; an entry is removed when its form is disposed.
        /// </summary>
        private readonly Dictionary<Form, BarManager> Managers_ = new Dictionary<Form, BarManager>();

        public static CMenuManager Instance
        {
            get
            {
                return CMenuManager.Instance_;
            }
        }

        public CMainMenuDevExpress ChangeMainMenu(Form form, bool toStandart)
        {
            // The factory result is cast to CMainMenuDevExpress, so any other result type throws
            // InvalidCastException.
            CMainMenuDevExpress res = (CMainMenuDevExpress)CMainMenuFactory.Create(form.Menu);
            return res;
        }

        public void ShowContextMenu(ContextMenu menu, Form form, Point point, bool standart)
        {
            // When the factory returns null, nothing is shown.
            CPopupMenuDevExpress PopupMenu = (CPopupMenuDevExpress)CPopupMenuFactory.Create(menu);
            
            if (PopupMenu != null)
            {
                // One BarManager is created per form and attached to it inside BeginInit/EndInit,
                // then reused for later popups. This must happen before ShowPopup, since the popup
                // needs a manager to display.
                BarManager bm;
                if (!Managers_.TryGetValue(form, out bm))
                {
                    bm = new BarManager();
                    ((System.ComponentModel.ISupportInitialize)bm).BeginInit();
                    bm.Form = form;
                    ((System.ComponentModel.ISupportInitialize)bm).EndInit();
                    Managers_[form] = bm;
                    // Removing the entry and disposing the manager when the form is disposed keeps
                    // the cache from holding disposed forms.
                    form.Disposed += (s, a) => { Managers_.Remove(form); bm.Dispose(); };
                }
                PopupMenu.PopupMenu.Manager = bm;
                PopupMenu.PopupMenu.ShowPopup(point);
            }
        }        

        public string GetMenuItemText(object menuItem, EventArgs e)
        {
            string buttonText = "";

            // A MenuItem sender takes priority over the event args; with neither, the text stays
            // empty.
            if (menuItem is MenuItem)
                buttonText = ((MenuItem)menuItem).Text;
            else if (e is ItemClickEventArgs)
                buttonText = ((ItemClickEventArgs)e).Item.Caption;

            return buttonText;
        }

    }
}
