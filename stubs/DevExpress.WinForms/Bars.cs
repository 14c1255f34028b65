// Stand-in for DevExpress.XtraBars (BarManager, Bar, bar items, links, PopupMenu), written from the
// project's callers. A BarManager put on a form turns its bars into Windows Forms strips: the
// MainMenu bar becomes the form's MenuStrip, the StatusBar bar a StatusStrip and any other bar a
// ToolStrip. Items become strip items (sub items open drop-downs built from their links when they
// open, after Popup is raised); a click raises ItemClick. A PopupMenu becomes a ContextMenuStrip.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    #region Enums, events, options

    public enum BarItemVisibility
    {
        Always,
        Never
    }

    public enum BarDockStyle
    {
        None,
        Top,
        Bottom
    }

    public enum BarCanDockStyle
    {
        All,
        Bottom
    }

    /// <summary>
    /// Content sizes a static item to its text; None keeps its Width.
    /// </summary>
    public enum BarStaticItemSize
    {
        Content,
        None
    }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link)
        {
            Item = item;
            Link = link;
        }

        public BarItem Item { get; private set; }

        public BarItemLink Link { get; private set; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>
    /// Bar options; DrawSizeGrip gives a status bar its size grip, the others are kept.
    /// </summary>
    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; } = true;
        public bool DrawDragBorder { get; set; } = true;
        public bool DrawSizeGrip { get; set; }
        public bool MultiLine { get; set; }
        public bool RotateWhenVertical { get; set; } = true;
        public bool UseWholeRow { get; set; }
    }

    #endregion

    #region Links

    /// <summary>
    /// One appearance of an item on a bar, menu or sub item.
    /// </summary>
    public class BarItemLink
    {
        internal BarItemLink(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; private set; }
        public bool BeginGroup { get; internal set; }
    }

    /// <summary>
    /// An item placed on a bar, menu or sub item; beginGroup puts a separator before it.
    /// </summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false)
        {
        }

        public LinkPersistInfo(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
            Link = new BarItemLink(item) { BeginGroup = beginGroup };
        }

        public BarItem Item { get; private set; }

        public BarItemLink Link { get; private set; }

        public bool BeginGroup { get; private set; }
    }

    /// <summary>
    /// The items placed on a bar, menu or sub item, in order.
    /// </summary>
    public class LinksInfo : Collection<LinkPersistInfo>
    {
        internal event EventHandler Changed;

        public void AddRange(LinkPersistInfo[] links)
        {
            foreach (LinkPersistInfo link in links)
                Add(link);
        }

        protected override void InsertItem(int index, LinkPersistInfo item)
        {
            base.InsertItem(index, item);
            OnChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            OnChanged();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            OnChanged();
        }

        private void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }

    public class BarItemLinkCollection : ReadOnlyCollection<BarItemLink>
    {
        internal BarItemLinkCollection(IList<BarItemLink> links) : base(links)
        {
        }
    }

    #endregion

    #region Items

    /// <summary>
    /// Base of the bar items. Each strip item made for the item (a view) follows its Caption,
    /// Enabled and Visibility.
    /// </summary>
    public class BarItem : Component
    {
        private readonly List<ToolStripItem> Views_ = new List<ToolStripItem>();
        private string Caption_ = "";
        private bool Enabled_ = true;
        private BarItemVisibility Visibility_ = BarItemVisibility.Always;

        public string Caption
        {
            get { return Caption_; }
            set { Caption_ = value; RefreshViews(); }
        }

        public bool Enabled
        {
            get { return Enabled_; }
            set { Enabled_ = value; RefreshViews(); }
        }

        public BarItemVisibility Visibility
        {
            get { return Visibility_; }
            set { Visibility_ = value; RefreshViews(); }
        }

        /// <summary>
        /// A field-like event: Menus/CMenuStandartItem reads its handler through the private field
        /// "ItemClick" of BarItem.
        /// </summary>
        public event ItemClickEventHandler ItemClick;

        internal BarManager Manager { get; set; }

        internal ToolStripItem CreateView(BarItemLink link, bool inMenu)
        {
            ToolStripItem view = NewView(inMenu);
            view.Tag = this;
            view.Click += delegate { OnItemClick(link); };
            Views_.Add(view);
            UpdateView(view);
            return view;
        }

        internal virtual ToolStripItem NewView(bool inMenu)
        {
            return inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
        }

        internal virtual void UpdateView(ToolStripItem view)
        {
            view.Text = Caption_;
            view.Enabled = Enabled_;
            view.Available = Visibility_ != BarItemVisibility.Never;
        }

        protected void RefreshViews()
        {
            foreach (ToolStripItem view in Views_.ToArray())
                UpdateView(view);
        }

        private void OnItemClick(BarItemLink link)
        {
            if (ItemClick != null)
                ItemClick(this, new ItemClickEventArgs(this, link));
        }

        /// <summary>
        /// Fills a strip's items with views of the linked items.
        /// </summary>
        internal static void BuildViews(ToolStripItemCollection target, LinksInfo links, bool inMenu)
        {
            ClearViews(target);
            foreach (LinkPersistInfo link in links)
            {
                if (link.BeginGroup && target.Count > 0)
                    target.Add(new ToolStripSeparator());
                target.Add(link.Item.CreateView(link.Link, inMenu));
            }
        }

        /// <summary>
        /// Empties a strip's items, so their bar items stop updating them.
        /// </summary>
        internal static void ClearViews(ToolStripItemCollection items)
        {
            foreach (ToolStripItem view in items)
            {
                BarItem item = view.Tag as BarItem;
                if (item != null)
                    item.Views_.Remove(view);
                ToolStripDropDownItem dropDownItem = view as ToolStripDropDownItem;
                if (dropDownItem != null && dropDownItem.HasDropDownItems)
                    ClearViews(dropDownItem.DropDownItems);
            }
            items.Clear();
        }
    }

    /// <summary>
    /// A command button: a menu entry or a tool button.
    /// </summary>
    public class BarButtonItem : BarItem
    {
        private bool Checked_;

        public bool Checked
        {
            get { return Checked_; }
            set { Checked_ = value; RefreshViews(); }
        }

        internal override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            if (view is ToolStripMenuItem)
                ((ToolStripMenuItem)view).Checked = Checked_;
            else if (view is ToolStripButton)
                ((ToolStripButton)view).Checked = Checked_;
        }
    }

    /// <summary>
    /// A sub menu: opening it raises Popup and then lists its links.
    /// </summary>
    public class BarSubItem : BarItem
    {
        private readonly LinksInfo LinksPersistInfo_ = new LinksInfo();

        public BarSubItem()
        {
            LinksPersistInfo_.Changed += delegate { RefreshViews(); };
        }

        public LinksInfo LinksPersistInfo
        {
            get { return LinksPersistInfo_; }
        }

        public event EventHandler Popup;

        internal override ToolStripItem NewView(bool inMenu)
        {
            ToolStripDropDownItem view = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            view.DropDownOpening += delegate
            {
                if (Popup != null)
                    Popup(this, EventArgs.Empty);
                BuildViews(view.DropDownItems, LinksPersistInfo_, true);
            };
            return view;
        }

        internal override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            BuildViews(((ToolStripDropDownItem)view).DropDownItems, LinksPersistInfo_, true);
        }
    }

    /// <summary>
    /// A sub menu listing the MDI child windows of the manager's form; choosing one activates it.
    /// </summary>
    public class BarMdiChildrenListItem : BarItem
    {
        internal override ToolStripItem NewView(bool inMenu)
        {
            ToolStripMenuItem view = new ToolStripMenuItem();
            view.DropDownOpening += delegate { ListChildren(view); };
            view.Click += delegate
            {
                if (!view.HasDropDownItems)
                {
                    ListChildren(view);
                    if (view.HasDropDownItems)
                        view.ShowDropDown();
                }
            };
            return view;
        }

        internal override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            ListChildren((ToolStripMenuItem)view);
        }

        private void ListChildren(ToolStripMenuItem view)
        {
            view.DropDownItems.Clear();
            Form form = Manager == null ? null : Manager.Form;
            if (form == null || !form.IsMdiContainer)
                return;
            foreach (Form child in form.MdiChildren)
            {
                Form window = child;
                ToolStripMenuItem entry = new ToolStripMenuItem(window.Text);
                entry.Checked = window == form.ActiveMdiChild;
                entry.Click += delegate { window.Activate(); };
                view.DropDownItems.Add(entry);
            }
        }
    }

    /// <summary>
    /// A text cell; with AutoSize None it keeps Width.
    /// </summary>
    public class BarStaticItem : BarItem
    {
        private int Width_ = 32;
        private BarStaticItemSize AutoSize_ = BarStaticItemSize.Content;
        private int RightIndent_;
        private StringAlignment TextAlignment_ = StringAlignment.Near;

        public int Width
        {
            get { return Width_; }
            set { Width_ = value; RefreshViews(); }
        }

        public BarStaticItemSize AutoSize
        {
            get { return AutoSize_; }
            set { AutoSize_ = value; RefreshViews(); }
        }

        public BorderStyles Border { get; set; } = BorderStyles.Default;

        public int RightIndent
        {
            get { return RightIndent_; }
            set { RightIndent_ = value; RefreshViews(); }
        }

        public StringAlignment TextAlignment
        {
            get { return TextAlignment_; }
            set { TextAlignment_ = value; RefreshViews(); }
        }

        internal override ToolStripItem NewView(bool inMenu)
        {
            return new ToolStripStatusLabel();
        }

        internal override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            view.AutoSize = AutoSize_ != BarStaticItemSize.None;
            if (!view.AutoSize)
                view.Size = new Size(Width_, view.GetPreferredSize(Size.Empty).Height);
            view.Padding = new Padding(0, 0, RightIndent_, 0);
            view.TextAlign = TextAlignment_ == StringAlignment.Near ? ContentAlignment.MiddleLeft
                : TextAlignment_ == StringAlignment.Center ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleRight;
        }
    }

    /// <summary>
    /// A cell that shows EditValue through a repository item: a progress bar for
    /// RepositoryItemProgressBar, else the value's text. AutoFillWidth stretches it over the free
    /// width.
    /// </summary>
    public class BarEditItem : BarItem
    {
        private RepositoryItem Edit_;
        private object EditValue_;
        private int Width_ = 100;
        private bool AutoFillWidth_;

        public RepositoryItem Edit
        {
            get { return Edit_; }
            set { Edit_ = value; RefreshViews(); }
        }

        public object EditValue
        {
            get { return EditValue_; }
            set { EditValue_ = value; RefreshViews(); }
        }

        public int Width
        {
            get { return Width_; }
            set { Width_ = value; RefreshViews(); }
        }

        public bool AutoFillWidth
        {
            get { return AutoFillWidth_; }
            set { AutoFillWidth_ = value; RefreshViews(); }
        }

        /// <summary>
        /// Kept; the cell is display-only.
        /// </summary>
        public bool CanOpenEdit { get; set; } = true;

        internal override ToolStripItem NewView(bool inMenu)
        {
            if (Edit_ is RepositoryItemProgressBar)
                return new ToolStripProgressBar();
            return new ToolStripStatusLabel();
        }

        internal override void UpdateView(ToolStripItem view)
        {
            view.Enabled = Enabled;
            view.Available = Visibility != BarItemVisibility.Never;
            ToolStripProgressBar progress = view as ToolStripProgressBar;
            if (progress != null)
            {
                progress.AutoSize = false;
                progress.Size = new Size(Width_, progress.GetPreferredSize(Size.Empty).Height);
                int position = EditValue_ == null ? 0 : Convert.ToInt32(EditValue_, CultureInfo.CurrentCulture);
                progress.Value = Math.Max(progress.Minimum, Math.Min(progress.Maximum, position));
                return;
            }
            ToolStripStatusLabel label = (ToolStripStatusLabel)view;
            label.Text = Edit_ == null ? (EditValue_ == null ? "" : EditValue_.ToString()) : Edit_.GetDisplayText(null, EditValue_);
            label.TextAlign = ContentAlignment.MiddleLeft;
            label.Spring = AutoFillWidth_;
            if (!AutoFillWidth_)
            {
                label.AutoSize = false;
                label.Size = new Size(Width_, label.GetPreferredSize(Size.Empty).Height);
            }
        }
    }

    #endregion

    #region Bars and manager

    /// <summary>
    /// A bar of item links; the manager turns it into a strip.
    /// </summary>
    public class Bar : Component
    {
        private readonly LinksInfo LinksPersistInfo_ = new LinksInfo();
        private readonly BarOptions OptionsBar_ = new BarOptions();

        public Bar()
        {
            LinksPersistInfo_.Changed += delegate
            {
                if (Manager != null)
                    Manager.RefreshStrips();
            };
        }

        public LinksInfo LinksPersistInfo
        {
            get { return LinksPersistInfo_; }
        }

        public BarOptions OptionsBar
        {
            get { return OptionsBar_; }
        }

        public string Text { get; set; } = "";

        public BarCanDockStyle CanDockStyle { get; set; } = BarCanDockStyle.All;

        public int DockCol { get; set; }

        public int DockRow { get; set; }

        public BarDockStyle DockStyle { get; set; } = BarDockStyle.Top;

        public void AddItem(BarItem item)
        {
            LinksPersistInfo_.Add(new LinkPersistInfo(item));
        }

        internal BarManager Manager { get; set; }

        internal ToolStrip Strip { get; set; }
    }

    /// <summary>
    /// Stands where a docked bar goes on the form; the strips dock themselves, so it stays empty.
    /// </summary>
    public class BarDockControl : Control
    {
    }

    public class Bars : Collection<Bar>
    {
        private readonly BarManager Manager_;

        internal Bars(BarManager manager)
        {
            Manager_ = manager;
        }

        public void AddRange(Bar[] bars)
        {
            foreach (Bar bar in bars)
                Add(bar);
        }

        protected override void InsertItem(int index, Bar item)
        {
            base.InsertItem(index, item);
            item.Manager = Manager_;
            Manager_.RefreshStrips();
        }
    }

    public class BarManagerItems : Collection<BarItem>
    {
        private readonly BarManager Manager_;

        internal BarManagerItems(BarManager manager)
        {
            Manager_ = manager;
        }

        public void AddRange(BarItem[] items)
        {
            foreach (BarItem item in items)
                Add(item);
        }

        protected override void InsertItem(int index, BarItem item)
        {
            base.InsertItem(index, item);
            item.Manager = Manager_;
        }
    }

    public class BarDockControls : Collection<BarDockControl>
    {
    }

    /// <summary>
    /// Puts its bars on Form as strips. Changes made between BeginInit and EndInit are shown at
    /// EndInit.
    /// </summary>
    public class BarManager : Component, ISupportInitialize
    {
        private readonly Bars Bars_;
        private readonly BarManagerItems Items_;
        private readonly BarDockControls DockControls_ = new BarDockControls();
        private Form Form_;
        private Bar MainMenu_;
        private Bar StatusBar_;
        private int InitCount_;

        public BarManager()
        {
            Bars_ = new Bars(this);
            Items_ = new BarManagerItems(this);
        }

        public Bars Bars
        {
            get { return Bars_; }
        }

        public BarManagerItems Items
        {
            get { return Items_; }
        }

        public BarDockControls DockControls
        {
            get { return DockControls_; }
        }

        /// <summary>
        /// The form that shows the bars; setting null takes them off the old form.
        /// </summary>
        public Form Form
        {
            get { return Form_; }
            set
            {
                if (Form_ == value)
                    return;
                RemoveStrips();
                Form_ = value;
                RefreshStrips();
            }
        }

        /// <summary>
        /// The bar shown as the form's main menu.
        /// </summary>
        public Bar MainMenu
        {
            get { return MainMenu_; }
            set { MainMenu_ = value; RefreshStrips(); }
        }

        /// <summary>
        /// The bar shown as the form's status strip.
        /// </summary>
        public Bar StatusBar
        {
            get { return StatusBar_; }
            set { StatusBar_ = value; RefreshStrips(); }
        }

        public void BeginInit()
        {
            InitCount_++;
        }

        public void EndInit()
        {
            if (InitCount_ > 0)
                InitCount_--;
            RefreshStrips();
        }

        /// <summary>
        /// Makes the menu the control's context menu; null removes it.
        /// </summary>
        public void SetPopupContextMenu(Control control, PopupMenu menu)
        {
            control.ContextMenuStrip = menu == null ? null : menu.Strip;
        }

        /// <summary>
        /// Builds the strips of all bars on the form again.
        /// </summary>
        internal void RefreshStrips()
        {
            if (InitCount_ > 0 || Form_ == null)
                return;
            RemoveStrips();
            foreach (Bar bar in Bars_)
            {
                ToolStrip strip;
                if (bar == MainMenu_)
                    strip = new MenuStrip();
                else if (bar == StatusBar_)
                    strip = new StatusStrip { SizingGrip = bar.OptionsBar.DrawSizeGrip };
                else
                    strip = new ToolStrip();
                strip.Text = bar.Text;
                strip.Dock = bar == StatusBar_ || bar.DockStyle == BarDockStyle.Bottom ? DockStyle.Bottom : DockStyle.Top;
                BarItem.BuildViews(strip.Items, bar.LinksPersistInfo, bar == MainMenu_);
                bar.Strip = strip;
                Form_.Controls.Add(strip);
                if (bar == MainMenu_)
                    Form_.MainMenuStrip = (MenuStrip)strip;
            }
        }

        private void RemoveStrips()
        {
            foreach (Bar bar in Bars_)
            {
                ToolStrip strip = bar.Strip;
                if (strip == null)
                    continue;
                bar.Strip = null;
                BarItem.ClearViews(strip.Items);
                if (Form_ != null)
                {
                    if (Form_.MainMenuStrip == strip)
                        Form_.MainMenuStrip = null;
                    Form_.Controls.Remove(strip);
                }
                strip.Dispose();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                RemoveStrips();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// A context menu of item links; it lists them each time it opens.
    /// </summary>
    public class PopupMenu : Component
    {
        private readonly LinksInfo LinksPersistInfo_ = new LinksInfo();
        private ContextMenuStrip Strip_;

        public LinksInfo LinksPersistInfo
        {
            get { return LinksPersistInfo_; }
        }

        /// <summary>
        /// The links of the menu, one for each entry of LinksPersistInfo.
        /// </summary>
        public BarItemLinkCollection ItemLinks
        {
            get
            {
                List<BarItemLink> links = new List<BarItemLink>();
                foreach (LinkPersistInfo info in LinksPersistInfo_)
                    links.Add(info.Link);
                return new BarItemLinkCollection(links);
            }
        }

        public BarManager Manager { get; set; }

        /// <summary>
        /// Opens the menu at a point on the screen.
        /// </summary>
        public void ShowPopup(Point point)
        {
            Strip.Show(point);
        }

        internal ContextMenuStrip Strip
        {
            get
            {
                if (Strip_ == null)
                {
                    Strip_ = new ContextMenuStrip();
                    Strip_.Opening += delegate(object sender, CancelEventArgs e)
                    {
                        BarItem.BuildViews(Strip_.Items, LinksPersistInfo_, true);
                        e.Cancel = Strip_.Items.Count == 0;
                    };
                }
                return Strip_;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Strip_ != null)
                Strip_.Dispose();
            base.Dispose(disposing);
        }
    }

    #endregion
}
