// Stand-in for DevExpress.XtraTab (XtraTabControl, XtraTabPage), written from the project's
// callers: a Windows Forms tab control whose pages can be hidden (PageVisible) without losing
// their place, and whose selected page may be named before the pages are added.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        private readonly XtraTabPageCollection TabPages_;
        private XtraTabPage SelectedTabPage_;

        public XtraTabControl()
        {
            TabPages_ = new XtraTabPageCollection(this);
        }

        /// <summary>
        /// All pages, shown or hidden, in order.
        /// </summary>
        public new XtraTabPageCollection TabPages
        {
            get { return TabPages_; }
        }

        public XtraTabPage SelectedTabPage
        {
            get { return SelectedTab as XtraTabPage ?? SelectedTabPage_; }
            set
            {
                SelectedTabPage_ = value;
                if (value != null && base.TabPages.Contains(value))
                    SelectedTab = value;
            }
        }

        /// <summary>
        /// Kept; the control draws Windows Forms tabs.
        /// </summary>
        public string PaintStyleName { get; set; } = "";

        public void BeginInit()
        {
            SuspendLayout();
        }

        public void EndInit()
        {
            ResumeLayout();
        }

        /// <summary>
        /// Shows the visible pages in collection order and removes the hidden ones.
        /// </summary>
        internal void SyncPages()
        {
            int position = 0;
            foreach (XtraTabPage page in TabPages_)
            {
                bool shown = base.TabPages.Contains(page);
                if (page.PageVisible)
                {
                    if (!shown)
                        base.TabPages.Insert(position, page);
                    position++;
                }
                else if (shown)
                    base.TabPages.Remove(page);
            }
            if (SelectedTabPage_ != null && base.TabPages.Contains(SelectedTabPage_))
                SelectedTab = SelectedTabPage_;
        }
    }

    public class XtraTabPage : TabPage
    {
        private bool PageVisible_ = true;

        internal XtraTabControl Owner { get; set; }

        public bool PageVisible
        {
            get { return PageVisible_; }
            set
            {
                PageVisible_ = value;
                if (Owner != null)
                    Owner.SyncPages();
            }
        }
    }

    public class XtraTabPageCollection : Collection<XtraTabPage>
    {
        private readonly XtraTabControl Owner_;

        internal XtraTabPageCollection(XtraTabControl owner)
        {
            Owner_ = owner;
        }

        public void AddRange(XtraTabPage[] pages)
        {
            foreach (XtraTabPage page in pages)
                Add(page);
        }

        protected override void InsertItem(int index, XtraTabPage item)
        {
            base.InsertItem(index, item);
            item.Owner = Owner_;
            Owner_.SyncPages();
        }
    }
}
