/*
 * Wraps a DevExpress ComboBoxEdit as a CComboControl that works as a drop-down list with no free
 * text entry. Each setter first checks InvokeRequired and, when needed, re-runs itself through the
 * base Invoke. On the control's thread, a setter detaches the SelectedValueChanged handler,
 * changes the items or the selection, then reattaches the handler. As a result, Changed is raised
 * only for selection changes that do not come through these setters. Changed carries the single
 * currently selected item.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;


namespace DraroVel
{
	/// <summary>
	/// Summary description for CComboControlDevExpress.
	/// </summary>
	public class CComboControlDevExpress : CComboControl
	{
		// Internal members:
		private ComboBoxEdit Control_;

		// --------------------------------------
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="comboBox">The inner combo box.</param>

		public CComboControlDevExpress (ComboBoxEdit comboBox) : base (comboBox)
		{
			Control_ = comboBox;

			//. Set the edit mode of the self-defined combo box to "dropdown list".
			Control_.Properties.Buttons.Clear ();
			Control_.Properties.Buttons.Add (new EditorButton (DevExpress.XtraEditors.Controls.ButtonPredefines.Combo));
			Control_.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;

			// Saves the position, moves the control far off-screen and shrinks the popup to one
			// row. It then adds ten placeholder items, opens the popup and cancels it once.
			// Afterwards the items are cleared, the popup is made sizeable again with 7 rows, and
			// the position is put back, so the control ends with no items.
			int tmpLeft = Control_.Left;
			int tmpTop = Control_.Top;

			Control.Left = - 10000;
			Control.Top = - 10000;

			Control_.Properties.PopupSizeable = false;
			Control_.Properties.DropDownItemHeight = 1;
			Control_.Properties.DropDownRows = 1;

			Control_.Properties.Items.AddRange(new object[]{1,1,1,1,1,1,1,1,1,1});
			Control_.ShowPopup();
			Control_.CancelPopup();
			Control_.Properties.Items.Clear();

			Control_.Properties.PopupSizeable = true;
			Control_.Properties.DropDownItemHeight = 0;
			Control_.Properties.DropDownRows = 7;

			Control.Left = tmpLeft;
			Control.Top = tmpTop;

			// Subscribed only after the setup above, so none of that setup raises Changed.
			Control_.SelectedValueChanged += new EventHandler (Control_ValueChanged);
		}

		public override ICollection AllItems
		{
			get { return Control_.Properties.Items; }
			set { SetAllItems (value); }
		}

		private void SetAllItems (ICollection value)
		{
			if (InvokeRequired)
			{
				SetAllItemsDelegate method = new SetAllItemsDelegate (SetAllItems);
				Invoke (method, new object[] { value });
			}
			else
			{
				Control_.SelectedValueChanged -= new EventHandler (Control_ValueChanged);
				Control_.Properties.Items.Clear ();

				if (value == null || value.Count == 0)
				{
					Control_.Enabled = false;
				}
				else
				{
					Control_.Enabled = true;
					// Copied into an array so any ICollection type can be added.
					object[] items = new object [value.Count];
					value.CopyTo (items, 0);
					Control_.Properties.Items.AddRange (items);
					// The first item is selected before the handler is reattached, so loading
					// items never raises Changed. A null or empty collection instead disables the
					// control and leaves it with no items.
					Control_.SelectedIndex = 0;
					Control_.SelectedValueChanged += new EventHandler (Control_ValueChanged);
				}
			}
		}

		public override int[] SelectedIndices
		{
			// Reports only the single current SelectedIndex, wrapped in a one-element array.
			get { return new int[] { Control_.SelectedIndex }; }
			set { SetSelectedIndices (value); }
		}

		private void SetSelectedIndices (int[] value)
		{
			if (InvokeRequired)
			{
				SetSelectedIndicesDelegate method = new SetSelectedIndicesDelegate (SetSelectedIndices);
				Invoke (method, new object[] { value });
			}
			else
			{
				if (value == null || value.Length == 0)
					return;

				Control_.SelectedValueChanged -= new EventHandler (Control_ValueChanged);
				// Only the first requested index is applied and any further entries are ignored. A
				// null or empty array returns early and leaves the selection as it was.
				Control_.SelectedIndex = value [0];
				Control_.SelectedValueChanged += new EventHandler (Control_ValueChanged);
			}
		}

		public override ICollection SelectedItems
		{
			get { return new object[] { Control_.SelectedItem }; }
			set { SetSelectedItems (value); }
		}

		private void SetSelectedItems (ICollection value)
		{
			if (InvokeRequired)
			{
				// SetAllItemsDelegate is reused here because its signature, a single ICollection,
				// matches this setter.
				SetAllItemsDelegate method = new SetAllItemsDelegate (SetSelectedItems);
				Invoke (method, new object[] { value });
			}
			else
			{
				if (value == null || value.Count == 0)
					return;

				Control_.SelectedValueChanged -= new EventHandler (Control_ValueChanged);
				object[] items = new object [value.Count];
				value.CopyTo (items, 0);
				Control_.SelectedItem = items [0];
				Control_.SelectedValueChanged += new EventHandler (Control_ValueChanged);
			}
		}

		public override event ComboControlHandler Changed;

		private void Control_ValueChanged (object sender, EventArgs e)
		{
			if (Changed != null)
				Changed (Control_.SelectedItem);
		}
	}
}
