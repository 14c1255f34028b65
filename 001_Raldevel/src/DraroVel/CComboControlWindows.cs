/*
 * Wraps a WinForms ComboBox as a CComboControl that shows a fixed pick list and exposes its
 * selection as one-element arrays. The setters for the item list and the selection go through
 * private methods. When InvokeRequired is true, each of these methods calls itself again through
 * Invoke, so a caller on another thread gets the same result as one on the control's thread. The
 * Changed event reports the selected item only when the user commits a choice.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;

namespace DraroVel
{
    public class CComboControlWindows : CComboControl
    {
        private ComboBox Control_;

        public CComboControlWindows(ComboBox comboBox)
            : base(comboBox)
        {
            Control_ = comboBox;
            // DropDownList style blocks free text entry, so SelectedItem is either one of Items or
            // null.
            this.Control_.DropDownStyle = ComboBoxStyle.DropDownList;
            // SelectionChangeCommitted is raised for user choices, not for SelectedIndex
            // assignments in code, so the automatic selection in SetAllItems does not fire
            // Changed.
            Control_.SelectionChangeCommitted += new EventHandler(Control_ValueChanged);
        }
        #region Mathods
        public override ICollection AllItems
        {
            get
            {
                return Control_.Items;
            }
            set
            {
                SetAllItems(value);
            }
        }
        private void SetAllItems(ICollection value)
        {
            if (InvokeRequired)
            {
                SetAllItemsDelegate d = new SetAllItemsDelegate(SetAllItems);
                Invoke(d, new object[] { value});
            }
            else
            {
                Control_.Items.Clear();

                // A null or empty list leaves the box cleared and disabled; any later list with
                // items enables it again.
                if (value == null || value.Count == 0)
                {
                    Control_.Enabled = false;
                }
                else
                {
                    Control_.Enabled = true;
                    // Copied into an array so any ICollection type can be added.
                    object[] items = new object[value.Count];
                    value.CopyTo(items, 0);
                    Control_.Items.AddRange(items);
                    // The first item is selected each time a non-empty list is loaded; e.g.
                    // loading {A, B} leaves SelectedIndex 0 and SelectedItem A.
                    Control_.SelectedIndex = 0;
                }
            }
        }
        public override int[] SelectedIndices
        {
            get
            {
                // The single element is -1 when nothing is selected.
                int[] result = { Control_.SelectedIndex };
                return result;
            }
            set
            {
                SetSelectedIndices(value);
            }
        }
        private void SetSelectedIndices(int[] value)
        {
            if (InvokeRequired)
            {
                SetSelectedIndicesDelegate d = new SetSelectedIndicesDelegate(SetSelectedIndices);
                Invoke(d, new object[] {value});
            }
            else
            {
                // Only the first index is used and a null or empty array leaves the selection
                // unchanged; an index outside the list makes the ComboBox throw.
                if (value == null || value.Length == 0)
                    return;
                Control_.SelectedIndex = value[0];
            }
        }
        public override ICollection SelectedItems
        {
            get
            {
                // The single element is null when nothing is selected.
                object[] result = { Control_.SelectedItem };
                return result;
            }
            set
            {
                SetSelectedItems(value);
            }
        }

        private void SetSelectedItems(ICollection value)
        {
            if (InvokeRequired)
            {
                SetAllItemsDelegate d = new SetAllItemsDelegate(SetSelectedItems);
                Invoke(d, new object[] { value });
            }
            else
            {
                object[] values;
                // Null or empty input is ignored; otherwise only the first element of the
                // collection is applied as the selection.
                if (value == null || value.Count == 0) return;
                values = new object[value.Count];
                value.CopyTo(values, 0);
                Control_.SelectedItem = values[0];
            }
        }
        public override event ComboControlHandler Changed;

        #endregion

        #region   Events

            private void Control_ValueChanged(Object sender, EventArgs e) 
            {
                // Subscribers receive the newly committed item; nothing happens when no one is
                // subscribed.
                if (Changed != null)
                    Changed(Control_.SelectedItem);
            }
        #endregion
    }
}
