/*
 * Wraps a checked combo so its popup list works as a multi-select control behind the CComboControl
 * interface. The constructor turns on multiple selection and check-on-click, then attaches
 * Control_ItemCheck. That handler keeps at least one item checked and raises Changed with the
 * clicked item's value. Each setter first moves itself onto the control's thread. It then detaches
 * the handler while it rewrites items or check states, so those writes raise no Changed event and
 * skip the at-least-one rule. UnCheckItem uses the same detach, change, reattach order.
 */
using System;
using System.Collections;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace DraroVel
{
    public class CComboCheckControl : CComboControl
    {
        /// <summary>
        /// The combo passed to the constructor, which the base class also receives; all list access
        /// goes through its PopupListControl.CheckedListBox.
        /// </summary>
        private CCheckedCombo Control_;
        public CComboCheckControl(CCheckedCombo checkedCombo): base(checkedCombo)
        {
            Control_ = checkedCombo;
            Control_.PopupListControl.MultipleSelection = true;
            Control_.PopupListControl.CheckedListBox.CheckOnClick = true;
            Control_.PopupSizeable = true;
            // Attached last, so the setup steps above raise no ItemCheck.
            Subscribe();
        }
        /// <summary>
        /// Attaches Control_ItemCheck; it is paired with UnSubscribe around each change of check
        /// states made by this class.
        /// </summary>
        private void Subscribe()
        {
            
            Control_.PopupListControl.CheckedListBox.ItemCheck += new ItemCheckEventHandler(Control_ItemCheck);
        }
        private void UnSubscribe()
        {
            Control_.PopupListControl.CheckedListBox.ItemCheck -= new ItemCheckEventHandler(Control_ItemCheck);
        }

        public override System.Collections.ICollection AllItems
        {
            // Returns the Value of each list item in list order, not the list item objects.
            get
            {
                object[] array = new object[Control_.PopupListControl.CheckedListBox.Items.Count];
                for (int i = 0; i < array.Length; i++)
                    array[i] = ((Control_.PopupListControl.CheckedListBox.Items[i])).Value;
                return array;
            }
            set
            {
                // Set from another thread, the setter runs again on the control's thread.
                if (InvokeRequired)
                {
                    Invoke(new SetAllItemsDelegate(delegate(ICollection items) { AllItems = items; }), new object[] { value });
                    return;
                }
                // Detached before clearing and refilling, so the check set on index 0 below raises
                // no Changed.
                UnSubscribe();
                Control_.PopupListControl.CheckedListBox.Items.Clear();
                // A null or empty collection leaves the list empty and disables the combo.
                if (value == null || value.Count == 0) {  
                    Control_.Enabled = false;
                }
                else{
                    Control_.Enabled = true;
                    object[] array = new object[value.Count];
                    value.CopyTo(array, 0);
                    for (int i = 0; i < array.Length; i++)
                        Control_.PopupListControl.CheckedListBox.Items.Add(array[i], false);
                    // The first item starts checked, so a freshly filled list has one selection;
                    // for items {A, B, C} only A is checked.
                    Control_.PopupListControl.CheckedListBox.SetItemChecked(0, true);
                    Subscribe();
                }

            }
        }
        public override System.Int32[] SelectedIndices
        {
            // Copies the checked positions into a new array; with items A, B, C and B, C checked
            // it returns {1, 2}.
            get
            {
                int[] array = new int[Control_.PopupListControl.CheckedListBox.CheckedIndices.Count];
                for (int i = 0; i < Control_.PopupListControl.CheckedListBox.CheckedIndices.Count; i++)
                    array[i] = Control_.PopupListControl.CheckedListBox.CheckedIndices[i];
                return array;
            }
            set
            {
                if (InvokeRequired)
                {
                    Invoke(new SetSelectedIndicesDelegate(delegate(int[] indices) { SelectedIndices = indices; }), new object[] { value });
                    return;
                }
                UnSubscribe();
                // Every item is unchecked first, so afterwards exactly the indices in value are
                // checked.
                for(int i=0;i<Control_.PopupListControl.CheckedListBox.Items.Count ;i++)
                    Control_.PopupListControl.CheckedListBox.SetItemChecked(i, false);
                if (value == null || value.Length == 0)
                {
                    // Same effect as Subscribe; with null or empty input all items stay unchecked.
                    Control_.PopupListControl.CheckedListBox.ItemCheck+= new ItemCheckEventHandler(Control_ItemCheck);
                }
                else
                {
                    for (int i = 0; i < value.Length; i++)
                        Control_.PopupListControl.CheckedListBox.SetItemChecked(value[i], true);
                    Subscribe();
                }
            }
        }
        

        public override System.Collections.ICollection SelectedItems
        {
            get
            {
                object[] array = new object[Control_.PopupListControl.CheckedListBox.CheckedItems.Count];
                for (int i = 0; i < array.Length; i++)
                    array[i] = Control_.PopupListControl.CheckedListBox.CheckedItems[i];
				return array;
            }
            set
            {
                if (InvokeRequired)
                {
                    Invoke(new SetAllItemsDelegate(delegate(ICollection items) { SelectedItems = items; }), new object[] { value });
                    return;
                }
                UnSubscribe();
                // The input is copied to an array so it can be scanned once for each list item.
                object[] array = new object[value == null ? 0 : value.Count];
                if (value != null)
                    value.CopyTo(array, 0);
                for (int i = 0; i < Control_.PopupListControl.CheckedListBox.Items.Count; i++)
                    Control_.PopupListControl.CheckedListBox.SetItemChecked(i, false);
                if (value == null||value.Count == 0)
                {
                    Control_.PopupListControl.CheckedListBox.ItemCheck += new ItemCheckEventHandler(Control_ItemCheck);
                }
                else
                {
                    for (int i = 0; i < Control_.PopupListControl.CheckedListBox.Items.Count; i++)
                        for (int j = 0; j < array.Length; j++)
                            if (Control_.PopupListControl.CheckedListBox.Items[i].Value == array[j] || Control_.PopupListControl.CheckedListBox.Items[i].Value.Equals(array[j]))
                            {
                                Control_.PopupListControl.CheckedListBox.SetItemChecked(i, true);

                                // Stops at the first match, so each list item is checked at most
                                // once, however many equal entries the input has.
                                break;
                            }
                    Subscribe();
                }
            }
        }
        
        /// <summary>
        /// Unchecks the first item whose Value matches itemValue. The handler is detached
        /// meanwhile, so no Changed is raised and the list may end with nothing checked. A value
        /// that matches nothing changes nothing.
        /// </summary>
        public void UnCheckItem(object itemValue)
        {
            UnSubscribe();
            int i = 0;
            foreach (CheckedListBoxItem item in Control_.PopupListControl.CheckedListBox.Items)
            {
 	            if (item.Value == itemValue|| item.Value.Equals (itemValue))
                {
                    Control_.PopupListControl.CheckedListBox.SetItemChecked(i, false);
                    break;
                }
                i++;
            }
            Subscribe();
        }
        /// <summary>
        /// Handler list behind Changed; add and remove are synchronized on the instance.
        /// </summary>
        private ComboControlHandler ci;
        public override event ComboControlHandler Changed
        {
            [System.Runtime.CompilerServices.MethodImpl(
                 System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]			
            add { ci += value; }
            
            [System.Runtime.CompilerServices.MethodImpl(
                 System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]			
            remove { ci -= value; }
        }
        /// <summary>
        /// This class detaches the handler during its own changes, so here it reacts to other check
        /// changes such as clicks. If no item is checked when it runs, the item at e.Index is
        /// checked again, so the last checked item cannot be cleared this way. Otherwise Changed
        /// receives that item's Value.
        /// </summary>
        private void Control_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (SelectedIndices.Length == 0)
            {
                Control_.PopupListControl.CheckedListBox.SetItemChecked(e.Index, true);
            }
            else if (ci != null) 
                ci(Control_.PopupListControl.CheckedListBox.Items[e.Index].Value);
        }
    }

}
