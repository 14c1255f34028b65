// Stand-in for ComponentOne C1FlexGrid (C1.Win.C1FlexGrid): the enumerations, event arguments and
// delegates of the grid, written from the project's callers.
using System;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    /// <summary>What Subtotal does: Clear removes the group rows, None inserts them without totals.</summary>
    public enum AggregateEnum { None, Clear }

    /// <summary>Columns lets the user drag the header border to resize a column.</summary>
    public enum AllowResizingEnum { None, Columns }

    /// <summary>Kept for the designer; columns are not moved by dragging in this stand-in.</summary>
    public enum AllowDraggingEnum { None, Columns }

    /// <summary>Nodes lets the caption of a group row run over the empty cells to its right.</summary>
    public enum AllowMergingEnum { None, Nodes }

    /// <summary>Free sorts by a click on a column header.</summary>
    public enum AllowSortingEnum { None, Free }

    /// <summary>How the cursor cell is outlined.</summary>
    public enum FocusRectEnum { None, Light, Heavy }

    /// <summary>What a click and the arrow keys select.</summary>
    public enum SelectionModeEnum { Cell, CellRange, Row, RowRange, Column, ListBox }

    /// <summary>Sort order; UseColSort takes the order from each column's Sort.</summary>
    [Flags]
    public enum SortFlags { None = 0, Ascending = 1, Descending = 2, UseColSort = 4 }

    /// <summary>Alignment of the text in a cell; General puts numbers right and text left.</summary>
    public enum TextAlignEnum
    {
        LeftTop, LeftCenter, LeftBottom, CenterTop, CenterCenter, CenterBottom,
        RightTop, RightCenter, RightBottom, GeneralTop, GeneralCenter, GeneralBottom
    }

    /// <summary>Parts of the outline drawn in the tree column.</summary>
    [Flags]
    public enum TreeStyleFlags { None = 0, Lines = 1, Symbols = 2, TopLines = 4, Complete = Lines | Symbols | TopLines }

    /// <summary>Which related node GetNode returns.</summary>
    public enum NodeTypeEnum { Parent }

    /// <summary>IncludeFixedCells writes the header rows and columns too.</summary>
    [Flags]
    public enum FileFlags { None = 0, IncludeFixedCells = 1 }

    /// <summary>A cell event; Cancel stops what is about to happen (an edit in BeforeEdit).</summary>
    public class RowColEventArgs : EventArgs
    {
        private int Row_;
        private int Col_;
        private bool Cancel_;

        public RowColEventArgs(int row, int col) { Row_ = row; Col_ = col; }

        public int Row { get { return Row_; } }
        public int Col { get { return Col_; } }
        public bool Cancel { get { return Cancel_; } set { Cancel_ = value; } }
    }

    /// <summary>Raised before the editor's value is written into the cell; Cancel keeps the editor open.</summary>
    public class ValidateEditEventArgs : RowColEventArgs
    {
        public ValidateEditEventArgs(int row, int col) : base(row, col) { }
    }

    /// <summary>A key released in the cell editor.</summary>
    public class KeyEditEventArgs : RowColEventArgs
    {
        private Keys KeyData_;

        public KeyEditEventArgs(int row, int col, Keys keyData) : base(row, col) { KeyData_ = keyData; }

        public Keys KeyData { get { return KeyData_; } }
    }

    /// <summary>The column and order of a sort made by a click on a header.</summary>
    public class SortColEventArgs : EventArgs
    {
        private int Col_;
        private SortFlags Order_;

        public SortColEventArgs(int col, SortFlags order) { Col_ = col; Order_ = order; }

        public int Col { get { return Col_; } }
        public SortFlags Order { get { return Order_; } }
    }

    public delegate void RowColEventHandler(object sender, RowColEventArgs e);
    public delegate void ValidateEditEventHandler(object sender, ValidateEditEventArgs e);
    public delegate void KeyEditEventHandler(object sender, KeyEditEventArgs e);
    public delegate void SortColEventHandler(object sender, SortColEventArgs e);
}

namespace C1.Win.C1FlexGrid.Util
{
    // Named in using directives only (CZStyle.cs, CStateTableCollection.cs); nothing in it is called.
    internal static class NamespaceMarker { }
}

namespace C1.Win.C1FlexGrid.Classic
{
    // Named in a using directive only (CStateTableCollection.cs); nothing in it is called.
    internal static class NamespaceMarker { }
}
