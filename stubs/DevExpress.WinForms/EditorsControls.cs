// Stand-in for DevExpress.XtraEditors.Controls (border and text styles, editor buttons, combo and
// checked list items, item check events), written from the project's callers.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>
    /// Border of an editor or grid; every style draws a plain single line here.
    /// </summary>
    public enum BorderStyles
    {
        Default,
        Simple
    }

    /// <summary>
    /// Standard lets the user type; DisableTextEditor and HideTextEditor make the text read-only,
    /// so a value can only be picked from the drop-down.
    /// </summary>
    public enum TextEditStyles
    {
        Standard,
        DisableTextEditor,
        HideTextEditor
    }

    /// <summary>
    /// What an editor button shows and does: Combo opens the drop-down, SpinUp and SpinDown step
    /// the value.
    /// </summary>
    public enum ButtonPredefines
    {
        Combo,
        SpinUp,
        SpinDown
    }

    /// <summary>
    /// A button at the right edge of an editor.
    /// </summary>
    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; private set; }
    }

    /// <summary>
    /// The buttons of an editor; the editor redraws them on every change.
    /// </summary>
    public class EditorButtonCollection : Collection<EditorButton>
    {
        internal event EventHandler Changed;

        public void AddRange(EditorButton[] buttons)
        {
            foreach (EditorButton button in buttons)
                Add(button);
        }

        protected override void InsertItem(int index, EditorButton item)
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

    /// <summary>
    /// The items of a combo box.
    /// </summary>
    public class ComboBoxItemCollection : Collection<object>
    {
        public void AddRange(object[] items)
        {
            foreach (object item in items)
                Add(item);
        }
    }

    /// <summary>
    /// One entry of a checked list: its value and whether it is checked.
    /// </summary>
    public class CheckedListBoxItem
    {
        internal CheckedListBoxItem(object value, bool isChecked)
        {
            Value = value;
            Checked = isChecked;
        }

        public object Value { get; private set; }

        internal bool Checked { get; set; }

        public override string ToString()
        {
            return Value == null ? "" : Value.ToString();
        }
    }

    /// <summary>
    /// The entries of a checked list; ListChanged tells of each addition and of clearing.
    /// </summary>
    public class CheckedListBoxItemCollection : Collection<CheckedListBoxItem>
    {
        public event ListChangedEventHandler ListChanged;

        public void Add(object value, bool isChecked)
        {
            Add(new CheckedListBoxItem(value, isChecked));
        }

        protected override void InsertItem(int index, CheckedListBoxItem item)
        {
            base.InsertItem(index, item);
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        internal void OnListChanged(ListChangedEventArgs e)
        {
            if (ListChanged != null)
                ListChanged(this, e);
        }
    }

    /// <summary>
    /// Raised after an item of a checked list changed its check state.
    /// </summary>
    public class ItemCheckEventArgs : EventArgs
    {
        public ItemCheckEventArgs(int index, CheckState state)
        {
            Index = index;
            State = state;
        }

        public int Index { get; private set; }

        public CheckState State { get; private set; }
    }

    public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);

    /// <summary>
    /// Raised before an item of a checked list changes its check state.
    /// </summary>
    public class ItemCheckingEventArgs : EventArgs
    {
        public ItemCheckingEventArgs(int index)
        {
            Index = index;
        }

        public int Index { get; private set; }
    }

    public delegate void ItemCheckingEventHandler(object sender, ItemCheckingEventArgs e);
}
