/*
 * Keeps the paging controls (page-size combo, page combo, previous and next buttons) in step with
 * a CTableCollection's paging state, in both directions. SetView reads MultyPageView, PageSize,
 * CurrentPage and PagesCount into the controls, and user actions on the controls write back to the
 * table and redraw it. The table's paging events call SetView again. SetView therefore
 * unsubscribes every handler first and resubscribes at the end, so its own value writes don't run
 * the write-back handlers. Any of the four controls may be null and is then skipped, but the table
 * must not be null.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime;

using C1.Win.C1FlexGrid;

namespace DraroVel.Table
{
    public class CTablePagesControlsView : IDisposable
    {
        // text shown in the pageSize combo when multipage view is off
        private const string MultyPageViewCanceledText_ = "Pages Off";

        private CTableCollection Table_;
        private CCombo ComboPage_;
        private CCombo ComboPageSize_;
        private CZButton btnPrev;
        private CZButton btnNext;

        //
        // Constructors
        //
        public CTablePagesControlsView(CTableCollection table,
            CCombo pageSize, CCombo page, Button prev, Button next)
            : this(table, pageSize, page, CZButtonFactory.Instance.CreateButton(prev), CZButtonFactory.Instance.CreateButton(next))
        {
        }

        /// <summary>
        /// SetView runs at once, so the controls reflect the table and the handlers are attached
        /// from construction on.
        /// </summary>
        public CTablePagesControlsView(CTableCollection table,
            CCombo pageSize, CCombo page, CZButton prev, CZButton next)
        {
            Table_ = table;
            ComboPageSize_ = pageSize;
            ComboPage_ = page;
            btnNext = next;
            btnPrev = prev;

            SetView();
        }
 
        /// <summary>
        /// read texts of all ComboBoxes and buttons
        /// </summary>
        public void SetView()
        {
            // Detaching first keeps the Setup and Value writes below from firing the Changed
            // handlers, and it keeps Subscribe at the end from adding a handler twice.
            Unsubscribe();
            if (ComboPageSize_ != null)
            {
                ArrayList texts = new ArrayList();
                // Items are the page-size strings in order, plus the off entry when allowed; with
                // the defaults that gives eight sizes and "Pages Off" as a ninth.
                foreach (string s in PageSizes_)
                    texts.Add(s);
                if (AllowTurnPagesOff_)
                    texts.Add(MultyPageViewCanceledText_);
                ComboPageSize_.Setup(texts.ToArray(), false, "", false);
                ComboPageSize_.Control.Enabled = true;
                if (IsPagesOff_)
                    ComboPageSize_.Value = MultyPageViewCanceledText_;
            }


            // In multipage view, navigation is enabled and then narrowed at the ends.
            if (Table_.MultyPageView)
            {
                SetControlsEnabled(true);

                if (ComboPageSize_ != null)
                {
                    IsPagesOff_ = true;
                    ComboPageSize_.Value = Table_.PageSize.ToString();
                }

                if (btnPrev != null)
                    btnPrev.Enabled = (Table_.CurrentPage != 0);
                if (btnNext != null)
                    btnNext.Enabled = (Table_.CurrentPage != (Table_.PagesCount - 1)) && Table_.PagesCount != 0;

                if (ComboPage_ != null)
                {
                    // The page combo lists 1-based page numbers. With zero pages it lists just 1,
                    // and with PagesCount 3 it lists 1, 2 and 3, where CurrentPage 0 shows as 1.
                    if (Table_.PagesCount == 0)
                        ComboPage_.Setup(new int[] { 1 }, false, "", false);
                    else
                    {
                        int[] ints = new int[Table_.PagesCount];
                        for (int i = 1; i <= Table_.PagesCount; i++)
                            ints[i - 1] = i;
                        ComboPage_.Setup(ints, false, "", false);
                    }

                    ComboPage_.Value = Table_.CurrentPage + 1;
                }
            }
            else
            {
                // With paging off, navigation is disabled and the page combo is reset to 1, while
                // the page-size combo stays enabled so that paging can be turned back on.
                SetControlsEnabled(false);
                if (ComboPage_ != null)
                    ComboPage_.Setup(new int[]{1}, false, "", false);
            }

            Subscribe();
        }

        /// <summary>
        /// set (change) current page into table;
        /// </summary>
        private void SetPage()
        {
            if (ComboPage_ != null)
            {
                try
                {
                    int page = (int)ComboPage_.Value;
                    Table_.CurrentPage = page - 1;
                    Table_.RedrawAll();
                }
                catch (Exception ex)
                {
                    CGui.Exception(ex);
                    MessageBox.Show(ex.Message);
                }
            }
        }
        
        /// <summary>
        /// set (change) page size and/or make table multypage or not
        /// </summary>
        private void SetPageSize()
        {
            if (ComboPageSize_ != null)
            {
                try
                {
                    if ((string)ComboPageSize_.Value != MultyPageViewCanceledText_)
                    {
                        int size = Convert.ToInt32(ComboPageSize_.Value);
                        Table_.PageSize = size;
                        Table_.MultyPageView = true;
                        IsPagesOff_ = false;
                    }
                    else
                    {
                        IsPagesOff_ = true;
                        Table_.MultyPageView = false;
                    }

                    Table_.RedrawAll();
                }
                catch (Exception ex)
                {
                    CGui.Exception(ex);
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Read only by SetView, so a change shows on the next SetView call.
        /// </summary>
        public bool AllowTurnPagesOff
        {
            get { return AllowTurnPagesOff_; }
            set { AllowTurnPagesOff_ = value; }
        }
        private bool AllowTurnPagesOff_ = true;

        /// <summary>
        /// Each entry must parse with Convert.ToInt32 when chosen, and a new list appears on the
        /// next SetView call.
        /// </summary>
        public string[] PageSizes
        {
            get { return PageSizes_; }
            set 
            {
                if (PageSizes_ != null)
                    PageSizes_ = value;
                else
                    throw new ArgumentException("PageSizes_ cannot be null.");
            }
        }
        private string[] PageSizes_ = new string[] { "10", "25", "50", "75", "100", "200", "300", "500" };

        private bool IsPagesOff_ = false;
		/// <summary>
		/// Touches only the navigation controls and never the page-size combo.
		/// </summary>
		private void SetControlsEnabled(bool enabled)
        {
            if (btnNext != null)
                btnNext.Enabled = enabled;
            if (btnPrev != null)
                btnPrev.Enabled = enabled;
            if (ComboPage_ != null)
                ComboPage_.Control.Enabled = enabled;
        }

        #region dispance operator handling
        private void Subscribe()
        {
            if (ComboPageSize_ != null)
                ComboPageSize_.Changed += new EventHandler(ComboPageSize__Changed);

            if (ComboPage_ != null)
                ComboPage_.Changed += new EventHandler(ComboPage__Changed);

            if (btnNext != null)
                btnNext.Changed += new EventHandler(btnNext_Changed);

            if (btnPrev != null)
                btnPrev.Changed += new EventHandler(btnPrev_Changed);

            Table_.CurrentPageChanged += new EventHandler(Table__CurrentPageChanged);
            Table_.MultyPageViewChanged += new EventHandler(Table__MultyPageViewChanged);
            Table_.PageSizeChanged += new EventHandler(Table__PageSizeChanged);
        }
        /// <summary>
        /// Removal works with new delegates because delegates bound to the same instance method
        /// compare equal.
        /// </summary>
        private void Unsubscribe()
        {
            if (ComboPageSize_ != null)
                ComboPageSize_.Changed -= new EventHandler(ComboPageSize__Changed);

            if (ComboPage_ != null)
                ComboPage_.Changed -= new EventHandler(ComboPage__Changed);

            if (btnNext != null)
                btnNext.Changed -= new EventHandler(btnNext_Changed);

            if (btnPrev != null)
                btnPrev.Changed -= new EventHandler(btnPrev_Changed);

            Table_.CurrentPageChanged -= new EventHandler(Table__CurrentPageChanged);
            Table_.MultyPageViewChanged -= new EventHandler(Table__MultyPageViewChanged);
            Table_.PageSizeChanged -= new EventHandler(Table__PageSizeChanged);
        }
        private void ComboPage__Changed(object sender, EventArgs e)
        {
            SetPage();
        }
        private void ComboPageSize__Changed(object sender, EventArgs e)
        {
            SetPageSize();
        }
        private void btnNext_Changed(object sender, EventArgs e)
        {
            // Steps one page without a bounds check, relying on SetView disabling the buttons at
            // the ends.
            Table_.CurrentPage += 1;
            Table_.RedrawAll();
        }
        private void btnPrev_Changed(object sender, EventArgs e)
        {
            Table_.CurrentPage -= 1;
            Table_.RedrawAll();
        }
        /// <summary>
        /// Each paging event from the table rebuilds the whole view.
        /// </summary>
        private void Table__CurrentPageChanged(object sender, EventArgs e)
        {
            SetView();
        }
        private void Table__MultyPageViewChanged(object sender, EventArgs e)
        {
            SetView();
        }
        private void Table__PageSizeChanged(object sender, EventArgs e)
        {
            SetView();
        }
        #endregion

        #region Implementation of IDisposable

        /// <summary>
        /// Only detaches handlers; neither the controls nor the table are disposed.
        /// </summary>
        public void Dispose()
        {
            Unsubscribe();
        }

        #endregion Implementation of IDisposable
    }
}
