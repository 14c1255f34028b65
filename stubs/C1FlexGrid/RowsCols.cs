// Stand-in for ComponentOne C1FlexGrid (C1.Win.C1FlexGrid): rows, columns, their collections,
// outline nodes, the tree settings and cell ranges. Cell values live in the Row objects, keyed by
// Column, so rows and columns keep their data when they are moved, inserted or sorted.
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Win.C1FlexGrid
{
    /// <summary>One grid row: its cells' values and styles, outline state, selection and visibility.</summary>
    public class Row
    {
        #region Members

        internal C1FlexGrid Grid;
        internal int Index_ = -1;
        internal Dictionary<Column, object> Data = new Dictionary<Column, object>();
        internal Dictionary<Column, CellStyle> CellStyles;
        private bool IsNode_;
        private Node Node_;
        private CellStyle Style_;
        private object UserData_;
        private bool Visible_ = true;
        private bool Selected_;
        private int Height_ = -1;
        /// <summary>Set on group rows inserted by Subtotal, so Subtotal(Clear) removes only those.</summary>
        internal bool IsSubtotal;

        #endregion

        internal Row(C1FlexGrid grid) { Grid = grid; }

        #region Public Properties

        /// <summary>Position of the row in the grid, or -1 after it was removed.</summary>
        public int Index { get { return Index_; } }
        public int SafeIndex { get { return Index_; } }

        /// <summary>A node row is an outline (group) row with a Level.</summary>
        public bool IsNode
        {
            get { return IsNode_; }
            set
            {
                IsNode_ = value;
                if (value && Node_ == null) Node_ = new Node(this);
                Grid.Invalidate();
            }
        }

        /// <summary>The row's own node when it is a node row; for a data row, the node of the group it is in (null outside any group).</summary>
        public Node Node
        {
            get
            {
                if (IsNode_) return Node_;
                for (int i = Index_ - 1; i >= Grid.Rows.Fixed && i >= 0; i--)
                    if (Grid.Rows[i].IsNode) return Grid.Rows[i].Node;
                return null;
            }
        }

        public CellStyle Style { get { return Style_; } set { Style_ = value; Grid.Invalidate(); } }
        public object UserData { get { return UserData_; } set { UserData_ = value; } }
        public bool Visible { get { return Visible_; } set { Visible_ = value; Grid.LayoutChanged(); } }

        /// <summary>Selection flag of the row in ListBox selection mode.</summary>
        public bool Selected { get { return Selected_; } set { Selected_ = value; Grid.Invalidate(); } }

        public int Height { get { return Height_; } set { Height_ = value; Grid.LayoutChanged(); } }
        public int HeightDisplay { get { return Visible_ ? (Height_ >= 0 ? Height_ : Grid.Rows.DefaultSize) : 0; } }

        public object this[int col] { get { return Grid[Index_, col]; } set { Grid[Index_, col] = value; } }
        public object this[string columnName] { get { return Grid[Index_, columnName]; } set { Grid[Index_, columnName] = value; } }

        #endregion
    }

    /// <summary>One grid column: name, caption, data type, format, data map, editing, sorting and width.</summary>
    public class Column
    {
        #region Members

        internal C1FlexGrid Grid;
        internal int Index_ = -1;
        private string Name_;
        private string Caption_;
        private Type DataType_;
        private string Format_;
        private IDictionary DataMap_;
        private bool AllowEditing_ = true;
        private bool Visible_ = true;
        private int Width_ = -1;
        private SortFlags Sort_ = SortFlags.None;
        private TextAlignEnum? TextAlignFixed_;
        private CellStyle StyleDisplay_;

        #endregion

        internal Column(C1FlexGrid grid) { Grid = grid; }

        #region Public Properties

        public int Index { get { return Index_; } }
        public string Name { get { return Name_; } set { Name_ = value; } }

        /// <summary>The header text: the cell in fixed row 0 when the grid has one.</summary>
        public string Caption
        {
            get
            {
                object header = Grid.Rows.Fixed > 0 && Grid.Rows.Count > 0 ? Grid.GetData(0, Index_) : null;
                return header != null ? header.ToString() : Caption_;
            }
            set
            {
                Caption_ = value;
                if (Grid.Rows.Fixed > 0 && Grid.Rows.Count > 0) Grid.SetData(0, Index_, value, false);
                Grid.Invalidate();
            }
        }

        /// <summary>Used when no fixed row held the caption when it was set.</summary>
        internal string CaptionStored { get { return Caption_; } }

        public Type DataType { get { return DataType_; } set { DataType_ = value; Grid.Invalidate(); } }
        public string Format { get { return Format_; } set { Format_ = value; Grid.Invalidate(); } }

        /// <summary>Maps a stored value to the text shown; the editor offers the map's keys as choices.</summary>
        public IDictionary DataMap { get { return DataMap_; } set { DataMap_ = value; Grid.Invalidate(); } }

        public bool AllowEditing { get { return AllowEditing_; } set { AllowEditing_ = value; } }
        public bool Visible { get { return Visible_; } set { Visible_ = value; Grid.LayoutChanged(); } }
        public int Width { get { return Width_; } set { Width_ = value; Grid.LayoutChanged(); } }
        public int WidthDisplay { get { return Visible_ ? (Width_ >= 0 ? Width_ : Grid.Cols.DefaultSize) : 0; } }

        /// <summary>Order used by Sort(SortFlags.UseColSort, ...).</summary>
        public SortFlags Sort { get { return Sort_; } set { Sort_ = value; } }

        /// <summary>Alignment of the column's header (fixed) cells.</summary>
        public TextAlignEnum TextAlignFixed { get { return TextAlignFixed_ ?? TextAlignEnum.LeftCenter; } set { TextAlignFixed_ = value; Grid.Invalidate(); } }
        internal bool HasTextAlignFixed { get { return TextAlignFixed_.HasValue; } }

        /// <summary>The column's own style, applied to its scrollable cells.</summary>
        public CellStyle StyleDisplay
        {
            get
            {
                if (StyleDisplay_ == null) { StyleDisplay_ = new CellStyle(""); StyleDisplay_.Grid = Grid; }
                return StyleDisplay_;
            }
        }
        internal CellStyle StyleOrNull { get { return StyleDisplay_; } }

        #endregion
    }

    /// <summary>Common list of rows or columns; keeps each item's Index up to date.</summary>
    public abstract class RowColCollection<T> : IEnumerable where T : class
    {
        #region Members

        internal C1FlexGrid Grid;
        internal List<T> Items = new List<T>();
        private int Fixed_;
        private int DefaultSize_;

        #endregion

        internal RowColCollection(C1FlexGrid grid, int defaultSize) { Grid = grid; DefaultSize_ = defaultSize; }

        internal abstract T Create();
        internal abstract void SetIndex(T item, int index);

        #region Public Members

        /// <summary>Setting adds items at the end or removes them from the end.</summary>
        public int Count
        {
            get { return Items.Count; }
            set
            {
                if (value < 0) throw new ArgumentOutOfRangeException("value");
                if (value < Items.Count) RemoveRange(value, Items.Count - value);
                else InsertRange(Items.Count, value - Items.Count);
            }
        }

        /// <summary>Number of leading items that do not scroll (headers).</summary>
        public int Fixed { get { return Fixed_; } set { Fixed_ = value; Grid.LayoutChanged(); } }

        public int DefaultSize { get { return DefaultSize_; } set { DefaultSize_ = value; Grid.LayoutChanged(); } }

        public T this[int index]
        {
            get
            {
                if (index < 0 || index >= Items.Count) throw new ArgumentOutOfRangeException("index", index, "No such row or column.");
                return Items[index];
            }
        }

        public T Add() { return Insert(Items.Count); }

        public T Insert(int index)
        {
            InsertRange(index, 1);
            return Items[index];
        }

        public void InsertRange(int index, int count)
        {
            if (index < 0 || index > Items.Count) throw new ArgumentOutOfRangeException("index");
            List<T> added = new List<T>();
            for (int i = 0; i < count; i++) added.Add(Create());
            Items.InsertRange(index, added);
            Renumber(index);
        }

        public void Remove(T item)
        {
            int index = Items.IndexOf(item);
            if (index >= 0) RemoveRange(index, 1);
        }

        public void RemoveRange(int index, int count)
        {
            if (count <= 0) return;
            for (int i = index; i < index + count; i++) SetIndex(Items[i], -1);
            Items.RemoveRange(index, count);
            Renumber(index);
        }

        public bool Contains(T item) { return item != null && Items.Contains(item); }

        /// <summary>Moves the item at oldIndex so that it ends up at newIndex.</summary>
        public void Move(int oldIndex, int newIndex)
        {
            T item = this[oldIndex];
            Items.RemoveAt(oldIndex);
            Items.Insert(newIndex, item);
            Renumber(Math.Min(oldIndex, newIndex));
        }

        public IEnumerator GetEnumerator() { return Items.ToArray().GetEnumerator(); }

        #endregion

        internal void Renumber(int from)
        {
            for (int i = from; i < Items.Count; i++) SetIndex(Items[i], i);
            Grid.LayoutChanged();
        }
    }

    /// <summary>The grid's rows; fixed rows (headers) come first.</summary>
    public class RowCollection : RowColCollection<Row>
    {
        internal RowCollection(C1FlexGrid grid) : base(grid, 17) { }
        internal override Row Create() { return new Row(Grid); }
        internal override void SetIndex(Row item, int index) { item.Index_ = index; }
    }

    /// <summary>The grid's columns, also looked up by Name.</summary>
    public class ColumnCollection : RowColCollection<Column>
    {
        internal ColumnCollection(C1FlexGrid grid) : base(grid, 75) { }
        internal override Column Create() { return new Column(Grid); }
        internal override void SetIndex(Column item, int index) { item.Index_ = index; }

        /// <summary>The column with that Name; throws when there is none.</summary>
        public Column this[string name]
        {
            get
            {
                int index = IndexOf(name);
                if (index < 0) throw new ArgumentException("Column '" + name + "' not found.", "name");
                return Items[index];
            }
        }

        public bool Contains(string name) { return IndexOf(name) >= 0; }

        public int IndexOf(string name)
        {
            for (int i = 0; i < Items.Count; i++) if (Items[i].Name == name) return i;
            return -1;
        }
    }

    /// <summary>The outline node of a node row.</summary>
    public class Node
    {
        #region Members

        private Row Row_;
        private int Level_;
        private bool Collapsed_;

        #endregion

        internal Node(Row row) { Row_ = row; }

        #region Public Members

        public Row Row { get { return Row_; } }
        public int Level { get { return Level_; } set { Level_ = value; Row_.Grid.Invalidate(); } }

        /// <summary>The node's caption: its cell in the tree column.</summary>
        public object Data
        {
            get { return Row_.Grid.GetData(Row_.Index, Math.Max(0, Row_.Grid.Tree.Column)); }
            set { Row_.Grid.SetData(Row_.Index, Math.Max(0, Row_.Grid.Tree.Column), value, false); }
        }

        /// <summary>The node row and every row under it, up to the next node of the same or a higher level.</summary>
        public CellRange GetCellRange()
        {
            RowCollection rows = Row_.Grid.Rows;
            int last = Row_.Index;
            while (last + 1 < rows.Count && !(rows[last + 1].IsNode && rows[last + 1].Node.Level <= Level_)) last++;
            return new CellRange(Row_.Grid, Row_.Index, 0, last, Row_.Grid.Cols.Count - 1);
        }

        /// <summary>Parent: the nearest node row above with a lower level, or null.</summary>
        public Node GetNode(NodeTypeEnum type)
        {
            RowCollection rows = Row_.Grid.Rows;
            for (int i = Row_.Index - 1; i >= rows.Fixed; i--)
                if (rows[i].IsNode && rows[i].Node.Level < Level_) return rows[i].Node;
            return null;
        }

        #endregion

        /// <summary>A collapsed node hides the rows under it; toggled by a click on its symbol.</summary>
        internal bool Collapsed { get { return Collapsed_; } set { Collapsed_ = value; Row_.Grid.LayoutChanged(); } }
    }

    /// <summary>Which column shows the outline and how it is drawn.</summary>
    public class GridTree
    {
        private C1FlexGrid Grid_;
        private int Column_ = -1;
        private TreeStyleFlags Style_ = TreeStyleFlags.Complete;

        internal GridTree(C1FlexGrid grid) { Grid_ = grid; }

        /// <summary>Column that shows the outline; -1 shows none.</summary>
        public int Column { get { return Column_; } set { Column_ = value; Grid_.Invalidate(); } }
        public TreeStyleFlags Style { get { return Style_; } set { Style_ = value; Grid_.Invalidate(); } }
    }

    /// <summary>A block of cells from (r1, c1) to (r2, c2), corners in any order.</summary>
    public class CellRange
    {
        private C1FlexGrid Grid_;
        public int r1;
        public int c1;
        public int r2;
        public int c2;

        internal CellRange(C1FlexGrid grid, int row1, int col1, int row2, int col2)
        {
            Grid_ = grid; r1 = row1; c1 = col1; r2 = row2; c2 = col2;
        }

        public bool Contains(int row, int col) { return ContainsRow(row) && col >= Math.Min(c1, c2) && col <= Math.Max(c1, c2); }
        public bool ContainsRow(int row) { return row >= Math.Min(r1, r2) && row <= Math.Max(r1, r2); }

        /// <summary>A new style given to every cell of the range (copied from the first cell's own style), so changing it affects these cells only.</summary>
        public CellStyle StyleNew
        {
            get
            {
                CellStyle style = new CellStyle("");
                style.Grid = Grid_;
                CellStyle old = Grid_.GetCellStyle(r1, c1);
                if (old != null) old.MergeInto(style);
                for (int r = Math.Min(r1, r2); r <= Math.Max(r1, r2); r++)
                    for (int c = Math.Min(c1, c2); c <= Math.Max(c1, c2); c++)
                        Grid_.SetCellStyle(r, c, style);
                return style;
            }
        }
    }
}
