/*
 * Helpers for the program's Windows Forms controls, in four unrelated classes. CGrid wraps a
 * C1FlexGrid: it sizes and styles it, adds typed columns and rows, recolors single cells and
 * remembers the last sort so it can be reapplied. CZButtonDevExpress shows a value as the text of
 * a DevExpress button and reports clicks as changes. CMainMenuDevExpress replaces a form's classic
 * menu with a DevExpress top bar that acts as its main menu. CMemberInfoMethods turns an object's
 * parameterless public methods into flat or category-nested menu items, mapping each item back to
 * its method.
 */
#region DLL Imports
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Reflection;
using DevExpress.XtraBars;

namespace DraroVel.Table
{
    /// <summary>
    /// Wrapper around one C1FlexGrid that the constructor binds to for its whole life; each helper
    /// acts on that grid, and its sort, mouse and key handlers add behavior the grid lacks.
    /// </summary>
    public class CGrid
    {
        #region Members

        /// <summary>
        /// The wrapped grid, set once in the constructor and read by every member.
        /// </summary>
        protected C1.Win.C1FlexGrid.C1FlexGrid Fg_ = null;
        /// <summary>
        /// Name of the column from the last completed sort, stored by name so RestoreSorting still
        /// finds it after columns are inserted or moved.
        /// </summary>
        private string SortedColumnName_;
        /// <summary>
        /// Event arguments of the last completed sort; RestoreSorting reuses their sort order.
        /// </summary>
        private C1.Win.C1FlexGrid.SortColEventArgs SortColEventArgs_;

        #endregion

        #region Constructor

        /// <summary>
        /// Subscribes to AfterSort so the last sort can be restored, to MouseDown so a right click
        /// selects the clicked cell, and to KeyDown so left and right arrows scroll columns in
        /// whole-row selection.
        /// </summary>
        public CGrid(C1.Win.C1FlexGrid.C1FlexGrid Fg)
        {
            Fg_ = Fg;
            Fg.AfterSort += new C1.Win.C1FlexGrid.SortColEventHandler(Fg_AfterSort);
            Fg.MouseDown += new MouseEventHandler(Fg_MouseDown);
            Fg.KeyDown += new KeyEventHandler(fg_KeyDown);
        }

        #endregion

        #region Public Properties

        public C1.Win.C1FlexGrid.C1FlexGrid Fg { get { return Fg_; } }

        #endregion

        #region Public Methods

        /// <summary>
        /// Counts are given without the fixed part, so fixed rows and columns are added on top.
        /// Example: (10, 3, 1, 1) gives 11 rows with 1 fixed and 4 columns with 1 fixed.
        /// </summary>
        public void SetGrid(int notFixedRows, int notFixedCols, int fixedRows, int fixedCols)
        {
            // Any exception from these assignments is caught and discarded, so the grid may keep
            // only the settings applied before it.
            try
            {
                Fg_.Rows.Count = notFixedRows + fixedRows;
                Fg_.Rows.Fixed = fixedRows;
                Fg_.Cols.Count = notFixedCols + fixedCols;
                Fg_.Cols.Fixed = fixedCols;
                // Stretches the last column to fill the rest of the grid's width.
                Fg_.ExtendLastCol = true;
            }
            catch (Exception ex) { }
        }

        public void SetStyle()
        {
            // Clearing first means every style the grid had is replaced by the ones parsed below.
            Fg_.Styles.Clear();
            // The string defines named styles separated by tab characters, each with its
            // attributes in braces; styles such as Subtotal0 to Subtotal5 and GrandTotal are
            // defined here for later use by name.
            Fg.Styles.ParseString("Normal{} Alternate{} Fixed{BackColor:Gray;ForeColor:LightGray;TextAlign:CenterCenter;Border:Flat,1,ControlDark,Both;}" +
                "\tHighlight{BackColor:Highlight;ForeColor:HighlightText;}" +
                "\tSearch{BackColor:Highlight;ForeColor:HighlightText;}" +
                "\tFrozen{BackColor:Beige;}" +
                "\tEmptyArea{BackColor:AppWorkspace;Border:Flat,1,ControlDarkDark,Both;}" +
                "\tGrandTotal{BackColor:Black;ForeColor:White;}" +
                "\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White;}" +
                "\tSubtotal1{BackColor:ControlDark;ForeColor:White;}" +
                "\tSubtotal2{BackColor:COntrolLight;ForeColor:Black;}" +
                "\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}" +
                "\tSubtotal4{BackColor:ControlDarkDark;ForeColor:White;}" +
                "\tSubtotal5{BackColor:ControlDarkDark;ForeColor:White;}" +
                "\tFixed Column{BackColor:Gray;ForeColor:LightGray;TextAlign:LeftCenter;Border:Flat,1,ControlDark,Both;}");
            // Runs after ParseString, so this color wins over the one the string gives Subtotal1.
            Fg_.Styles["Subtotal1"].BackColor = Color.DarkGray;
        }

        /// <summary>
        /// Each shorter AddColumn overload fills in defaults and chains to the six-argument
        /// version: header equals name, format is empty, editing follows the grid's current
        /// AllowEditing, and an empty previous column name means append.
        /// </summary>
        public void AddColumn(string columnName, System.Type DataType)
        {
            AddColumn(columnName, DataType, "");
        }
        public void AddColumn(string columnName,System.Type dataType, string format)
        {
            AddColumn(columnName, columnName, dataType, format);
        }
        public void AddColumn(string columnName, string columnHeader, System.Type dataType)
        {
            AddColumn(columnName, columnHeader, dataType, "");
        }
        public void AddColumn(string columnName, string columnHeader, System.Type dataType, string format)
        {
            AddColumn(columnName, columnHeader, dataType, format, Fg_.AllowEditing);
        }
        public void AddColumn(string columnName, string columnHeader, System.Type dataType, string format, string prevColumnName)
        {
            AddColumn(columnName, columnHeader, dataType, format, Fg_.AllowEditing, prevColumnName);
        }
        public void AddColumn(string columnName, System.Type dataType, string format, bool allowEditing)
        {
            AddColumn(columnName, columnName, dataType, format, allowEditing);
        }
        public void AddColumn(string columnName, System.Type dataType, string format, bool allowEditing, string prevColumnName)
        {
            AddColumn(columnName, columnName, dataType, format, allowEditing, prevColumnName);
        }
        public void AddColumn(string columnName, System.Type dataType, bool allowEditing)
        {
            AddColumn(columnName, columnName, dataType, "", allowEditing);
        }
        public void AddColumn(string columnName, System.Type dataType, bool allowEditing, string prevColumnName)
        {
            AddColumn(columnName, columnName, dataType, "", allowEditing, prevColumnName);
        }
        public void AddColumn(string columnName, string columnHeader, System.Type dataType, string format, bool allowEditing)
        {
            AddColumn(columnName, columnHeader, dataType, format, allowEditing, "");
        }
        /// <summary>
        /// Inserts the column right after prevColumnName when that column exists; otherwise it is
        /// appended at the end. With an empty format, Double columns get the shared Number format
        /// and Int32 columns the Integer format, while other types keep no format.
        /// </summary>
        public void AddColumn(string columnName, string columnHeader, System.Type dataType, string format, bool allowEditing, string prevColumnName)
        {
            C1.Win.C1FlexGrid.Column col = (!String.IsNullOrEmpty(prevColumnName) && Fg_.Cols.Contains(prevColumnName)) ? Fg_.Cols.Insert(Fg_.Cols[prevColumnName].Index + 1) : Fg_.Cols.Add();
            col.Name = columnName;
            col.DataType = dataType;
            col.AllowEditing = allowEditing;
            if (format == null || format == "")
            {
                if (dataType == typeof(Double))
                    col.Format = DraroVel.Formats.CFormats.Formats.Number;
                else if (dataType == typeof(Int32))
                    col.Format = DraroVel.Formats.CFormats.Formats.Integer;
            }
            else
                col.Format = format;
            // Looks the column up again by name to set its header caption.
            Fg_.Cols[columnName].Caption = columnHeader;
            col.TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
        }
        /// <summary>
        /// Resizes the grid so the names fill columns FirstColumn onward, writing each name both
        /// into row 0 and as the column's Name. Example: {"A","B"} with FirstColumn 1 gives 3
        /// columns, with A at index 1 and B at 2.
        /// </summary>
        public void SetColumns(string[] ColumnsNames, int FirstColumn)
        {
            int ImmovableRow = 0, i = FirstColumn;
            Fg_.Cols.Count = ColumnsNames.Length + FirstColumn;
            foreach (string ColumnName in ColumnsNames)
            {
                Fg_[ImmovableRow, i] = ColumnName;
                Fg_.Cols[i++].Name = ColumnName;
            }
        }
        /// <summary>
        /// Splits the grid's full pixel width evenly by the number of columns in the range.
        /// Example: width 400 over columns 0 to 3 gives 100 per column. The loop sets columns from
        /// columnFrom up to, but not including, columnTo, and an empty or reversed range changes
        /// nothing.
        /// </summary>
        public void SetEqualColumnsWidths(int columnFrom, int columnTo)
        {
            int ColumnNumber = columnTo - columnFrom + 1;
            if (ColumnNumber > 0)
            {
                int Width = Fg.Width;
                int CellWidth = Width / ColumnNumber;
                for (int i = columnFrom; i <= columnTo - 1; i++) Fg_.Cols[i].Width = CellWidth;
            }
        }
        public void SetEqualColumnsWidths()
        {
            SetEqualColumnsWidths(0, Fg_.Cols.Count - 1);
        }
        /// <summary>
        /// Sizes every column to its content first, then caps any column whose displayed width
        /// exceeds maximumWidth at that width.
        /// </summary>
        public void AdjustColumns(int maximumWidth)
        {
            Fg_.AutoSizeCols();
            C1.Win.C1FlexGrid.ColumnCollection cols = Fg_.Cols;
            for (int i = 0; i < cols.Count; i++) if (cols[i].WidthDisplay > maximumWidth) cols[i].Width = maximumWidth;
        }
        /// <summary>
        /// Uses a cap of 300 pixels.
        /// </summary>
        public void AdjustColumns()
        {
            AdjustColumns(300);
        }
        public void SetAllowEditing(int col, bool value)
        {
            C1.Win.C1FlexGrid.Column c = Fg_.Cols[col];
            c.AllowEditing = value;
        }
        /// <summary>
        /// Resolves the column name to its index and delegates to the index overload.
        /// </summary>
        public void SetAllowEditing(string columnName, bool value)
        {
            int col = Fg_.Cols[columnName].Index;
            SetAllowEditing(col, value);
        }
        public void SetAllowEditing(string[] columnNames, bool value)
        {
            foreach (string columnName in columnNames) SetAllowEditing(columnName, value); 
        }
        public void SetAllowEditing(int row, int col, bool value)
        {
            C1.Win.C1FlexGrid.CellRange cr = Fg_.GetCellRange(row, col);
        }
        /// <summary>
        /// Name-based per-cell overloads resolve names to indexes and delegate to the row and
        /// column overload.
        /// </summary>
        public void SetAllowEditing(int row, string columnName, bool value)
        {
            int col = Fg_.Cols[columnName].Index;
            SetAllowEditing(row, col, value);
        }
        public void SetAllowEditing(int row, ICollection columnNames, bool value)
        {
            foreach (string columnName in columnNames) SetAllowEditing(row, columnName, value);
        }
        /// <summary>
        /// Writes fields[i] into column i for every column, so fields needs at least Cols.Count
        /// entries, fixed columns included. The false argument tells SetData not to coerce values
        /// to the column type.
        /// </summary>
        public void AddRow(params object[] fields)
        {
            C1.Win.C1FlexGrid.Row row = Fg_.Rows.Add();
            for (int i = 0; i < Fg_.Cols.Count; i++) Fg_.SetData(row.Index, i, fields[i], false);
        }
        /// <summary>
        /// Writes the names down column 0, one per row, starting at FirstRow.
        /// </summary>
        public void SetRows(string[] RowsNames, int FirstRow)
        {
            SetValues(FirstRow, 0, RowsNames, true);
        }
        /// <summary>
        /// Makes each listed row an outline node at the top level (0).
        /// </summary>
        public void SetTreeRows(params int[] RowNumbers)
        {
            foreach (int i in RowNumbers)
            {
                Fg_.Rows[i].IsNode = true;
                Fg_.Rows[i].Node.Level = 0;
            }
        }
        #endregion
        #region Events

        protected string SortedColumnName { get { return SortedColumnName_; } set { SortedColumnName_ = value; } }
        protected C1.Win.C1FlexGrid.SortColEventArgs SortColEventArgs { get { return SortColEventArgs_; } set { SortColEventArgs_ = value; } }
        /// <summary>
        /// Runs after every grid sort and records its arguments and column name for RestoreSorting.
        /// </summary>
        private void Fg_AfterSort(object sender, C1.Win.C1FlexGrid.SortColEventArgs e)
        {
            SortColEventArgs = e;
            SortedColumnName = Fg_.Cols[e.Col].Name;
        }
        /// <summary>
        /// Does nothing until a sort has been recorded. It looks the column index up by name now,
        /// so columns added or moved since the sort do not shift it to another column.
        /// </summary>
        public void RestoreSorting()
        {
            if (SortedColumnName != null && SortedColumnName != "" && SortColEventArgs != null)
            Fg_.Sort(SortColEventArgs.Order, Fg_.Cols[SortedColumnName].Index);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Lists every column's Name in index order, fixed columns included.
        /// </summary>
        public string[] ColumnsNames
        {
            get
            {
                ArrayList a = new ArrayList();
                C1.Win.C1FlexGrid.ColumnCollection cols = Fg_.Cols;
                for (int colIndex = 0; colIndex < cols.Count; colIndex++) a.Add(cols[colIndex].Name);
                return (string[])a.ToArray(typeof(string));
            }
        }
        /// <summary>
        /// Writes the values in enumeration order starting at (Row, Col), moving down a row when
        /// Down is true and right a column otherwise. Example: two values from (2, 1) going down
        /// land in (2, 1) and (3, 1).
        /// </summary>
        public void SetValues(int Row, int Col, ICollection Values, bool Down)
        {
            foreach (object value in Values)
            {
                Fg_[Row, Col] = value;
                if (Down) Row++; else Col++;
            }
        }
        public void SetCellForeColor(int rowIndex, int columnIndex, Color color)
        {
            GetNewCellStyle(rowIndex, columnIndex).ForeColor = color;
        }
        public void SetCellBackColor(int rowIndex, int columnIndex, Color color)
        {
            GetNewCellStyle(rowIndex, columnIndex).BackColor = color;
        }
        protected string CreateCellStyleName(int rowIndex, int columnIndex)
        {
            string name = string.Format("({0}, {1})", rowIndex, columnIndex);
            return name;
        }
        /// <summary>
        /// StyleNew returns a style bound to this one cell, so the color setters above change only
        /// that cell and not a shared named style.
        /// </summary>
        public C1.Win.C1FlexGrid.CellStyle GetNewCellStyle(int rowIndex, int columnIndex)
        {
            C1.Win.C1FlexGrid.CellRange cr = Fg_.GetCellRange(rowIndex, columnIndex);
            C1.Win.C1FlexGrid.CellStyle s = cr.StyleNew;
            return s;
        }

        /// <summary>
        /// Finds the column by name in the wrapped grid and the row by its SafeIndex, then
        /// delegates to the index overload.
        /// </summary>
        public void SetCellValue(C1.Win.C1FlexGrid.C1FlexGrid flexGrid, C1.Win.C1FlexGrid.Row gridRow, string columnName, object value, bool useNullString)
        {
            int columnIndex = Fg_.Cols.IndexOf(columnName);
            int rowIndex = gridRow.SafeIndex;
            SetCellValue(flexGrid, rowIndex, columnIndex, value, useNullString);
        }
        /// <summary>
        /// With useNullString, a value CNullObjects counts as null is shown as the shared NanString
        /// text instead.
        /// </summary>
        public void SetCellValue(C1.Win.C1FlexGrid.C1FlexGrid flexGrid, int rowIndex, int columnIndex, object value, bool useNullString)
        {
            if (useNullString)
            {
                if (CNullObjects.Instance.IsNull(value))
                    value = DraroVel.Formats.CFormats.Instance.NanString;
            }
            // A value whose runtime type differs from the column's DataType is stored through
            // SetData without coercion, so for example NanString text can sit in a Double column;
            // matching values and null use the indexer.
            if (value != null && value.GetType() != flexGrid.Cols[columnIndex].DataType)
            {
                flexGrid.SetData(rowIndex, columnIndex, value, false);
            }
            else
            {
                flexGrid[rowIndex, columnIndex] = value;
            }
        }
        /// <summary>
        /// True means ListBox mode, in which clicks select whole rows; false switches back to
        /// CellRange selection.
        /// </summary>
        public bool SelectWholeRows
        {
            get
            {
                return Fg_.SelectionMode == C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            }
            set
            {
                Fg_.SelectionMode = !value ? C1.Win.C1FlexGrid.SelectionModeEnum.CellRange : Fg_.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            }
        }
        /// <summary>
        /// Ties editing to selection style: an editable grid selects cell ranges, a read-only grid
        /// selects whole rows.
        /// </summary>
        public bool AllowEditing
        {
            get
            {
                return Fg_.AllowEditing;
            }
            set
            {
                Fg_.AllowEditing = value;
                SelectWholeRows = !value;
            }

        }
        /// <summary>
        /// A right click outside the current selection moves the selection to the clicked cell; a
        /// right click inside it keeps a multi-cell selection intact.
        /// </summary>
        private void Fg_MouseDown(object sender, MouseEventArgs e)
        {
            C1.Win.C1FlexGrid.Row row = null;
            C1.Win.C1FlexGrid.Column col = null;
            // Starts from a real range so cr is never null if reading Selection throws.
            C1.Win.C1FlexGrid.CellRange cr = Fg_.GetCellRange(0, 0);
            // If any lookup throws, row or col stays null and the click is ignored.
            try
            {
                cr = Fg_.Selection;
                row = Fg_.Rows[Fg_.MouseRow];
                col = Fg_.Cols[Fg_.MouseCol];
            }
            catch { }
            if (e.Button == MouseButtons.Right && row != null && col != null && !cr.Contains(row.Index, col.Index))
            {
                Fg_.Select(row.Index, col.Index);
            }
        }
        /// <summary>
        /// A row counts as fully visible only if it lies between TopRow and BottomRow and its
        /// on-screen rectangle is at least as tall as its display height; a clipped row at the edge
        /// fails the height test.
        /// </summary>
        private bool IsRowCompletelyVisible(int rowIndex)
        {
            if (rowIndex < Fg.TopRow  || rowIndex > Fg.BottomRow) return false;
            System.Drawing.Rectangle r = Fg.GetCellRect(rowIndex, Fg.LeftCol);
            return r.Height >= Fg.Rows[rowIndex].HeightDisplay;
        }
        /// <summary>
        /// Column counterpart of IsRowCompletelyVisible, comparing rectangle width with display
        /// width.
        /// </summary>
        private bool IsColumnCompletelyVisible(int colIndex)
        {
            if (colIndex < Fg.LeftCol || colIndex > Fg.RightCol) return false;
            System.Drawing.Rectangle r = Fg.GetCellRect(Fg.TopRow, colIndex);
            return r.Width >= Fg.Cols[colIndex].WidthDisplay;
        }
        /// <summary>
        /// In whole-row selection modes, Left and Right scroll columns instead of moving a cell
        /// cursor; in Column mode, Up and Down scroll rows the same way.
        /// </summary>
        private void fg_KeyDown(object sender, KeyEventArgs e)
        {
            if (Fg.SelectionMode == C1.Win.C1FlexGrid.SelectionModeEnum.Row || Fg.SelectionMode == C1.Win.C1FlexGrid.SelectionModeEnum.ListBox)
            {
                if (e.KeyCode == Keys.Left)
                {
                    // If the leftmost column is only partly shown, it is first brought fully into
                    // view rather than scrolling past it.
                    if (IsColumnCompletelyVisible(Fg.LeftCol))
                        Fg.LeftCol--;
                    else
                        Fg.ShowCell(Fg.RowSel, Fg.LeftCol);
                }
                else if (e.KeyCode == Keys.Right)
                {
                    Fg.LeftCol++;
                }
            }
            else if (Fg.SelectionMode == C1.Win.C1FlexGrid.SelectionModeEnum.Column)
            {
                if (e.KeyCode == Keys.Up)
                {
                    if (IsRowCompletelyVisible(Fg.TopRow))
                        Fg.TopRow--;
                    else
                        Fg.ShowCell(Fg.TopRow, Fg.ColSel);
                }
                else if (e.KeyCode == Keys.Down)
                {
                    Fg.TopRow++;
                }
            }
        }
        #endregion
    }
}

namespace DraroVel
{
    /// <summary>
    /// Shows a value as the text of a DevExpress SimpleButton and raises the base class's change
    /// notification on each click.
    /// </summary>
    public class CZButtonDevExpress : CZButton
    {

        #region Members

        // objects        
        private DevExpress.XtraEditors.SimpleButton Button_;

        #endregion
        #region Constructor

        /// <summary>
        /// Uses the button's current text as the initial value.
        /// </summary>
        public CZButtonDevExpress(DevExpress.XtraEditors.SimpleButton button): this(button, button.Text)
        {
        }
        public CZButtonDevExpress(DevExpress.XtraEditors.SimpleButton button, object initialValue): base(button, initialValue)
        {
            Button_ = button;
            // Assigning Value after subscribing writes the initial value into the button's text.
            Button_.Click += new EventHandler(Button__Click);
            
            // value
            Value = initialValue;
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Stores the value in the base class and mirrors it as button text; null shows an empty
        /// caption.
        /// </summary>
        public override object Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                base.Value = value;
                if (Value == null)
                {
                    Button_.Text = "";
                }
                else
                {
                    Button_.Text = value.ToString();
                }
            }
        }

        #endregion
        #region Events

        /// <summary>
        /// Each click is reported as a change.
        /// </summary>
        private void Button__Click(object sender, EventArgs e)
        {
            OnChanged();
        }
        #endregion

    }
}

#region DevExpress specific Menu
namespace Menus
{
    /// <summary>
    /// Moves a form's menu onto a DevExpress bar set up as its main menu, reusing a BarManager the
    /// form already has.
    /// </summary>
    public class CMainMenuDevExpress : CMenu
    {
        #region Members

        // objects
        private BarManager BarManager_;
        /// <summary>
        /// The top-docked bar that becomes the BarManager's main menu and holds every item added.
        /// </summary>
        private DevExpress.XtraBars.Bar Bar_;
        /// <summary>
        /// The form's previous menu, kept after the form's own Menu is cleared.
        /// </summary>
        private MainMenu mainMenu_;

        #endregion
        #region Constructor

        /// <summary>
        /// Uses reflection to find the first non-public instance field of the form typed BarManager
        /// and reuses its value; a new BarManager is created when none is found.
        /// </summary>
        public CMainMenuDevExpress(Form form)
        {
            // check if there isn't a BarManager already
            FieldInfo[] fields = form.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField);
            for (int i = 0; i < fields.Length; i++)
            {
                if (fields[i].FieldType == typeof(DevExpress.XtraBars.BarManager))
                {
                    BarManager_ = (DevExpress.XtraBars.BarManager)fields[i].GetValue(form);
                    break;
                }
            }
            if (BarManager_ == null) BarManager_ = new DevExpress.XtraBars.BarManager();

            Bar_ = new DevExpress.XtraBars.Bar();
            // store the oiginal Menu
            mainMenu_ = form.Menu;

            // Clearing the form's menu leaves the DevExpress bar as its only main menu.
            form.Menu = null;

            ((System.ComponentModel.ISupportInitialize)(BarManager_)).BeginInit();

            // 
            // Bar
            // 
            Bar_.DockCol = 0;
            Bar_.DockRow = 0;
            Bar_.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            Bar_.OptionsBar.MultiLine = true;
            Bar_.OptionsBar.UseWholeRow = true;
            Bar_.Text = "Custom 1";
            // 
            // BarManager
            // 
            BarManager_.Form = form;
            // The bar is configured between BeginInit and EndInit, then registered with the
            // BarManager and made its main menu.
            BarManager_.Bars.AddRange(new DevExpress.XtraBars.Bar[] { Bar_ });
            BarManager_.MainMenu = Bar_;

 
            ((System.ComponentModel.ISupportInitialize)(BarManager_)).EndInit();
        }

        #endregion
        #region Public Properties

        public BarManager BarManager{get{return BarManager_;}}
        public DevExpress.XtraBars.Bar Bar{get{return Bar_;}}
        public MainMenu mainMenu { get { return mainMenu_; } set { mainMenu_ = value; } }
 
        #endregion
        #region Public Methods

        /// <summary>
        /// The item must be a CMenuDevExpressSubItem, otherwise the casts throw
        /// InvalidCastException. Its bar sub-item is linked into the bar and registered with the
        /// BarManager inside a BeginInit/EndInit pair.
        /// </summary>
        public override void AddItem(CMenuItem mnuItem)
        {
            MenuItemsCollection_.Add(mnuItem);
            ((System.ComponentModel.ISupportInitialize)(BarManager_)).BeginInit();
            Bar_.LinksPersistInfo.AddRange(new LinkPersistInfo[] { new LinkPersistInfo(((CMenuDevExpressSubItem)(mnuItem)).BarSubItem) });
            BarManager_.Items.AddRange(new DevExpress.XtraBars.BarItem[] { ((CMenuDevExpressSubItem)(mnuItem)).BarSubItem });
            ((System.ComponentModel.ISupportInitialize)(BarManager_)).EndInit();
        }
        /// <summary>
        /// Adds a bar item with the given caption that lists the form's MDI child windows, linked
        /// and registered like AddItem.
        /// </summary>
        public void AddMdiListItem(string caption)
        {
            DevExpress.XtraBars.BarMdiChildrenListItem subMenu = new BarMdiChildrenListItem();
            subMenu.Caption = caption;
            MenuItemsCollection_.Add(subMenu);
            ((System.ComponentModel.ISupportInitialize)(BarManager_)).BeginInit();
            Bar_.LinksPersistInfo.AddRange(new LinkPersistInfo[] { new LinkPersistInfo(subMenu) });
            BarManager_.Items.AddRange(new DevExpress.XtraBars.BarItem[] { subMenu });
            ((System.ComponentModel.ISupportInitialize)(BarManager_)).EndInit();
        }
        #endregion

        #region Events

        #endregion
    }
}
#endregion

namespace Settings
{
    /// <summary>
    /// Builds menu items from an object's methods and keeps a map from each created item to the
    /// CMethodInfo it stands for; each call to CreateMenu replaces that map.
    /// </summary>
    public class CMemberInfoMethods
    {
        #region Members

        private object Object_;
        /// <summary>
        /// Map from menu item to CMethodInfo, recreated on each CreateMenu call that has methods.
        /// </summary>
        private IDictionary MethodByMenu_;
        private bool ShowType_ = false;
        private bool ShowProperties_ = true;
        private bool ShowMethods_ = true;

        #endregion

        #region Constructors
        public CMemberInfoMethods()
        {
        }

        #endregion

        #region Public Methods

        public CPropertyInfoCollection CreatePropertiesInfo(Type type)
        {
            // Delegates to the shared CMembersInfoFactory.
            return CMembersInfoFactory.Instance.CreatePropertiesInfo(type);
        }
        /// <summary>
        /// Type.GetMethods returns public instance and static methods, inherited ones included;
        /// special-name methods such as property and event accessors and operators are skipped.
        /// </summary>
        public CMemberInfoCollection CreateMethodsInfo(Type type)
        {
            CMemberInfoCollection membersInfo = new CMemberInfoCollection();
            MethodInfo[] methodsInfo = type.GetMethods();
            foreach (MethodInfo methodInfo in methodsInfo)
            {
                if (!methodInfo.IsSpecialName) membersInfo.Add(new CMethodInfo(methodInfo));
            }
            return membersInfo;
        }
        /// <summary>
        /// Records the target object and display flags in fields, then builds the menu from the
        /// given method list.
        /// </summary>
        public MenuItem[] CreateMenu(MenuTypes menuType, object obj, CMemberInfoCollection methodsInfo, bool showType, bool showProperties, bool showMethods)
        {
            Object_ = obj;
            ShowType_ = showType;
            ShowProperties_ = showProperties;
            ShowMethods_ = showMethods;
            return CreateMenu(menuType, methodsInfo);
        }
        /// <summary>
        /// Uses the object's own MethodsInfo when it implements IMethodsInfo; otherwise the list is
        /// built by reflection on its runtime type.
        /// </summary>
        public MenuItem[] CreateMenu(MenuTypes menuType, object obj, bool showType, bool showProperties, bool showMethods)
        {
            Object_ = obj;
            ShowType_ = showType;
            ShowProperties_ = showProperties;
            ShowMethods_ = showMethods;
            CMemberInfoCollection methodsInfo;
            if (Object_ is IMethodsInfo)
            {
                IMethodsInfo target = Object_ as IMethodsInfo;
                methodsInfo = target.MethodsInfo;
            }
            else
            {
                CMemberInfoMethods memberInfo = new CMemberInfoMethods();
                methodsInfo = memberInfo.CreateMethodsInfo(Object_.GetType());
            }
            return CreateMenu(menuType, methodsInfo);
        }
        /// <summary>
        /// Returns null when methodsInfo is null. Only methods with no parameters get menu items;
        /// Simple lays them out flat, and Subcategories nests them under their category names.
        /// </summary>
        protected MenuItem[] CreateMenu(MenuTypes menuType, CMemberInfoCollection methodsInfo)
        {
            ArrayList menu = new ArrayList();
            if (methodsInfo != null)
            {
                // A fresh map on each call means items from an earlier menu no longer resolve to
                // methods.
                MethodByMenu_ = new Hashtable();
                Hashtable subMenus = new Hashtable();
                foreach (CMethodInfo method in methodsInfo.Collection)
                {
                    if (method.Parameters.Dictionary.Count == 0)
                    {
                        if (menuType == MenuTypes.Simple)
                        {
                            MenuItem methodMenu = new MenuItem(method.NameToShow);
                            MethodByMenu_.Add(methodMenu, method);
                            menu.Add(methodMenu);
                            methodMenu.Click += new System.EventHandler(this.methodMenuItem_Click);
                        }
                        else if (menuType == MenuTypes.Subcategories)
                        {
                            MenuItem parentMenu = null;
                            // Categories are walked from the last entry to the first, so the last
                            // entry is the outermost menu. Example: {"B","A"} makes top-level A
                            // with B inside it; a later {"C","A"} reuses A and adds C under it.
                            for (int i = method.Categories.Length - 1; i >= 0; i--)
                            {
                                // Submenus are keyed by category name alone, so an existing name
                                // is reused as the parent wherever it first appeared.
                                if (subMenus.ContainsKey(method.Categories[i]))
                                {
                                    parentMenu = subMenus[method.Categories[i]] as MenuItem;
                                }
                                else
                                {
                                    if (parentMenu == null)
                                    {
                                        MenuItem subMenu = new MenuItem(method.Categories[i]);
                                        parentMenu = subMenu;

                                        subMenus.Add(method.Categories[i], subMenu);
                                        menu.Add(parentMenu);
                                    }
                                    else
                                    {
                                        MenuItem subMenu = new MenuItem(method.Categories[i]);
                                        parentMenu.MenuItems.Add(subMenu);

                                        subMenus.Add(method.Categories[i], subMenu);
                                        parentMenu = subMenu;
                                    }
                                }
                            }
                            // A method with no categories leaves parentMenu null and gets no menu
                            // item.
                            if (parentMenu != null)
                            {
                                MenuItem methodMenu = new MenuItem(method.NameToShow);
                                MethodByMenu_.Add(methodMenu, method);
                                methodMenu.Click += new System.EventHandler(this.methodMenuItem_Click);
                                parentMenu.MenuItems.Add(methodMenu);
                            }
                        }
                    }
                }
                // Copies the top-level items into a typed array in the order they were added.
                MenuItem[] items = new MenuItem[menu.Count];
                for (int i = 0; i < menu.Count; i++) items[i] = (MenuItem)menu[i];
                return items;
            }
            else return null;
        }

        #endregion

        #region Events

        private void methodMenuItem_Click(object sender, EventArgs e)
        {
        }

        #endregion

    }

}

#endregion    
