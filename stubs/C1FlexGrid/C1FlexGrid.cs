// Stand-in for ComponentOne C1FlexGrid (C1.Win.C1FlexGrid.C1FlexGrid): a grid control painted on a
// Windows Forms Control, written from the project's callers. Fixed rows and columns are headers;
// cells hold objects shown through the column's format or data map; editing raises BeforeEdit,
// SetupEditor, KeyUpEdit, ValidateEdit and AfterEdit; a header click sorts and raises AfterSort;
// Subtotal inserts outline (node) rows; SaveExcel writes an .xls (or .xlsx) file through NPOI.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public class C1FlexGrid : Control, ISupportInitialize
    {
        #region Members

        private RowCollection Rows_;
        private ColumnCollection Cols_;
        private CellStyleCollection Styles_;
        private GridTree Tree_;
        private VScrollBar VScroll_ = new VScrollBar();
        private HScrollBar HScroll_ = new HScrollBar();
        private bool VNeeded_, HNeeded_, SettingScroll_;
        private ScrollBars ScrollBars_ = ScrollBars.Both;

        private bool AllowEditing_ = true;
        private bool AutoResize_;
        private bool AutoClipboard_;
        private bool ExtendLastCol_;
        private bool Redraw_ = true;
        private AllowDraggingEnum AllowDragging_ = AllowDraggingEnum.Columns;
        private AllowMergingEnum AllowMerging_ = AllowMergingEnum.None;
        private AllowResizingEnum AllowResizing_ = AllowResizingEnum.Columns;
        private AllowSortingEnum AllowSorting_ = AllowSortingEnum.Free;
        private FocusRectEnum FocusRect_ = FocusRectEnum.Light;
        private SelectionModeEnum SelectionMode_ = SelectionModeEnum.CellRange;
        private string ColumnInfo_ = "";

        // cursor cell, the other corner of the selection, and the cell under the mouse
        private int CursorRow_ = -1, CursorCol_ = -1, RowSel_ = -1, ColSel_ = -1;
        private int MouseRow_ = -1, MouseCol_ = -1;

        // scrollable rows and columns that are shown, and the first one at the top/left
        private List<int> DispRows_ = new List<int>();
        private List<int> DispCols_ = new List<int>();
        private int TopIndex_, LeftIndex_;
        private bool LayoutDirty_ = true;
        private bool AnyNodes_;

        // mouse actions under way
        private int ResizingCol_ = -1, ResizeStartX_, ResizeStartWidth_;
        private int PendingSortCol_ = -1;
        private bool MouseSelecting_;
        private int LastSortCol_ = -1;
        private SortFlags LastSortOrder_ = SortFlags.None;

        // editing
        private Control Editor_;
        private int EditRow_, EditCol_;
        private bool FinishingEdit_;
        private ArrayList EditorKeys_;

        private const int TreeIndent = 14;

        #endregion

        #region Constructor

        public C1FlexGrid()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            Rows_ = new RowCollection(this);
            Cols_ = new ColumnCollection(this);
            Tree_ = new GridTree(this);
            Styles = new CellStyleCollection("");
            VScroll_.Visible = false;
            HScroll_.Visible = false;
            VScroll_.ValueChanged += delegate { if (!SettingScroll_) { TopIndex_ = VScroll_.Value; Invalidate(); } };
            HScroll_.ValueChanged += delegate { if (!SettingScroll_) { LeftIndex_ = HScroll_.Value; Invalidate(); } };
            Controls.Add(VScroll_);
            Controls.Add(HScroll_);
            Rows_.Count = 1;
            Rows_.Fixed = 1;
            Cols_.Count = 10;
            Cols_.Fixed = 1;
            Size = new Size(240, 150);
        }

        #endregion

        #region Events

        public event RowColEventHandler BeforeEdit;
        public event RowColEventHandler SetupEditor;
        public event ValidateEditEventHandler ValidateEdit;
        public event KeyEditEventHandler KeyUpEdit;
        public event RowColEventHandler AfterEdit;
        public event SortColEventHandler AfterSort;

        #endregion

        #region Public Properties

        public RowCollection Rows { get { return Rows_; } }
        public ColumnCollection Cols { get { return Cols_; } }
        public GridTree Tree { get { return Tree_; } }

        public CellStyleCollection Styles
        {
            get { return Styles_; }
            set
            {
                if (Styles_ != null) Styles_.Grid = null;
                Styles_ = value ?? new CellStyleCollection("");
                Styles_.Grid = this;
                Invalidate();
            }
        }

        public bool AllowEditing { get { return AllowEditing_; } set { AllowEditing_ = value; } }
        public AllowDraggingEnum AllowDragging { get { return AllowDragging_; } set { AllowDragging_ = value; } }
        public AllowMergingEnum AllowMerging { get { return AllowMerging_; } set { AllowMerging_ = value; Invalidate(); } }
        public AllowResizingEnum AllowResizing { get { return AllowResizing_; } set { AllowResizing_ = value; } }
        public AllowSortingEnum AllowSorting { get { return AllowSorting_; } set { AllowSorting_ = value; } }
        public bool AutoClipboard { get { return AutoClipboard_; } set { AutoClipboard_ = value; } }
        public bool AutoResize { get { return AutoResize_; } set { AutoResize_ = value; } }
        public bool ExtendLastCol { get { return ExtendLastCol_; } set { ExtendLastCol_ = value; Invalidate(); } }
        public FocusRectEnum FocusRect { get { return FocusRect_; } set { FocusRect_ = value; Invalidate(); } }
        public ScrollBars ScrollBars { get { return ScrollBars_; } set { ScrollBars_ = value; LayoutChanged(); } }

        /// <summary>False while the caller rebuilds the grid; true again repaints it.</summary>
        public bool Redraw { get { return Redraw_; } set { Redraw_ = value; if (value) LayoutChanged(); } }

        public SelectionModeEnum SelectionMode
        {
            get { return SelectionMode_; }
            set { SelectionMode_ = value; Invalidate(); }
        }

        /// <summary>
        /// Designer layout of the columns: "count,fixed,...,Columns:index{Width:w;Caption:"text";}\t...".
        /// </summary>
        public string ColumnInfo
        {
            get { return ColumnInfo_; }
            set
            {
                ColumnInfo_ = value ?? "";
                int split = ColumnInfo_.IndexOf("Columns:", StringComparison.Ordinal);
                string[] head = (split >= 0 ? ColumnInfo_.Substring(0, split) : ColumnInfo_).Split(',');
                int number;
                if (head.Length > 0 && int.TryParse(head[0], out number)) Cols_.Count = number;
                if (head.Length > 1 && int.TryParse(head[1], out number)) Cols_.Fixed = number;
                if (split < 0) return;
                foreach (string entry in ColumnInfo_.Substring(split + 8).Split('\t'))
                {
                    int open = entry.IndexOf('{');
                    int col;
                    if (open < 0 || !int.TryParse(entry.Substring(0, open).Trim(), out col) || col >= Cols_.Count) continue;
                    foreach (string pair in entry.Substring(open + 1).TrimEnd('}', ' ').Split(';'))
                    {
                        int colon = pair.IndexOf(':');
                        if (colon < 0) continue;
                        string name = pair.Substring(0, colon).Trim(), text = pair.Substring(colon + 1).Trim().Trim('"');
                        if (name == "Width" && int.TryParse(text, out number)) Cols_[col].Width = number;
                        else if (name == "Caption") Cols_[col].Caption = text;
                        else if (name == "Name") Cols_[col].Name = text;
                    }
                }
            }
        }

        /// <summary>The control editing the current cell (a TextBox, or a ComboBox for a mapped column), or null.</summary>
        public Control Editor { get { return Editor_; } }

        public int MouseRow { get { return MouseRow_; } }
        public int MouseCol { get { return MouseCol_; } }
        public int RowSel { get { ClampCursor(); return RowSel_; } }
        public int ColSel { get { ClampCursor(); return ColSel_; } }

        /// <summary>The selected block; whole rows in Row, RowRange and ListBox modes, whole columns in Column mode.</summary>
        public CellRange Selection
        {
            get
            {
                ClampCursor();
                CellRange range = new CellRange(this, CursorRow_, CursorCol_, RowSel_, ColSel_);
                switch (SelectionMode_)
                {
                    case SelectionModeEnum.Cell: range.r2 = range.r1; range.c2 = range.c1; break;
                    case SelectionModeEnum.Row: range.r2 = range.r1; range.c1 = Cols_.Fixed; range.c2 = Cols_.Count - 1; break;
                    case SelectionModeEnum.RowRange:
                    case SelectionModeEnum.ListBox: range.c1 = Cols_.Fixed; range.c2 = Cols_.Count - 1; break;
                    case SelectionModeEnum.Column: range.r1 = Rows_.Fixed; range.r2 = Rows_.Count - 1; break;
                }
                return range;
            }
        }

        /// <summary>First scrollable row shown at the top.</summary>
        public int TopRow
        {
            get { EnsureLayout(); return DispRows_.Count > 0 ? DispRows_[TopIndex_] : Rows_.Fixed; }
            set { EnsureLayout(); SetTopIndex(FirstShownAtOrAfter(DispRows_, value)); }
        }

        /// <summary>First scrollable column shown at the left.</summary>
        public int LeftCol
        {
            get { EnsureLayout(); return DispCols_.Count > 0 ? DispCols_[LeftIndex_] : Cols_.Fixed; }
            set { EnsureLayout(); SetLeftIndex(FirstShownAtOrAfter(DispCols_, value)); }
        }

        /// <summary>Last row shown, even in part.</summary>
        public int BottomRow { get { List<Span> spans = RowSpans(); return spans.Count > 0 ? spans[spans.Count - 1].Index : -1; } }

        /// <summary>Last column shown, even in part.</summary>
        public int RightCol { get { List<Span> spans = ColSpans(); return spans.Count > 0 ? spans[spans.Count - 1].Index : -1; } }

        #endregion

        #region Cell data

        public object this[int row, int col]
        {
            get { return GetData(row, col); }
            set { SetData(row, col, value, true); }
        }

        public object this[int row, string colName]
        {
            get { return GetData(row, Cols_[colName].Index); }
            set { SetData(row, Cols_[colName].Index, value, true); }
        }

        public object GetData(int row, int col)
        {
            object value;
            return Rows_[row].Data.TryGetValue(Cols_[col], out value) ? value : null;
        }

        /// <summary>Stores a value; with coerce, a value of another type is converted to the column's DataType (kept as given when it can't be).</summary>
        public void SetData(int row, int col, object value, bool coerce)
        {
            Column column = Cols_[col];
            if (coerce && row >= Rows_.Fixed) value = Coerce(value, column.DataType);
            Rows_[row].Data[column] = value;
            Invalidate();
        }

        public void SetData(int row, string colName, object value, bool coerce) { SetData(row, Cols_[colName].Index, value, coerce); }

        /// <summary>The text the cell shows: the data map's entry, or the value in the cell's or column's format.</summary>
        public string GetDataDisplay(int row, int col)
        {
            object value = GetData(row, col);
            if (value == null) return "";
            Column column = Cols_[col];
            if (column.DataMap != null && column.DataMap.Contains(value))
            {
                object shown = column.DataMap[value];
                return shown == null ? "" : shown.ToString();
            }
            string format = row >= Rows_.Fixed ? FormatOf(row, column) : null;
            if (!string.IsNullOrEmpty(format) && value is IFormattable)
            {
                try { return ((IFormattable)value).ToString(format, CultureInfo.CurrentCulture); }
                catch (FormatException) { }
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        public string GetDataDisplay(int row, string colName) { return GetDataDisplay(row, Cols_[colName].Index); }

        private string FormatOf(int row, Column column)
        {
            CellStyle cell = GetCellStyle(row, column.Index);
            if (cell != null && cell.Format != null) return cell.Format;
            if (Rows_[row].Style != null && Rows_[row].Style.Format != null) return Rows_[row].Style.Format;
            if (column.StyleOrNull != null && column.StyleOrNull.Format != null) return column.StyleOrNull.Format;
            return column.Format;
        }

        private static object Coerce(object value, Type type)
        {
            if (type == null || value == null || type.IsInstanceOfType(value)) return value;
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            try
            {
                string text = value as string;
                if (text != null)
                {
                    if (text.Trim().Length == 0) return null;
                    if (target.IsEnum) return Enum.Parse(target, text.Trim(), true);
                }
                if (target.IsEnum) return Enum.ToObject(target, value);
                return Convert.ChangeType(value, target, CultureInfo.CurrentCulture);
            }
            catch (Exception)
            {
                return value;
            }
        }

        public CellRange GetCellRange(int row, int col) { return new CellRange(this, row, col, row, col); }

        internal CellStyle GetCellStyle(int row, int col)
        {
            CellStyle style = null;
            Dictionary<Column, CellStyle> styles = Rows_[row].CellStyles;
            if (styles != null) styles.TryGetValue(Cols_[col], out style);
            return style;
        }

        internal void SetCellStyle(int row, int col, CellStyle style)
        {
            Row r = Rows_[row];
            if (r.CellStyles == null) r.CellStyles = new Dictionary<Column, CellStyle>();
            r.CellStyles[Cols_[col]] = style;
            Invalidate();
        }

        #endregion

        #region Selection and scrolling

        /// <summary>Makes the cell the cursor and the whole selection, and scrolls it into view.</summary>
        public void Select(int row, int col)
        {
            CursorRow_ = RowSel_ = row;
            CursorCol_ = ColSel_ = col;
            if (SelectionMode_ == SelectionModeEnum.ListBox)
            {
                foreach (Row r in Rows_.Items) r.Selected = false;
                if (row >= 0 && row < Rows_.Count) Rows_[row].Selected = true;
            }
            ShowCell(row, col);
            Invalidate();
        }

        /// <summary>Scrolls so that the cell is shown in full (as far as the grid's size allows).</summary>
        public void ShowCell(int row, int col)
        {
            EnsureLayout();
            int i = DispRows_.IndexOf(row);
            if (i >= 0)
            {
                if (i < TopIndex_) SetTopIndex(i);
                else
                {
                    int top = TopIndex_, space = DataBottom - FixedHeight();
                    while (top < i && Sum(DispRows_, top, i, true) > space) top++;
                    SetTopIndex(top);
                }
            }
            int j = DispCols_.IndexOf(col);
            if (j >= 0)
            {
                if (j < LeftIndex_) SetLeftIndex(j);
                else
                {
                    int left = LeftIndex_, space = DataRight - FixedWidth();
                    while (left < j && Sum(DispCols_, left, j, false) > space) left++;
                    SetLeftIndex(left);
                }
            }
        }

        /// <summary>The cell's rectangle in client coordinates, cut to the visible part; empty when not shown.</summary>
        public Rectangle GetCellRect(int row, int col)
        {
            Span? r = Find(RowSpans(), row), c = Find(ColSpans(), col);
            if (r == null || c == null) return Rectangle.Empty;
            int height = Math.Min(r.Value.Size, DataBottom - r.Value.Start);
            int width = Math.Min(c.Value.Size, DataRight - c.Value.Start);
            return new Rectangle(c.Value.Start, r.Value.Start, Math.Max(0, width), Math.Max(0, height));
        }

        private void ClampCursor()
        {
            if (CursorRow_ < Rows_.Fixed || CursorRow_ >= Rows_.Count) CursorRow_ = RowSel_ = Rows_.Count > Rows_.Fixed ? Rows_.Fixed : -1;
            if (RowSel_ < Rows_.Fixed || RowSel_ >= Rows_.Count) RowSel_ = CursorRow_;
            if (CursorCol_ < Cols_.Fixed || CursorCol_ >= Cols_.Count) CursorCol_ = ColSel_ = Cols_.Count > Cols_.Fixed ? Cols_.Fixed : -1;
            if (ColSel_ < Cols_.Fixed || ColSel_ >= Cols_.Count) ColSel_ = CursorCol_;
        }

        private bool IsSelected(int row, int col)
        {
            switch (SelectionMode_)
            {
                case SelectionModeEnum.ListBox: return Rows_[row].Selected;
                case SelectionModeEnum.Cell: return false;
                case SelectionModeEnum.CellRange: return Selection.Contains(row, col) && !(row == CursorRow_ && col == CursorCol_);
                default: return Selection.Contains(row, col);
            }
        }

        /// <summary>Moves the cursor; extend keeps the other corner of the selection where it is.</summary>
        private void MoveCursor(int row, int col, bool extend, bool toggle)
        {
            if (row < Rows_.Fixed || row >= Rows_.Count) return;
            if (col < Cols_.Fixed || col >= Cols_.Count) col = Math.Max(Cols_.Fixed, Math.Min(Cols_.Count - 1, col));
            bool range = SelectionMode_ == SelectionModeEnum.CellRange || SelectionMode_ == SelectionModeEnum.RowRange || SelectionMode_ == SelectionModeEnum.ListBox;
            if (extend && range) { RowSel_ = row; ColSel_ = col; }
            else { CursorRow_ = RowSel_ = row; CursorCol_ = ColSel_ = col; }
            if (SelectionMode_ == SelectionModeEnum.ListBox)
            {
                if (toggle) Rows_[row].Selected = !Rows_[row].Selected;
                else
                {
                    foreach (Row r in Rows_.Items) r.Selected = false;
                    for (int i = Math.Min(CursorRow_, RowSel_); i <= Math.Max(CursorRow_, RowSel_); i++) Rows_[i].Selected = true;
                }
            }
            ShowCell(row, col);
            Invalidate();
        }

        #endregion

        #region Sorting, outline and sizing

        /// <summary>Sorts the scrollable rows by one column; rows stay inside their outline groups.</summary>
        public void Sort(SortFlags order, int col) { Sort(order, col, col); }

        /// <summary>Sorts by the columns col1..col2, each with order, or with its own Sort under UseColSort.</summary>
        public void Sort(SortFlags order, int col1, int col2)
        {
            List<KeyValuePair<Column, bool>> keys = new List<KeyValuePair<Column, bool>>();
            for (int c = Math.Min(col1, col2); c <= Math.Max(col1, col2); c++)
            {
                SortFlags flags = (order & SortFlags.UseColSort) != 0 ? Cols_[c].Sort : order;
                if ((flags & (SortFlags.Ascending | SortFlags.Descending)) != 0)
                    keys.Add(new KeyValuePair<Column, bool>(Cols_[c], (flags & SortFlags.Descending) != 0));
            }
            if (keys.Count == 0) return;
            List<Row> items = Rows_.Items;
            int start = Rows_.Fixed;
            for (int i = start; i <= items.Count; i++)
            {
                if (i < items.Count && !items[i].IsNode) continue;
                if (i - start > 1)
                {
                    List<Row> part = items.GetRange(start, i - start);
                    Dictionary<Row, int> position = new Dictionary<Row, int>();
                    for (int k = 0; k < part.Count; k++) position[part[k]] = k;
                    part.Sort(delegate (Row a, Row b)
                    {
                        foreach (KeyValuePair<Column, bool> key in keys)
                        {
                            object va, vb;
                            a.Data.TryGetValue(key.Key, out va);
                            b.Data.TryGetValue(key.Key, out vb);
                            int result = CompareValues(va, vb);
                            if (result != 0) return key.Value ? -result : result;
                        }
                        return position[a].CompareTo(position[b]);
                    });
                    for (int k = 0; k < part.Count; k++) items[start + k] = part[k];
                }
                start = i + 1;
            }
            Rows_.Renumber(Rows_.Fixed);
        }

        private static int CompareValues(object a, object b)
        {
            if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
            if (IsNumber(a) && IsNumber(b)) return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
            if (a.GetType() == b.GetType() && a is IComparable) return ((IComparable)a).CompareTo(b);
            return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }

        private static bool IsNumber(object value)
        {
            return value is double || value is float || value is decimal || value is int || value is long || value is short || value is byte;
        }

        /// <summary>Clear removes the group rows that Subtotal inserted.</summary>
        public void Subtotal(AggregateEnum function)
        {
            if (function != AggregateEnum.Clear) return;
            for (int r = Rows_.Count - 1; r >= Rows_.Fixed; r--) if (Rows_[r].IsSubtotal) Rows_.RemoveRange(r, 1);
        }

        /// <summary>
        /// Inserts a node row of that level above each run of rows with equal values in groupOn (the rows
        /// are expected to be sorted); a node row of a lower level also starts a new run. The node row
        /// gets the "Subtotal{level}" style and the caption, with {0} as the group value, in the tree column.
        /// </summary>
        public void Subtotal(AggregateEnum function, int level, int groupOn, int totalOn, string caption)
        {
            if (function == AggregateEnum.Clear) { Subtotal(function); return; }
            int captionCol = Tree_.Column >= 0 && Tree_.Column < Cols_.Count ? Tree_.Column : groupOn;
            bool newRun = true;
            object last = null;
            for (int r = Rows_.Fixed; r < Rows_.Count; r++)
            {
                Row row = Rows_[r];
                if (row.IsNode)
                {
                    if (row.Node.Level < level) newRun = true;
                    continue;
                }
                object value = GetData(r, groupOn);
                if (newRun || !object.Equals(value, last))
                {
                    Row node = Rows_.Insert(r);
                    node.IsSubtotal = true;
                    node.IsNode = true;
                    node.Node.Level = level;
                    node.Style = Styles_["Subtotal" + level];
                    SetData(r, captionCol, string.Format(caption ?? "{0}", GetDataDisplay(r + 1, groupOn)), false);
                    r++;
                    last = value;
                    newRun = false;
                }
            }
        }

        /// <summary>Sets each column's width to its widest text.</summary>
        public void AutoSizeCols()
        {
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                int rows = Math.Min(Rows_.Count, 2000);
                for (int c = 0; c < Cols_.Count; c++)
                {
                    int width = 20;
                    for (int r = 0; r < rows; r++)
                    {
                        string text = CellText(r, c);
                        if (text.Length == 0) continue;
                        int w = (int)Math.Ceiling(g.MeasureString(text, FontOf(r, c)).Width) + 8 + TreeOffset(r, c);
                        if (w > width) width = w;
                    }
                    Cols_[c].Width = width;
                }
            }
        }

        /// <summary>Sets each row's height to fit its text with the most lines.</summary>
        public void AutoSizeRows()
        {
            int lineHeight = Font.Height;
            for (int r = 0; r < Rows_.Count; r++)
            {
                int lines = 1;
                for (int c = 0; c < Cols_.Count; c++) lines = Math.Max(lines, CellText(r, c).Split('\n').Length);
                Rows_[r].Height = lines > 1 ? lines * lineHeight + 4 : -1;
            }
        }

        #endregion

        #region Export

        /// <summary>Writes the shown rows and columns into a spreadsheet file: .xlsx, or else .xls.</summary>
        public void SaveExcel(string fileName, string sheetName, FileFlags flags)
        {
            ExcelExport.Save(this, fileName, sheetName, flags);
        }

        #endregion

        #region ISupportInitialize

        public void BeginInit() { }
        public void EndInit() { LayoutChanged(); }

        #endregion

        #region Layout

        private struct Span
        {
            public int Index, Start, Size;
            public Span(int index, int start, int size) { Index = index; Start = start; Size = size; }
        }

        internal void LayoutChanged()
        {
            LayoutDirty_ = true;
            Invalidate();
        }

        private int DataRight { get { return ClientSize.Width - (VNeeded_ ? VScroll_.Width : 0); } }
        private int DataBottom { get { return ClientSize.Height - (HNeeded_ ? HScroll_.Height : 0); } }

        private int FixedHeight()
        {
            int h = 0;
            for (int r = 0; r < Math.Min(Rows_.Fixed, Rows_.Count); r++) h += Rows_[r].HeightDisplay;
            return h;
        }

        private int FixedWidth()
        {
            int w = 0;
            for (int c = 0; c < Math.Min(Cols_.Fixed, Cols_.Count); c++) w += Cols_[c].WidthDisplay;
            return w;
        }

        private int Sum(List<int> shown, int from, int to, bool rows)
        {
            int sum = 0;
            for (int i = from; i <= to; i++) sum += rows ? Rows_[shown[i]].HeightDisplay : Cols_[shown[i]].WidthDisplay;
            return sum;
        }

        private static int FirstShownAtOrAfter(List<int> shown, int index)
        {
            for (int i = 0; i < shown.Count; i++) if (shown[i] >= index) return i;
            return shown.Count - 1;
        }

        /// <summary>Recomputes the shown rows (leaving out hidden ones and those under collapsed nodes), columns and scroll bars.</summary>
        private void EnsureLayout()
        {
            if (!LayoutDirty_) return;
            LayoutDirty_ = false;
            DispRows_.Clear();
            AnyNodes_ = false;
            int hideLevel = -1;
            for (int r = Math.Max(0, Rows_.Fixed); r < Rows_.Count; r++)
            {
                Row row = Rows_[r];
                if (row.IsNode) AnyNodes_ = true;
                bool hidden = hideLevel >= 0 && !(row.IsNode && row.Node.Level <= hideLevel);
                if (hidden) continue;
                hideLevel = -1;
                if (row.Visible) DispRows_.Add(r);
                if (row.IsNode && row.Node.Collapsed) hideLevel = row.Node.Level;
            }
            DispCols_.Clear();
            for (int c = Math.Max(0, Cols_.Fixed); c < Cols_.Count; c++) if (Cols_[c].Visible) DispCols_.Add(c);

            int fixedH = FixedHeight(), fixedW = FixedWidth();
            int totalH = Sum(DispRows_, 0, DispRows_.Count - 1, true), totalW = Sum(DispCols_, 0, DispCols_.Count - 1, false);
            bool allowV = ScrollBars_ == ScrollBars.Vertical || ScrollBars_ == ScrollBars.Both;
            bool allowH = ScrollBars_ == ScrollBars.Horizontal || ScrollBars_ == ScrollBars.Both;
            VNeeded_ = HNeeded_ = false;
            for (int pass = 0; pass < 2; pass++)
            {
                VNeeded_ = allowV && totalH > ClientSize.Height - fixedH - (HNeeded_ ? HScroll_.Height : 0);
                HNeeded_ = allowH && totalW > ClientSize.Width - fixedW - (VNeeded_ ? VScroll_.Width : 0);
            }
            SettingScroll_ = true;
            VScroll_.Visible = VNeeded_;
            HScroll_.Visible = HNeeded_;
            VScroll_.SetBounds(ClientSize.Width - VScroll_.Width, 0, VScroll_.Width, Math.Max(0, DataBottom));
            HScroll_.SetBounds(0, ClientSize.Height - HScroll_.Height, Math.Max(0, DataRight), HScroll_.Height);
            SettingScroll_ = false;
            SetTopIndex(TopIndex_);
            SetLeftIndex(LeftIndex_);
        }

        /// <summary>Number of items that fit at the end of the list, so the last one is shown in full.</summary>
        private int LastPage(List<int> shown, int space, bool rows)
        {
            int count = 0, used = 0;
            for (int i = shown.Count - 1; i >= 0; i--)
            {
                used += rows ? Rows_[shown[i]].HeightDisplay : Cols_[shown[i]].WidthDisplay;
                if (used > space && count > 0) break;
                count++;
            }
            return Math.Max(1, count);
        }

        private void SetTopIndex(int index)
        {
            int page = LastPage(DispRows_, DataBottom - FixedHeight(), true);
            int max = Math.Max(0, DispRows_.Count - page);
            TopIndex_ = Math.Max(0, Math.Min(index, max));
            SettingScroll_ = true;
            VScroll_.Minimum = 0;
            VScroll_.LargeChange = page;
            VScroll_.Maximum = max + page - 1;
            VScroll_.Value = TopIndex_;
            SettingScroll_ = false;
            Invalidate();
        }

        private void SetLeftIndex(int index)
        {
            int page = LastPage(DispCols_, DataRight - FixedWidth(), false);
            int max = Math.Max(0, DispCols_.Count - page);
            LeftIndex_ = Math.Max(0, Math.Min(index, max));
            SettingScroll_ = true;
            HScroll_.Minimum = 0;
            HScroll_.LargeChange = page;
            HScroll_.Maximum = max + page - 1;
            HScroll_.Value = LeftIndex_;
            SettingScroll_ = false;
            Invalidate();
        }

        /// <summary>Rows drawn now, top to bottom: the fixed rows, then the scrollable ones from TopRow.</summary>
        private List<Span> RowSpans()
        {
            EnsureLayout();
            List<Span> spans = new List<Span>();
            int y = 0;
            for (int r = 0; r < Math.Min(Rows_.Fixed, Rows_.Count); r++)
            {
                int h = Rows_[r].HeightDisplay;
                if (h > 0) { spans.Add(new Span(r, y, h)); y += h; }
            }
            for (int i = TopIndex_; i < DispRows_.Count && y < DataBottom; i++)
            {
                int h = Rows_[DispRows_[i]].HeightDisplay;
                spans.Add(new Span(DispRows_[i], y, h));
                y += h;
            }
            return spans;
        }

        /// <summary>Columns drawn now, left to right; with ExtendLastCol the last one fills the width.</summary>
        private List<Span> ColSpans()
        {
            EnsureLayout();
            List<Span> spans = new List<Span>();
            int x = 0;
            for (int c = 0; c < Math.Min(Cols_.Fixed, Cols_.Count); c++)
            {
                int w = Cols_[c].WidthDisplay;
                if (w > 0) { spans.Add(new Span(c, x, w)); x += w; }
            }
            for (int i = LeftIndex_; i < DispCols_.Count && x < DataRight; i++)
            {
                int w = Cols_[DispCols_[i]].WidthDisplay;
                spans.Add(new Span(DispCols_[i], x, w));
                x += w;
            }
            if (ExtendLastCol_ && spans.Count > 0 && DispCols_.Count > 0 && spans[spans.Count - 1].Index == DispCols_[DispCols_.Count - 1] && x < DataRight)
            {
                Span last = spans[spans.Count - 1];
                spans[spans.Count - 1] = new Span(last.Index, last.Start, DataRight - last.Start);
            }
            return spans;
        }

        private static Span? Find(List<Span> spans, int index)
        {
            foreach (Span s in spans) if (s.Index == index) return s;
            return null;
        }

        private static Span? At(List<Span> spans, int position)
        {
            foreach (Span s in spans) if (position >= s.Start && position < s.Start + s.Size) return s;
            return null;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutChanged();
        }

        #endregion

        #region Painting

        private string CellText(int row, int col)
        {
            string text = GetDataDisplay(row, col);
            if (text.Length == 0 && row == 0 && Rows_.Fixed > 0 && Cols_[col].CaptionStored != null) text = Cols_[col].CaptionStored;
            return text;
        }

        private bool IsCheckBox(int row, int col)
        {
            Column column = Cols_[col];
            return row >= Rows_.Fixed && column.DataMap == null && (column.DataType == typeof(bool) || column.DataType == typeof(bool?)) && GetData(row, col) is bool;
        }

        private Font FontOf(int row, int col) { return ResolveStyle(row, col, false).Font ?? Font; }

        /// <summary>The style a cell is drawn with: Normal, then Fixed or Alternate, the column's, the row's, the cell's own, and Highlight when selected.</summary>
        private CellStyle ResolveStyle(int row, int col, bool selected)
        {
            CellStyle style = new CellStyle("");
            Styles_["Normal"].MergeInto(style);
            bool isFixed = row < Rows_.Fixed || col < Cols_.Fixed;
            if (isFixed) Styles_["Fixed"].MergeInto(style);
            else
            {
                if (Cols_[col].StyleOrNull != null) Cols_[col].StyleOrNull.MergeInto(style);
                if (Rows_[row].Style != null) Rows_[row].Style.MergeInto(style);
            }
            CellStyle own = GetCellStyle(row, col);
            if (own != null) own.MergeInto(style);
            if (selected) Styles_["Highlight"].MergeInto(style);
            if (isFixed && row < Rows_.Fixed && Cols_[col].HasTextAlignFixed) style.TextAlign = Cols_[col].TextAlignFixed;
            return style;
        }

        /// <summary>Outline level of a row in the tree column: a node's level, or one more than its group's.</summary>
        private int TreeLevel(int row)
        {
            Row r = Rows_[row];
            if (r.IsNode) return r.Node.Level;
            Node group = r.Node;
            return group == null ? 0 : group.Level + 1;
        }

        private int TreeOffset(int row, int col)
        {
            if (col != Tree_.Column || row < Rows_.Fixed || !AnyNodesNow()) return 0;
            return TreeIndent * TreeLevel(row) + (Rows_[row].IsNode ? TreeIndent : 0);
        }

        private bool AnyNodesNow() { EnsureLayout(); return AnyNodes_; }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            List<Span> rows = RowSpans(), cols = ColSpans();
            using (Brush empty = new SolidBrush(Styles_["EmptyArea"].BackColor)) g.FillRectangle(empty, ClientRectangle);
            ClampCursor();
            Region clip = g.Clip;
            g.SetClip(new Rectangle(0, 0, Math.Max(0, DataRight), Math.Max(0, DataBottom)));
            foreach (Span r in rows)
            {
                bool mergeNode = AllowMerging_ == AllowMergingEnum.Nodes && r.Index >= Rows_.Fixed && Rows_[r.Index].IsNode;
                for (int i = 0; i < cols.Count; i++)
                {
                    Rectangle rect = new Rectangle(cols[i].Start, r.Start, cols[i].Size, r.Size);
                    string text = CellText(r.Index, cols[i].Index);
                    int first = i;
                    if (mergeNode && text.Length > 0)
                        while (i + 1 < cols.Count && cols[i + 1].Index >= Cols_.Fixed && CellText(r.Index, cols[i + 1].Index).Length == 0)
                            rect.Width += cols[++i].Size;
                    PaintCell(g, r.Index, cols[first].Index, rect, text);
                }
            }
            if (Focused && FocusRect_ != FocusRectEnum.None && Editor_ == null)
            {
                Rectangle focus = GetCellRect(CursorRow_, CursorCol_);
                if (focus.Width > 0 && SelectionMode_ != SelectionModeEnum.ListBox)
                    using (Pen pen = new Pen(Color.Black, FocusRect_ == FocusRectEnum.Heavy ? 2 : 1))
                        g.DrawRectangle(pen, focus.X + 1, focus.Y + 1, focus.Width - 3, focus.Height - 3);
            }
            g.Clip = clip;
        }

        private void PaintCell(Graphics g, int row, int col, Rectangle rect, string text)
        {
            bool isFixed = row < Rows_.Fixed || col < Cols_.Fixed;
            CellStyle style = ResolveStyle(row, col, !isFixed && IsSelected(row, col));
            using (Brush back = new SolidBrush(style.BackColor)) g.FillRectangle(back, rect);
            using (Pen line = new Pen(isFixed ? SystemColors.ControlDark : Color.FromArgb(220, 220, 220)))
            {
                g.DrawLine(line, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
                g.DrawLine(line, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
            }
            Rectangle inner = new Rectangle(rect.X + 2, rect.Y + 1, rect.Width - 4, rect.Height - 2);
            int offset = TreeOffset(row, col);
            if (offset > 0)
            {
                int level = TreeLevel(row);
                if (Rows_[row].IsNode && (Tree_.Style & TreeStyleFlags.Symbols) != 0)
                {
                    Rectangle box = new Rectangle(rect.X + TreeIndent * level + 3, rect.Y + (rect.Height - 9) / 2, 8, 8);
                    using (Pen pen = new Pen(style.ForeColor))
                    {
                        g.DrawRectangle(pen, box);
                        g.DrawLine(pen, box.X + 2, box.Y + 4, box.Right - 2, box.Y + 4);
                        if (Rows_[row].Node.Collapsed) g.DrawLine(pen, box.X + 4, box.Y + 2, box.X + 4, box.Bottom - 2);
                    }
                }
                inner.X += offset;
                inner.Width -= offset;
            }
            if (IsCheckBox(row, col))
            {
                Rectangle box = new Rectangle(rect.X + (rect.Width - 13) / 2, rect.Y + (rect.Height - 13) / 2, 13, 13);
                ControlPaint.DrawCheckBox(g, box, (bool)GetData(row, col) ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
                return;
            }
            if (text.Length == 0 || inner.Width <= 0) return;
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
            using (Brush fore = new SolidBrush(style.ForeColor))
            {
                format.Trimming = StringTrimming.EllipsisCharacter;
                format.LineAlignment = StringAlignment.Center;
                format.Alignment = StringAlignment.Near;
                string align = style.TextAlign.ToString();
                if (align.StartsWith("Center")) format.Alignment = StringAlignment.Center;
                else if (align.StartsWith("Right") || (align.StartsWith("General") && !isFixed && Cols_[col].DataMap == null && IsNumber(GetData(row, col)))) format.Alignment = StringAlignment.Far;
                if (align.EndsWith("Top")) format.LineAlignment = StringAlignment.Near;
                else if (align.EndsWith("Bottom")) format.LineAlignment = StringAlignment.Far;
                g.DrawString(text, style.Font ?? Font, fore, inner, format);
            }
        }

        #endregion

        #region Mouse

        private void HitTest(Point p, out int row, out int col)
        {
            Span? r = p.Y < DataBottom ? At(RowSpans(), p.Y) : null;
            Span? c = p.X < DataRight ? At(ColSpans(), p.X) : null;
            row = r.HasValue ? r.Value.Index : -1;
            col = c.HasValue ? c.Value.Index : -1;
        }

        /// <summary>Column whose right border in a header row is within 3 pixels of the point, or -1.</summary>
        private int ResizeHit(Point p)
        {
            if (AllowResizing_ != AllowResizingEnum.Columns || p.Y >= FixedHeight()) return -1;
            foreach (Span c in ColSpans()) if (Math.Abs(p.X - (c.Start + c.Size)) <= 3) return c.Index;
            return -1;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            HitTest(e.Location, out MouseRow_, out MouseCol_);
            if (Editor_ != null) FinishEditing(true);
            if (!Focused) Focus();
            if (e.Button == MouseButtons.Left)
            {
                int resize = ResizeHit(e.Location);
                if (resize >= 0)
                {
                    ResizingCol_ = resize;
                    ResizeStartX_ = e.X;
                    ResizeStartWidth_ = Cols_[resize].WidthDisplay;
                }
                else if (MouseRow_ >= 0 && MouseRow_ < Rows_.Fixed && MouseCol_ >= Cols_.Fixed) PendingSortCol_ = MouseCol_;
                else if (MouseRow_ >= Rows_.Fixed && MouseCol_ >= 0)
                {
                    Rectangle cell = GetCellRect(MouseRow_, MouseCol_);
                    if (Rows_[MouseRow_].IsNode && TreeOffset(MouseRow_, MouseCol_) > 0 && e.X < cell.X + TreeOffset(MouseRow_, MouseCol_))
                        Rows_[MouseRow_].Node.Collapsed = !Rows_[MouseRow_].Node.Collapsed;
                    else
                    {
                        MoveCursor(MouseRow_, MouseCol_, (ModifierKeys & Keys.Shift) != 0, (ModifierKeys & Keys.Control) != 0);
                        MouseSelecting_ = true;
                        if (IsCheckBox(MouseRow_, MouseCol_)) ToggleCheckBox(MouseRow_, MouseCol_);
                    }
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            HitTest(e.Location, out MouseRow_, out MouseCol_);
            if (ResizingCol_ >= 0) Cols_[ResizingCol_].Width = Math.Max(4, ResizeStartWidth_ + e.X - ResizeStartX_);
            else if (MouseSelecting_ && e.Button == MouseButtons.Left && MouseRow_ >= Rows_.Fixed && MouseCol_ >= Cols_.Fixed
                && (MouseRow_ != RowSel_ || MouseCol_ != ColSel_) && SelectionMode_ != SelectionModeEnum.ListBox)
                MoveCursor(MouseRow_, MouseCol_, true, false);
            Cursor = ResizingCol_ >= 0 || ResizeHit(e.Location) >= 0 ? Cursors.VSplit : Cursors.Default;
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            HitTest(e.Location, out MouseRow_, out MouseCol_);
            int sortCol = PendingSortCol_;
            bool resized = ResizingCol_ >= 0;
            PendingSortCol_ = ResizingCol_ = -1;
            MouseSelecting_ = false;
            if (!resized && sortCol >= 0 && sortCol == MouseCol_ && MouseRow_ >= 0 && MouseRow_ < Rows_.Fixed && AllowSorting_ != AllowSortingEnum.None)
            {
                SortFlags order = sortCol == LastSortCol_ && LastSortOrder_ == SortFlags.Ascending ? SortFlags.Descending : SortFlags.Ascending;
                Sort(order, sortCol);
                LastSortCol_ = sortCol;
                LastSortOrder_ = order;
                if (AfterSort != null) AfterSort(this, new SortColEventArgs(sortCol, order));
            }
            base.OnMouseUp(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            MouseRow_ = MouseCol_ = -1;
            base.OnMouseLeave(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (MouseRow_ >= Rows_.Fixed && MouseCol_ >= Cols_.Fixed && !IsCheckBox(MouseRow_, MouseCol_)) StartEditing(MouseRow_, MouseCol_, null);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            EnsureLayout();
            SetTopIndex(TopIndex_ - Math.Sign(e.Delta) * 3);
            base.OnMouseWheel(e);
        }

        #endregion

        #region Keyboard

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right:
                case Keys.PageUp: case Keys.PageDown: case Keys.Enter: case Keys.F2:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled) return;
            ClampCursor();
            EnsureLayout();
            int row = e.Shift ? RowSel_ : CursorRow_, col = e.Shift ? ColSel_ : CursorCol_;
            int shown = DispRows_.IndexOf(row);
            bool cells = SelectionMode_ == SelectionModeEnum.Cell || SelectionMode_ == SelectionModeEnum.CellRange;
            switch (e.KeyCode)
            {
                case Keys.Up: if (shown > 0) MoveCursor(DispRows_[shown - 1], col, e.Shift, false); break;
                case Keys.Down: if (shown >= 0 && shown + 1 < DispRows_.Count) MoveCursor(DispRows_[shown + 1], col, e.Shift, false); break;
                case Keys.PageUp: if (shown > 0) MoveCursor(DispRows_[Math.Max(0, shown - 10)], col, e.Shift, false); break;
                case Keys.PageDown: if (shown >= 0) MoveCursor(DispRows_[Math.Min(DispRows_.Count - 1, shown + 10)], col, e.Shift, false); break;
                case Keys.Left:
                case Keys.Right:
                    int j = DispCols_.IndexOf(col) + (e.KeyCode == Keys.Left ? -1 : 1);
                    if (cells && j >= 0 && j < DispCols_.Count) MoveCursor(row, DispCols_[j], e.Shift, false);
                    break;
                case Keys.Enter:
                case Keys.F2:
                    StartEditing(CursorRow_, CursorCol_, null);
                    break;
                case Keys.Space:
                    if (CursorRow_ >= 0 && CursorCol_ >= 0 && IsCheckBox(CursorRow_, CursorCol_)) { ToggleCheckBox(CursorRow_, CursorCol_); e.Handled = true; }
                    break;
                case Keys.C:
                    if (e.Control && AutoClipboard_) CopySelection();
                    break;
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!e.Handled && !char.IsControl(e.KeyChar) && e.KeyChar != ' ' && Editor_ == null && CursorRow_ >= 0 && CursorCol_ >= 0)
                e.Handled = StartEditing(CursorRow_, CursorCol_, e.KeyChar.ToString());
        }

        /// <summary>Puts the shown text of the selected cells on the clipboard, tab-separated.</summary>
        private void CopySelection()
        {
            CellRange range = Selection;
            StringBuilder text = new StringBuilder();
            for (int r = Math.Min(range.r1, range.r2); r <= Math.Max(range.r1, range.r2); r++)
            {
                if (SelectionMode_ == SelectionModeEnum.ListBox && !Rows_[r].Selected) continue;
                for (int c = Math.Min(range.c1, range.c2); c <= Math.Max(range.c1, range.c2); c++)
                    text.Append(c > Math.Min(range.c1, range.c2) ? "\t" : "").Append(GetDataDisplay(r, c));
                text.Append("\r\n");
            }
            if (text.Length > 0) Clipboard.SetText(text.ToString());
        }

        #endregion

        #region Editing

        private bool CanEdit(int row, int col)
        {
            return AllowEditing_ && row >= Rows_.Fixed && row < Rows_.Count && col >= Cols_.Fixed && col < Cols_.Count
                && Cols_[col].AllowEditing && !Rows_[row].IsNode;
        }

        /// <summary>
        /// Opens the editor on a cell: BeforeEdit (may cancel), then the editor is made and SetupEditor
        /// raised with Editor set; initialText replaces the value (a key typed on the grid).
        /// </summary>
        private bool StartEditing(int row, int col, string initialText)
        {
            if (Editor_ != null || !CanEdit(row, col)) return false;
            RowColEventArgs before = new RowColEventArgs(row, col);
            if (BeforeEdit != null) BeforeEdit(this, before);
            if (before.Cancel) return false;
            ShowCell(row, col);
            object value = GetData(row, col);
            IDictionary map = Cols_[col].DataMap;
            if (map != null)
            {
                ComboBox combo = new ComboBox();
                combo.DropDownStyle = ComboBoxStyle.DropDownList;
                EditorKeys_ = new ArrayList();
                foreach (DictionaryEntry entry in map)
                {
                    EditorKeys_.Add(entry.Key);
                    combo.Items.Add(entry.Value == null ? "" : entry.Value.ToString());
                    if (object.Equals(entry.Key, value)) combo.SelectedIndex = combo.Items.Count - 1;
                }
                Editor_ = combo;
            }
            else
            {
                TextBox box = new TextBox();
                box.BorderStyle = BorderStyle.None;
                box.Text = value is DateTime ? GetDataDisplay(row, col) : Convert.ToString(value, CultureInfo.CurrentCulture);
                Editor_ = box;
            }
            EditRow_ = row;
            EditCol_ = col;
            Rectangle rect = GetCellRect(row, col);
            Editor_.Bounds = new Rectangle(rect.X + 1, rect.Y + 1, Math.Max(10, rect.Width - 2), Math.Max(10, rect.Height - 2));
            Editor_.Font = FontOf(row, col);
            // Enter and Escape go to the editor, not to the form's accept and cancel buttons
            Editor_.PreviewKeyDown += delegate (object sender, PreviewKeyDownEventArgs e) { if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape) e.IsInputKey = true; };
            Editor_.KeyDown += Editor_KeyDown;
            Editor_.KeyUp += Editor_KeyUp;
            Editor_.LostFocus += Editor_LostFocus;
            Controls.Add(Editor_);
            if (SetupEditor != null) SetupEditor(this, new RowColEventArgs(row, col));
            TextBox text = Editor_ as TextBox;
            if (text != null && initialText != null)
            {
                text.Text = initialText;
                text.SelectionStart = text.Text.Length;
            }
            Editor_.Focus();
            Invalidate();
            return true;
        }

        /// <summary>
        /// Closes the editor. With commit: ValidateEdit (may cancel and keep the editor), the value is
        /// written (converted to the column's type), the editor goes, and AfterEdit is raised.
        /// </summary>
        private void FinishEditing(bool commit)
        {
            if (Editor_ == null || FinishingEdit_) return;
            FinishingEdit_ = true;
            try
            {
                int row = EditRow_, col = EditCol_;
                if (commit)
                {
                    ValidateEditEventArgs validate = new ValidateEditEventArgs(row, col);
                    if (ValidateEdit != null) ValidateEdit(this, validate);
                    if (validate.Cancel) return;
                    ComboBox combo = Editor_ as ComboBox;
                    if (combo != null) { if (combo.SelectedIndex >= 0) SetData(row, col, EditorKeys_[combo.SelectedIndex], true); }
                    else SetData(row, col, Editor_.Text, true);
                }
                Control editor = Editor_;
                Editor_ = null;
                Controls.Remove(editor);
                editor.Dispose();
                Focus();
                Invalidate();
                if (commit && AfterEdit != null) AfterEdit(this, new RowColEventArgs(row, col));
            }
            finally
            {
                FinishingEdit_ = false;
            }
        }

        /// <summary>A click or Space on a check box cell: BeforeEdit, the value flipped, AfterEdit (there is no editor).</summary>
        private void ToggleCheckBox(int row, int col)
        {
            if (!CanEdit(row, col)) return;
            RowColEventArgs before = new RowColEventArgs(row, col);
            if (BeforeEdit != null) BeforeEdit(this, before);
            if (before.Cancel) return;
            SetData(row, col, !(bool)GetData(row, col), true);
            if (AfterEdit != null) AfterEdit(this, new RowColEventArgs(row, col));
        }

        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            int row = EditRow_, col = EditCol_;
            switch (e.KeyCode)
            {
                case Keys.Enter: e.Handled = true; FinishEditing(true); break;
                case Keys.Escape: e.Handled = true; FinishEditing(false); break;
                case Keys.Tab: e.Handled = true; FinishEditing(true); MoveCursor(row, col + 1, false, false); break;
                case Keys.Up:
                case Keys.Down:
                    if (sender is ComboBox) break;
                    e.Handled = true;
                    FinishEditing(true);
                    EnsureLayout();
                    int shown = DispRows_.IndexOf(row) + (e.KeyCode == Keys.Up ? -1 : 1);
                    if (shown >= 0 && shown < DispRows_.Count) MoveCursor(DispRows_[shown], col, false, false);
                    break;
            }
        }

        private void Editor_KeyUp(object sender, KeyEventArgs e)
        {
            if (Editor_ != null && KeyUpEdit != null) KeyUpEdit(this, new KeyEditEventArgs(EditRow_, EditCol_, e.KeyData));
        }

        private void Editor_LostFocus(object sender, EventArgs e)
        {
            if (sender == Editor_) FinishEditing(true);
        }

        #endregion
    }
}
