// Stand-in for DevExpress.XtraEditors.CheckedListBoxControl, written from the project's callers:
// a list of items with check boxes, shown through a Windows Forms CheckedListBox. The item list
// and check states live here; ItemChecking is raised before and ItemCheck after a state changes,
// whether the user clicked or code called SetItemChecked.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class CheckedListBoxControl : Control, ISupportInitialize
    {
        private readonly CheckedListBox List_ = new CheckedListBox();
        private readonly CheckedListBoxItemCollection Items_ = new CheckedListBoxItemCollection();
        private bool Updating_;

        public CheckedListBoxControl()
        {
            List_.Dock = DockStyle.Fill;
            List_.IntegralHeight = false;
            List_.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(List_ItemCheck);
            Controls.Add(List_);
            Items_.ListChanged += new ListChangedEventHandler(Items_ListChanged);
        }

        #region Properties

        public CheckedListBoxItemCollection Items
        {
            get { return Items_; }
        }

        public bool CheckOnClick
        {
            get { return List_.CheckOnClick; }
            set { List_.CheckOnClick = value; }
        }

        public int ItemHeight
        {
            get { return List_.ItemHeight; }
            set { List_.ItemHeight = value; }
        }

        /// <summary>
        /// Indices of the checked items, in list order.
        /// </summary>
        public IList<int> CheckedIndices
        {
            get
            {
                List<int> result = new List<int>();
                for (int i = 0; i < Items_.Count; i++)
                    if (Items_[i].Checked)
                        result.Add(i);
                return result;
            }
        }

        /// <summary>
        /// Values of the checked items, in list order.
        /// </summary>
        public IList<object> CheckedItems
        {
            get
            {
                List<object> result = new List<object>();
                foreach (CheckedListBoxItem item in Items_)
                    if (item.Checked)
                        result.Add(item.Value);
                return result;
            }
        }

        #endregion

        #region Events

        public event ItemCheckingEventHandler ItemChecking;

        public event DevExpress.XtraEditors.Controls.ItemCheckEventHandler ItemCheck;

        #endregion

        /// <summary>
        /// Checks or unchecks an item; nothing is raised when the state stays the same.
        /// </summary>
        public void SetItemChecked(int index, bool value)
        {
            CheckedListBoxItem item = Items_[index];
            if (item.Checked == value)
                return;
            if (ItemChecking != null)
                ItemChecking(this, new ItemCheckingEventArgs(index));
            item.Checked = value;
            Updating_ = true;
            try { List_.SetItemChecked(index, value); }
            finally { Updating_ = false; }
            if (ItemCheck != null)
                ItemCheck(this, new DevExpress.XtraEditors.Controls.ItemCheckEventArgs(index, value ? CheckState.Checked : CheckState.Unchecked));
        }

        #region ISupportInitialize

        public void BeginInit()
        {
            SuspendLayout();
        }

        public void EndInit()
        {
            ResumeLayout();
        }

        #endregion

        /// <summary>
        /// A click of the user is undone in the inner list and replayed through SetItemChecked once
        /// the list has finished its own handling, so the events see the new state.
        /// </summary>
        private void List_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            if (Updating_)
                return;
            int index = e.Index;
            bool value = e.NewValue == CheckState.Checked;
            e.NewValue = e.CurrentValue;
            BeginInvoke(new MethodInvoker(delegate
            {
                if (index < Items_.Count)
                    SetItemChecked(index, value);
            }));
        }

        private void Items_ListChanged(object sender, ListChangedEventArgs e)
        {
            Updating_ = true;
            try
            {
                List_.Items.Clear();
                foreach (CheckedListBoxItem item in Items_)
                    List_.Items.Add(item, item.Checked);
            }
            finally { Updating_ = false; }
        }
    }
}
