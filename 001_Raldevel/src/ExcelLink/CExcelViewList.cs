/*
 * Keeps two Windows Forms combo boxes in step with the workbooks and worksheets of a running Excel
 * instance, on top of the selection state held by CExcelView. When the user picks a workbook or
 * sheet in a box, the handler finds the Excel object with that name and makes it the selection,
 * and can bring Excel to the front. When code sets the selection, the boxes are refilled and
 * reselected instead. Each Excel call runs with the thread culture switched to en-US and restored
 * in a finally block. Box updates are marshalled through Control.Invoke when called off the UI
 * thread.
 */
using System;
using Excel;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;

namespace ExcelLink
{
    public class CExcelViewList : CExcelView
    {
        /// <summary>
        /// The caller supplies both boxes; this view fills them, selects items in them and listens
        /// to their selection events.
        /// </summary>
        private ComboBox cmbBooks_;
        private ComboBox cmbSheets_;

        //---------------------------------------------------------------------------------------
        // Constructor
        //---------------------------------------------------------------------------------------

        //---------------------------------------------------------------------------------------
        public CExcelViewList(ComboBox cmbBooks, ComboBox cmbSheets)
        {
            cmbBooks_ = cmbBooks;
            cmbSheets_ = cmbSheets;
            // SetView runs before the handlers are attached, so filling and selecting the boxes
            // here triggers no workbook or sheet lookups.
            SetView();

            // Dispose(true) removes these handlers again. Removing a new delegate for the same
            // method works because delegates compare equal by target and method.
            cmbBooks_.SelectedIndexChanged += new EventHandler(bookBox_SelectedIndexChanged);
            cmbSheets_.SelectedIndexChanged += new EventHandler(sheetBox_SelectedIndexChanged);
            // Excel connected before this view was made: take its active workbook and events now.
            if (CExcelHelper.Application != null) CExcelHelper_ExcelFound();
        }
        //---------------------------------------------------------------------------------------

        //====================================================
        // Overrides of the CExcelView base class
        //====================================================

        public override Excel.Workbook SelectedWorkbook
        {
            get { return base.SelectedWorkbook; }
            set
            {
                base.SelectedWorkbook = value;
                // A null value only clears the base selection; the boxes keep their old contents.
                if (value == null) return;

                // The sheet list is read from SelectedWorkbook, so the base workbook has to be set
                // before filling.
                FillBooksBox();
                FillSheetsBox();

                CultureInfo savedCultureInfo = Thread.CurrentThread.CurrentCulture;
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

                try
                {
                    // The active sheet can be a chart sheet, which is not a Worksheet. In that
                    // case the first worksheet is taken, since Excel collections start at index 1.
                    object activeSheet = value.ActiveSheet;
                    if (activeSheet is Excel.Worksheet)
                    {
                        // Goes through base to bypass this class's setter, because both boxes are
                        // selected once after the try block.
                        base.SelectedWorksheet = (Excel.Worksheet)activeSheet;
                    }
                    else
                    {
                        base.SelectedWorksheet = (Excel.Worksheet)value.Worksheets[1];
                    }
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = savedCultureInfo;
                }

                // Setting the box index fires the selection handlers, which return early because
                // Bookname and Sheetname already equal the chosen items.
                SelectBooksBox();
                SelectSheetsBox();
            }
        }

        public override Excel.Worksheet SelectedWorksheet
        {
            get { return base.SelectedWorksheet; }
            set
            {
                base.SelectedWorksheet = value;
                if (value == null) return;
                // Only the sheet box's selection is updated; the sheet list is not refilled.
                SelectSheetsBox();
            }
        }

        public override void SetView()
        {
            // Each box is filled before it is selected, and the sheets are listed from the
            // workbook that is already selected.
            FillBooksBox();
            FillSheetsBox();
            SelectBooksBox();
            SelectSheetsBox();
        }

        /// <summary>
        /// The finalizer passes false, so the combo box events are left alone and only the base
        /// cleanup runs.
        /// </summary>
        ~CExcelViewList() { Dispose(false); }
        public override void Dispose()
        {
            // Stops the finalizer from later running Dispose(false) on an object that is already
            // disposed.
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                cmbBooks_.SelectedIndexChanged -= new EventHandler(bookBox_SelectedIndexChanged);
                cmbSheets_.SelectedIndexChanged -= new EventHandler(sheetBox_SelectedIndexChanged);
            }
            base.Dispose(disposing);
        }

        //===============
        // Properties
        //===============
        public ComboBox cmbBooks { get { return cmbBooks_; } }
        public ComboBox cmbSheets { get { return cmbSheets_; } }

        //===============
        // Event handlers
        //===============

        //------------------------------------------------------------------------------------------
        #region Event handlers

        //---------------------------------------------------------------------------------------
        private void bookBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignored while Excel is not connected, or while the box has no selected item, as
            // after a clear.
            if (CExcelHelper.Application == null || cmbBooks_.SelectedItem == null) return;

            // Skips the lookup when the box already shows the selected workbook, as after
            // SelectBooksBox reselects it from code.
            if (Bookname == cmbBooks_.SelectedItem.ToString()) return;

            CultureInfo savedCultureInfo = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                // Workbooks are matched by name. If none matches, the previous selection stays.
                foreach (Excel.Workbook workbook in CExcelHelper.Application.Workbooks)
                {
                    if (workbook.Name == cmbBooks_.SelectedItem.ToString())
                    {
                        SelectedWorkbook = workbook;
                        break;
                    }
                }

                // With AutoSelectExcel on, Excel is made visible and redraws the screen again, and
                // the chosen workbook and sheet are brought to the front.
                if (AutoSelectExcel && SelectedWorkbook != null)
                {
                    CExcelHelper.Application.Visible = true;
                    CExcelHelper.Application.ScreenUpdating = true;
                    // Skipped when no workbook is selected, which can happen when no name matched.
                    SelectedWorkbook.Activate();

                    if (SelectedWorksheet != null)
                    {
                        SelectedWorksheet.Activate();
                    }
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = savedCultureInfo;
            }
        }
        //---------------------------------------------------------------------------------------
        private void sheetBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CExcelHelper.Application == null || cmbSheets_.SelectedItem == null) return;

            if (Sheetname == cmbSheets_.SelectedItem.ToString()) return;

            CultureInfo savedCultureInfo = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                Excel.Sheets sheets = SelectedWorkbook.Worksheets;

                // Excel sheet collections start at 1, so k runs from 1 up to Count inclusive.
                for (int k = 1; k <= sheets.Count; k++)
                {
                    Excel.Worksheet sheet = (Excel.Worksheet)sheets[k];

                    if (sheet.Name == cmbSheets_.SelectedItem.ToString())
                    {
                        SelectedWorksheet = sheet;
                        break;
                    }
                }

                // Runs even when no sheet name matched, and then activates the current workbook
                // and sheet again.
                if (AutoSelectExcel)
                {
                    CExcelHelper.Application.Visible = true;
                    CExcelHelper.Application.ScreenUpdating = true;
                    SelectedWorkbook.Activate();

                    if (SelectedWorksheet != null)
                    {
                        SelectedWorksheet.Activate();
                    }
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = savedCultureInfo;
            }
        }
        #endregion
        //------------------------------------------------------------------------------------------

        //------------------------------------------------------------------------------------------
        private delegate void mySetView();
        //------------------------------------------------------------------------------------------
        private void FillBooksBox()
        {
            if (cmbBooks_.InvokeRequired)
            {
                // Invoke waits until the UI thread has run FillBooksBox, so the box is filled by
                // the time this call returns.
                cmbBooks_.Invoke(new mySetView(FillBooksBox),null);
            }
            else
            {
                cmbBooks_.SelectedItem = null;
                // The list is rebuilt on each call, so names of workbooks closed since the last
                // fill disappear.
                cmbBooks_.Items.Clear();

                CultureInfo savedCultureInfo = Thread.CurrentThread.CurrentCulture;
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

                try
                {
                    if (CExcelHelper.Application == null)
                    {
                        // A placeholder is added and selected while Excel is not running. Its
                        // selection event reaches bookBox_SelectedIndexChanged, which returns at
                        // once because Application is null.
                        cmbBooks_.Items.Add("Excel is closed");
                        cmbBooks_.SelectedIndex = 0;
                        return;
                    }
                    else if (CExcelHelper.Application.Workbooks.Count == 0)
                    {
                        // With no workbooks open the box stays empty.
                        return;
                    }

                    Excel.Workbooks books = CExcelHelper.Application.Workbooks;

                    foreach (Excel.Workbook workbook in books)
                        cmbBooks_.Items.Add(workbook.Name);
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = savedCultureInfo;
                }
            }
        }
        //---------------------------------------------------------------------------------------
        private void FillSheetsBox()
        {
            if (cmbSheets_.InvokeRequired)
            {
                cmbSheets_.Invoke(new mySetView(FillSheetsBox), null);
            }
            else
            {
                cmbSheets_.SelectedItem = null;
                cmbSheets_.Items.Clear();

                if (CExcelHelper.Application == null)
                {
                    cmbSheets_.Items.Add("Excel is closed");
                    cmbSheets_.SelectedIndex = 0;
                    return;
                }
                else if (SelectedWorkbook == null)
                {
                    // With no workbook selected the sheet box stays empty.
                    return;
                }

                CultureInfo savedCultureInfo = Thread.CurrentThread.CurrentCulture;
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

                try
                {
                    // Only worksheets are listed, which matches the Worksheet casts used when a
                    // sheet is selected by name.
                    Excel.Sheets sheets = SelectedWorkbook.Worksheets;

                    foreach (Excel.Worksheet sheet in sheets)
                        cmbSheets_.Items.Add(sheet.Name);
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = savedCultureInfo;
                }
            }
        }
        //---------------------------------------------------------------------------------------
        private void SelectBooksBox()
        {
            // Checked on the calling thread before any Invoke. When AutoSelectView is off or Excel
            // is absent, the box keeps no selected item after a fill.
            if (!AutoSelectView || CExcelHelper.Application == null) return;

            if (cmbBooks_.InvokeRequired)
            {
                cmbBooks_.Invoke(new mySetView(SelectBooksBox), null);
            }
            else
            {
                // FindStringExact returns -1 when nothing is found, which clears the selection.
                cmbBooks_.SelectedIndex = cmbBooks_.FindStringExact(Bookname);
            }
        }
        //---------------------------------------------------------------------------------------
        private void SelectSheetsBox()
        {
            if (!AutoSelectView || CExcelHelper.Application == null) return;

            if (cmbSheets_.InvokeRequired)
            {
                cmbSheets_.Invoke(new mySetView(SelectSheetsBox), null);
            }
            else
            {
                // FindStringExact compares whole strings without regard to case, and its -1 for no
                // match clears the selection.
                cmbSheets_.SelectedIndex = cmbSheets_.FindStringExact(Sheetname);
            }
        }
        //------------------------------------------------------------------------------------------
        public override void ClearView()
        {
            // Only the sheet box is checked for InvokeRequired, and both boxes are then cleared on
            // that thread. Unlike the fill methods, this adds no "Excel is closed" placeholder.
            if (cmbSheets_.InvokeRequired)
            {
                cmbSheets_.Invoke(new mySetView(ClearView), null);
            }
            else
            {
                cmbBooks_.SelectedItem = null;
                cmbSheets_.SelectedItem = null;
                cmbBooks_.Items.Clear();
                cmbSheets_.Items.Clear();
            }
        }
        //---------------------------------------------------------------------------------------

    }
}
