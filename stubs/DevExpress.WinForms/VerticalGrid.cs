// Stand-in for DevExpress.XtraVerticalGrid.VGridControl, written from the project's callers: a
// vertical property grid drawn on a Windows Forms control. Each row shows its caption on the left
// and its value on the right; category rows and rows with child rows expand and collapse with the
// tree button (or a double click, or the arrow keys). A click on a value cell (or Enter, F2 or
// typing) opens the row's repository editor in the cell; Enter, a pick from a drop-down or leaving
// the cell keeps the value, Escape drops it. A kept value that differs from the old one is stored
// in the row and RowChanged (ChangeType Value) is raised. FocusedRowChanged is raised whenever the
// focused row changes; a grid with rows always has one focused.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraVerticalGrid.Rows;

namespace DevExpress.XtraVerticalGrid
{
    /// <summary>
    /// Layout of records; the grid always shows one record.
    /// </summary>
    public enum LayoutViewStyle
    {
        BandsView,
        SingleRecordView
    }

    /// <summary>
    /// Look of the expand buttons; every style draws a plus/minus box.
    /// </summary>
    public enum TreeButtonStyle
    {
        Default,
        XP
    }

    public class VGridOptionsBehavior
    {
        /// <summary>
        /// Kept; the caption column is always half the grid's width.
        /// </summary>
        public bool ResizeRowHeaders { get; set; } = true;
    }

    public class VGridControl : Control, ISupportInitialize
    {
        #region Fields

        private const int TreeWidth_ = 16;

        private readonly VGridRows Rows_;
        private readonly List<BaseRow> VisibleRows_ = new List<BaseRow>();
        private readonly VScrollBar ScrollBar_ = new VScrollBar();
        private readonly UserLookAndFeel LookAndFeel_ = new UserLookAndFeel();
        private readonly VGridOptionsBehavior OptionsBehavior_ = new VGridOptionsBehavior();
        private readonly RepositoryItemTextEdit TextItem_ = new RepositoryItemTextEdit();
        private readonly RepositoryItemCheckEdit CheckItem_ = new RepositoryItemCheckEdit();
        private readonly RepositoryItemDateEdit DateItem_ = new RepositoryItemDateEdit();
        private readonly RepositoryItemTimeEdit TimeItem_ = new RepositoryItemTimeEdit();
        private readonly RepositoryItemColorEdit ColorItem_ = new RepositoryItemColorEdit();

        private BaseRow FocusedRow_;
        private int UpdateCount_;
        private int TopIndex_;
        private BaseEdit Editor_;
        private EditorRow EditRow_;
        private object EditStartValue_;

        #endregion

        public VGridControl()
        {
            Rows_ = new VGridRows(this);
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            ScrollBar_.Dock = DockStyle.Right;
            ScrollBar_.Visible = false;
            ScrollBar_.Scroll += new ScrollEventHandler(ScrollBar_Scroll);
            Controls.Add(ScrollBar_);
            Size = new Size(200, 200);
        }

        #region Properties

        public VGridRows Rows
        {
            get { return Rows_; }
        }

        /// <summary>
        /// The focused row; setting a row that is not in this grid does nothing.
        /// </summary>
        public BaseRow FocusedRow
        {
            get { return FocusedRow_; }
            set
            {
                if (value == null || value.Grid == this)
                    SetFocusedRow(value);
            }
        }

        public UserLookAndFeel LookAndFeel
        {
            get { return LookAndFeel_; }
        }

        public VGridOptionsBehavior OptionsBehavior
        {
            get { return OptionsBehavior_; }
        }

        public LayoutViewStyle LayoutStyle { get; set; } = LayoutViewStyle.BandsView;

        public TreeButtonStyle TreeButtonStyle { get; set; } = TreeButtonStyle.Default;

        /// <summary>
        /// Kept; the grid draws a single line border.
        /// </summary>
        public BorderStyles BorderStyle { get; set; } = BorderStyles.Default;

        #endregion

        #region Events

        public event FocusedRowChangedEventHandler FocusedRowChanged;

        public event RowChangedEventHandler RowChanged;

        #endregion

        #region Updates

        /// <summary>
        /// Row changes made until the matching EndUpdate are shown once, at EndUpdate.
        /// </summary>
        public void BeginUpdate()
        {
            UpdateCount_++;
        }

        public void EndUpdate()
        {
            if (UpdateCount_ > 0)
                UpdateCount_--;
            if (UpdateCount_ == 0)
                OnRowsChanged();
        }

        public void BeginInit()
        {
            BeginUpdate();
        }

        public void EndInit()
        {
            EndUpdate();
        }

        /// <summary>
        /// Rows were added, removed, expanded or collapsed: a cell editor whose row left the grid is
        /// dropped, the focus moves to the first row if the focused one left, and the grid is drawn
        /// again.
        /// </summary>
        internal void OnRowsChanged()
        {
            if (UpdateCount_ > 0)
                return;
            if (Editor_ != null && EditRow_.Grid != this)
                CloseEditor(false);
            if (FocusedRow_ == null || FocusedRow_.Grid != this)
                SetFocusedRow(Rows_.Count > 0 ? Rows_.List[0] : null);
            UpdateLayout();
        }

        internal void OnRowPropertiesChanged(BaseRow row)
        {
            if (UpdateCount_ == 0)
                Invalidate();
        }

        #endregion

        #region Layout

        private int RowHeight
        {
            get { return Font.Height + 6; }
        }

        private int DataWidth
        {
            get { return ClientSize.Width - (ScrollBar_.Visible ? ScrollBar_.Width : 0); }
        }

        private int HeaderWidth
        {
            get { return Math.Max(40, DataWidth / 2); }
        }

        private int PageRows
        {
            get { return Math.Max(1, ClientSize.Height / RowHeight); }
        }

        private void AddVisibleRows(VGridRows rows)
        {
            foreach (BaseRow row in rows.List)
            {
                VisibleRows_.Add(row);
                if (row.HasChildren && row.Expanded)
                    AddVisibleRows(row.ChildRows);
            }
        }

        /// <summary>
        /// Lists the rows on show, sets the scroll bar and moves an open cell editor with its row.
        /// </summary>
        private void UpdateLayout()
        {
            VisibleRows_.Clear();
            AddVisibleRows(Rows_);
            int pageRows = PageRows;
            if (VisibleRows_.Count > pageRows)
            {
                TopIndex_ = Math.Max(0, Math.Min(TopIndex_, VisibleRows_.Count - pageRows));
                ScrollBar_.Minimum = 0;
                ScrollBar_.Maximum = VisibleRows_.Count - 1;
                ScrollBar_.LargeChange = pageRows;
                ScrollBar_.SmallChange = 1;
                ScrollBar_.Value = TopIndex_;
                ScrollBar_.Visible = true;
            }
            else
            {
                TopIndex_ = 0;
                ScrollBar_.Visible = false;
            }
            if (Editor_ != null)
            {
                int index = VisibleRows_.IndexOf(EditRow_);
                if (index < TopIndex_ || index >= TopIndex_ + pageRows)
                    CloseEditor(false);
                else
                    Editor_.Bounds = EditorBounds(index);
            }
            Invalidate();
        }

        private Rectangle EditorBounds(int index)
        {
            int y = (index - TopIndex_) * RowHeight;
            return new Rectangle(HeaderWidth + 1, y + 1, DataWidth - HeaderWidth - 2, RowHeight - 2);
        }

        private void MakeVisible(BaseRow row)
        {
            int index = VisibleRows_.IndexOf(row);
            if (index < 0)
                return;
            if (index < TopIndex_)
                SetTopIndex(index);
            else if (index >= TopIndex_ + PageRows)
                SetTopIndex(index - PageRows + 1);
        }

        private void SetTopIndex(int index)
        {
            index = Math.Max(0, Math.Min(index, VisibleRows_.Count - PageRows));
            if (index == TopIndex_)
                return;
            CloseEditor(true);
            TopIndex_ = index;
            UpdateLayout();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateLayout();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            UpdateLayout();
        }

        private void ScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            SetTopIndex(e.NewValue);
        }

        #endregion

        #region Focus

        private void SetFocusedRow(BaseRow row)
        {
            if (row == FocusedRow_)
                return;
            CloseEditor(true);
            BaseRow oldRow = FocusedRow_;
            FocusedRow_ = row;
            if (row != null)
                MakeVisible(row);
            Invalidate();
            if (FocusedRowChanged != null)
                FocusedRowChanged(this, new FocusedRowChangedEventArgs(row, oldRow));
        }

        #endregion

        #region Editing

        /// <summary>
        /// The editor settings of a row: its RowEdit, else a default for the value's type.
        /// </summary>
        private RepositoryItem GetItem(EditorRow row)
        {
            if (row.Properties.RowEdit != null)
                return row.Properties.RowEdit;
            object value = row.Properties.Value;
            if (value is bool)
                return CheckItem_;
            if (value is DateTime)
                return DateItem_;
            if (value is TimeSpan)
                return TimeItem_;
            if (value is Color)
                return ColorItem_;
            return TextItem_;
        }

        /// <summary>
        /// Opens the focused row's editor in its value cell; a check box row is toggled at once.
        /// </summary>
        private void ShowEditor()
        {
            EditorRow row = FocusedRow_ as EditorRow;
            if (row == null || !row.Enabled || Editor_ != null || !Enabled)
                return;
            RepositoryItem item = GetItem(row);
            if (item.ReadOnly)
                return;
            if (item is RepositoryItemCheckEdit)
            {
                object value = row.Properties.Value;
                PostValue(row, !(value is bool && (bool)value));
                return;
            }
            MakeVisible(row);
            int index = VisibleRows_.IndexOf(row);
            if (index < 0)
                return;

            BaseEdit editor = item.CreateEditor();
            editor.EditValue = row.Properties.Value;
            TextEdit textEdit = editor as TextEdit;
            if (textEdit != null)
                textEdit.SetInPlace();
            editor.Bounds = EditorBounds(index);
            Editor_ = editor;
            EditRow_ = row;
            EditStartValue_ = editor.EditValue;
            editor.EndEditRequested += new Action<bool>(Editor_EndEditRequested);
            editor.Leave += new EventHandler(Editor_Leave);
            Controls.Add(editor);
            editor.Focus();

            ComboBoxEdit combo = editor as ComboBoxEdit;
            if (combo != null && combo.Properties.TextEditStyle != TextEditStyles.Standard)
                combo.ShowPopup();
            else if (textEdit != null)
                textEdit.SelectAll();
        }

        /// <summary>
        /// Closes the cell editor; with accept, a value that differs from the one it opened with
        /// goes to the row.
        /// </summary>
        private void CloseEditor(bool accept)
        {
            BaseEdit editor = Editor_;
            if (editor == null)
                return;
            EditorRow row = EditRow_;
            Editor_ = null;
            EditRow_ = null;
            object value = editor.EditValue;
            editor.EndEditRequested -= new Action<bool>(Editor_EndEditRequested);
            editor.Leave -= new EventHandler(Editor_Leave);
            PopupBaseEdit popupEdit = editor as PopupBaseEdit;
            if (popupEdit != null)
                popupEdit.CancelPopup();
            if (editor.ContainsFocus && CanFocus)
                Focus();
            Controls.Remove(editor);
            editor.Dispose();
            if (accept && !Equals(value, EditStartValue_))
                PostValue(row, value);
        }

        /// <summary>
        /// Stores an edited value in the row and raises RowChanged. Typed text is turned into the
        /// type of the row's old value where it converts; otherwise the text itself is stored.
        /// </summary>
        private void PostValue(EditorRow row, object value)
        {
            object oldValue = row.Properties.Value;
            string text = value as string;
            if (text != null && oldValue != null && !(oldValue is string))
                value = ConvertText(text, oldValue.GetType());
            if (Equals(value, oldValue))
                return;
            row.Properties.Value = value;
            if (RowChanged != null)
                RowChanged(this, new RowChangedEventArgs(row, RowChangeTypeEnum.Value));
        }

        private static object ConvertText(string text, Type type)
        {
            try
            {
                if (type.IsEnum)
                    return Enum.Parse(type, text, true);
                if (typeof(IConvertible).IsAssignableFrom(type))
                    return Convert.ChangeType(text, type, CultureInfo.CurrentCulture);
                TypeConverter converter = TypeDescriptor.GetConverter(type);
                if (converter.CanConvertFrom(typeof(string)))
                    return converter.ConvertFromString(null, CultureInfo.CurrentCulture, text);
            }
            catch (Exception)
            {
            }
            return text;
        }

        private void Editor_EndEditRequested(bool accept)
        {
            BaseEdit editor = Editor_;
            BeginInvoke(new MethodInvoker(delegate
            {
                if (Editor_ == editor)
                    CloseEditor(accept);
            }));
        }

        private void Editor_Leave(object sender, EventArgs e)
        {
            BaseEdit editor = Editor_;
            if (editor == null || editor.IsPopupOpen)
                return;
            BeginInvoke(new MethodInvoker(delegate
            {
                if (Editor_ == editor && !editor.IsPopupOpen)
                    CloseEditor(true);
            }));
        }

        #endregion

        #region Mouse and keyboard

        private int RowIndexAt(int y)
        {
            int index = TopIndex_ + y / RowHeight;
            return y >= 0 && index < VisibleRows_.Count ? index : -1;
        }

        private bool OnTreeButton(BaseRow row, int x)
        {
            int indent = row.Level * TreeWidth_;
            return row.HasChildren && x >= indent && x < indent + TreeWidth_;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            CloseEditor(true);
            if (CanFocus)
                Focus();
            int index = RowIndexAt(e.Y);
            if (index < 0 || e.Button != MouseButtons.Left)
                return;
            BaseRow row = VisibleRows_[index];
            if (OnTreeButton(row, e.X))
            {
                SetFocusedRow(row);
                row.Expanded = !row.Expanded;
                return;
            }
            SetFocusedRow(row);
            if (FocusedRow_ == row && row is EditorRow && e.X >= HeaderWidth && e.X < DataWidth)
                ShowEditor();
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            int index = RowIndexAt(e.Y);
            if (index < 0)
                return;
            BaseRow row = VisibleRows_[index];
            if (row.HasChildren && !OnTreeButton(row, e.X) && (row is CategoryRow || e.X < HeaderWidth))
                row.Expanded = !row.Expanded;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            SetTopIndex(TopIndex_ - e.Delta / 120 * 3);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.Enter:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (VisibleRows_.Count == 0)
                return;
            int index = VisibleRows_.IndexOf(FocusedRow_);
            switch (e.KeyCode)
            {
                case Keys.Up:
                    SetFocusedRow(VisibleRows_[Math.Max(0, index - 1)]);
                    break;
                case Keys.Down:
                    SetFocusedRow(VisibleRows_[Math.Min(VisibleRows_.Count - 1, index + 1)]);
                    break;
                case Keys.PageUp:
                    SetFocusedRow(VisibleRows_[Math.Max(0, index - PageRows)]);
                    break;
                case Keys.PageDown:
                    SetFocusedRow(VisibleRows_[Math.Min(VisibleRows_.Count - 1, Math.Max(0, index) + PageRows)]);
                    break;
                case Keys.Left:
                case Keys.Subtract:
                    if (FocusedRow_ != null && FocusedRow_.HasChildren)
                        FocusedRow_.Expanded = false;
                    break;
                case Keys.Right:
                case Keys.Add:
                    if (FocusedRow_ != null && FocusedRow_.HasChildren)
                        FocusedRow_.Expanded = true;
                    break;
                case Keys.Enter:
                case Keys.F2:
                case Keys.Space:
                    ShowEditor();
                    break;
                default:
                    return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Typing a letter or digit on a row opens its text editor with that character.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!char.IsLetterOrDigit(e.KeyChar) && e.KeyChar != '-' && e.KeyChar != '.' && e.KeyChar != ',')
                return;
            ShowEditor();
            TextEdit textEdit = Editor_ as TextEdit;
            if (textEdit != null && !textEdit.TextReadOnly)
            {
                textEdit.Text = e.KeyChar.ToString();
                textEdit.Select(1, 0);
                e.Handled = true;
            }
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            int rowHeight = RowHeight;
            int width = DataWidth;
            int header = HeaderWidth;
            Color lineColor = SystemColors.ControlLight;
            using (Font bold = new Font(Font, FontStyle.Bold))
            using (Pen linePen = new Pen(lineColor))
            {
                int y = 0;
                for (int i = TopIndex_; i < VisibleRows_.Count && y < ClientSize.Height; i++, y += rowHeight)
                {
                    BaseRow row = VisibleRows_[i];
                    bool focused = row == FocusedRow_;
                    int indent = row.Level * TreeWidth_;
                    Rectangle rowRect = new Rectangle(0, y, width, rowHeight);
                    if (row is CategoryRow)
                    {
                        g.FillRectangle(SystemBrushes.Control, rowRect);
                        Rectangle captionRect = new Rectangle(indent + TreeWidth_, y, width - indent - TreeWidth_, rowHeight);
                        if (focused)
                            g.FillRectangle(SystemBrushes.Highlight, captionRect);
                        DrawText(g, row.Properties.Caption, bold, captionRect, focused ? SystemColors.HighlightText : SystemColors.ControlText);
                    }
                    else
                    {
                        g.FillRectangle(SystemBrushes.Control, new Rectangle(0, y, indent + TreeWidth_, rowHeight));
                        Rectangle captionRect = new Rectangle(indent + TreeWidth_, y, header - indent - TreeWidth_, rowHeight);
                        if (focused)
                            g.FillRectangle(SystemBrushes.Highlight, captionRect);
                        DrawText(g, row.Properties.Caption, Font, captionRect, focused ? SystemColors.HighlightText : SystemColors.ControlText);
                        DrawValue(g, (EditorRow)row, new Rectangle(header, y, width - header, rowHeight));
                        g.DrawLine(linePen, header, y, header, y + rowHeight);
                    }
                    if (row.HasChildren)
                        DrawTreeButton(g, new Rectangle(indent + 3, y + (rowHeight - 9) / 2, 9, 9), row.Expanded);
                    g.DrawLine(linePen, 0, y + rowHeight - 1, width, y + rowHeight - 1);
                }
            }
            ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }

        private void DrawValue(Graphics g, EditorRow row, Rectangle rect)
        {
            object value = row.Properties.Value;
            RepositoryItem item = GetItem(row);
            Color textColor = row.Enabled && Enabled ? SystemColors.WindowText : SystemColors.GrayText;
            if (item is RepositoryItemCheckEdit)
            {
                Rectangle box = new Rectangle(rect.X + 4, rect.Y + (rect.Height - 13) / 2, 12, 12);
                g.FillRectangle(SystemBrushes.Window, box);
                using (Pen pen = new Pen(textColor, 2))
                {
                    g.DrawRectangle(SystemPens.ControlDarkDark, box);
                    if (value is bool && (bool)value)
                        g.DrawLines(pen, new Point[] { new Point(box.X + 3, box.Y + 6), new Point(box.X + 5, box.Y + 9), new Point(box.X + 10, box.Y + 3) });
                }
                return;
            }
            if (value is Color)
            {
                Rectangle swatch = new Rectangle(rect.X + 4, rect.Y + 3, rect.Height * 3 / 2, rect.Height - 7);
                using (SolidBrush brush = new SolidBrush((Color)value))
                    g.FillRectangle(brush, swatch);
                g.DrawRectangle(SystemPens.WindowText, swatch);
                rect = new Rectangle(swatch.Right + 2, rect.Y, rect.Right - swatch.Right - 2, rect.Height);
            }
            DrawText(g, item.GetDisplayText(row.Properties.Format, value), Font, rect, textColor);
        }

        private static void DrawText(Graphics g, string text, Font font, Rectangle rect, Color color)
        {
            rect.Inflate(-3, 0);
            TextRenderer.DrawText(g, text, font, rect, color, TextFormatFlags.Left | TextFormatFlags.VerticalCenter
                | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }

        private static void DrawTreeButton(Graphics g, Rectangle box, bool expanded)
        {
            g.FillRectangle(SystemBrushes.Window, box);
            g.DrawRectangle(SystemPens.ControlDark, box);
            int middleY = box.Y + box.Height / 2;
            int middleX = box.X + box.Width / 2;
            g.DrawLine(SystemPens.ControlText, box.X + 2, middleY, box.Right - 2, middleY);
            if (!expanded)
                g.DrawLine(SystemPens.ControlText, middleX, box.Y + 2, middleX, box.Bottom - 2);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                CloseEditor(false);
            base.Dispose(disposing);
        }
    }
}
