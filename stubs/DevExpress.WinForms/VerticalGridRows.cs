// Stand-in for DevExpress.XtraVerticalGrid.Rows and .Events (rows of the vertical grid, their
// properties and collections, focus and change events), written from the project's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Rows;

namespace DevExpress.XtraVerticalGrid.Rows
{
    /// <summary>
    /// A row of the vertical grid; rows nest through ChildRows.
    /// </summary>
    public abstract class BaseRow
    {
        private readonly VGridRows ChildRows_;
        private readonly RowProperties Properties_;
        private bool Expanded_ = true;

        protected BaseRow()
        {
            ChildRows_ = new VGridRows(this);
            Properties_ = new RowProperties(this);
        }

        public string Name { get; set; } = "";

        public object Tag { get; set; }

        public RowProperties Properties
        {
            get { return Properties_; }
        }

        public VGridRows ChildRows
        {
            get { return ChildRows_; }
        }

        /// <summary>
        /// The row whose ChildRows hold this row; null for a top-level row.
        /// </summary>
        public BaseRow ParentRow
        {
            get { return Collection == null ? null : Collection.OwnerRow; }
        }

        /// <summary>
        /// Whether the child rows are shown; rows start expanded.
        /// </summary>
        public bool Expanded
        {
            get { return Expanded_; }
            set
            {
                if (Expanded_ == value)
                    return;
                Expanded_ = value;
                if (Grid != null)
                    Grid.OnRowsChanged();
            }
        }

        public bool HasChildren
        {
            get { return ChildRows_.Count > 0; }
        }

        /// <summary>
        /// Position among the rows of the same parent.
        /// </summary>
        public int Index
        {
            get { return Collection == null ? -1 : Collection.IndexOf(this); }
        }

        /// <summary>
        /// 0 for a category row, 1 for an editor row.
        /// </summary>
        public abstract int XtraRowTypeID { get; }

        /// <summary>
        /// The collection that holds this row.
        /// </summary>
        internal VGridRows Collection { get; set; }

        internal VGridControl Grid
        {
            get { return Collection == null ? null : Collection.Grid; }
        }

        internal int Level
        {
            get { return ParentRow == null ? 0 : ParentRow.Level + 1; }
        }
    }

    /// <summary>
    /// A heading row that groups the rows under it. Its Name is built from the caption as
    /// "category" + caption with spaces turned into '_' ("Market Data" gives "categoryMarket_Data").
    /// </summary>
    public class CategoryRow : BaseRow
    {
        public CategoryRow(string caption)
        {
            Properties.Caption = caption;
            Name = "category" + caption.Replace(' ', '_');
        }

        public override int XtraRowTypeID
        {
            get { return 0; }
        }
    }

    /// <summary>
    /// A row with a caption and a value cell edited by Properties.RowEdit.
    /// </summary>
    public class EditorRow : BaseRow
    {
        private bool Enabled_ = true;

        /// <summary>
        /// A disabled row shows its value greyed and opens no editor.
        /// </summary>
        public bool Enabled
        {
            get { return Enabled_; }
            set
            {
                Enabled_ = value;
                if (Grid != null)
                    Grid.OnRowPropertiesChanged(this);
            }
        }

        public override int XtraRowTypeID
        {
            get { return 1; }
        }
    }

    /// <summary>
    /// Caption, value, editor and display format of a row.
    /// </summary>
    public class RowProperties
    {
        private readonly BaseRow Row_;
        private readonly FormatInfo Format_ = new FormatInfo();
        private string Caption_ = "";
        private object Value_;
        private RepositoryItem RowEdit_;

        internal RowProperties(BaseRow row)
        {
            Row_ = row;
        }

        public string Caption
        {
            get { return Caption_; }
            set { Caption_ = value; Changed(); }
        }

        /// <summary>
        /// The row's value; setting it from code raises no RowChanged.
        /// </summary>
        public object Value
        {
            get { return Value_; }
            set { Value_ = value; Changed(); }
        }

        /// <summary>
        /// The editor settings used to show and edit the value; null takes a default editor for
        /// the value's type.
        /// </summary>
        public RepositoryItem RowEdit
        {
            get { return RowEdit_; }
            set { RowEdit_ = value; Changed(); }
        }

        public FormatInfo Format
        {
            get { return Format_; }
        }

        private void Changed()
        {
            VGridControl grid = Row_.Grid;
            if (grid != null)
                grid.OnRowPropertiesChanged(Row_);
        }
    }

    /// <summary>
    /// The rows of the grid or the child rows of a row.
    /// </summary>
    public class VGridRows : IEnumerable
    {
        private readonly List<BaseRow> Rows_ = new List<BaseRow>();
        private readonly BaseRow OwnerRow_;
        private readonly VGridControl Grid_;

        internal VGridRows(BaseRow ownerRow)
        {
            OwnerRow_ = ownerRow;
        }

        internal VGridRows(VGridControl grid)
        {
            Grid_ = grid;
        }

        public int Count
        {
            get { return Rows_.Count; }
        }

        /// <summary>
        /// The row of this collection with the given Name, or null.
        /// </summary>
        public BaseRow this[string name]
        {
            get
            {
                foreach (BaseRow row in Rows_)
                    if (row.Name == name)
                        return row;
                return null;
            }
        }

        public void Add(BaseRow row)
        {
            Insert(row, Rows_.Count);
        }

        /// <summary>
        /// Puts the row at the index (clipped to the ends), taking it out of any other collection.
        /// </summary>
        public void Insert(BaseRow row, int index)
        {
            if (row.Collection != null)
                row.Collection.Remove(row);
            Rows_.Insert(Math.Max(0, Math.Min(index, Rows_.Count)), row);
            row.Collection = this;
            Changed();
        }

        public void Clear()
        {
            foreach (BaseRow row in Rows_)
                row.Collection = null;
            Rows_.Clear();
            Changed();
        }

        public IEnumerator GetEnumerator()
        {
            return Rows_.GetEnumerator();
        }

        internal BaseRow OwnerRow
        {
            get { return OwnerRow_; }
        }

        internal VGridControl Grid
        {
            get { return Grid_ ?? (OwnerRow_ == null ? null : OwnerRow_.Grid); }
        }

        internal List<BaseRow> List
        {
            get { return Rows_; }
        }

        internal int IndexOf(BaseRow row)
        {
            return Rows_.IndexOf(row);
        }

        private void Remove(BaseRow row)
        {
            Rows_.Remove(row);
            row.Collection = null;
            Changed();
        }

        private void Changed()
        {
            VGridControl grid = Grid;
            if (grid != null)
                grid.OnRowsChanged();
        }
    }
}

namespace DevExpress.XtraVerticalGrid.Events
{
    /// <summary>
    /// The newly focused row (null when the grid has none) and the one before.
    /// </summary>
    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(BaseRow row, BaseRow oldRow)
        {
            Row = row;
            OldRow = oldRow;
        }

        public BaseRow Row { get; private set; }

        public BaseRow OldRow { get; private set; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    /// <summary>
    /// What changed in a row; Value is raised when the user edited the value.
    /// </summary>
    public enum RowChangeTypeEnum
    {
        Value
    }

    public class RowChangedEventArgs : EventArgs
    {
        public RowChangedEventArgs(BaseRow row, RowChangeTypeEnum changeType)
        {
            Row = row;
            ChangeType = changeType;
        }

        public BaseRow Row { get; private set; }

        public RowChangeTypeEnum ChangeType { get; private set; }

        public RowProperties Properties
        {
            get { return Row.Properties; }
        }
    }

    public delegate void RowChangedEventHandler(object sender, RowChangedEventArgs e);
}
