/*
 * Adapts a check box, through a CZCheckBoxControl wrapper, to the CZControl contract. Value reads
 * and writes the checked state as a bool, and Changed is raised when the checked state changes
 * while the control has focus. Plain Control and CheckBox inputs are first wrapped by the shared
 * CZCheckBoxFactory.
 */
using System;
using System.Windows.Forms;

namespace DraroVel
{
    public class CZCheckBox : CZControl
    {
        private CZCheckBoxControl ZCheckBoxControl_;

        public CZCheckBox(CZCheckBoxControl zCheckBoxControl)
            : base(zCheckBoxControl.Control)
        {
            ZCheckBoxControl_ = zCheckBoxControl;
            // Subscribe runs after the wrapper field is set, because it needs that field.
            Subscribe();
        }

        public CZCheckBox(Control control) : this(CZCheckBoxFactory.Instance.CreateZCheckBoxControl(control)) { }
        public CZCheckBox(CheckBox checkBox) : this(CZCheckBoxFactory.Instance.CreateZCheckBoxControl(checkBox)) { }

        public override object Value
        {
            get
            {
                return ZCheckBoxControl_.IsChecked;
            }
            set
            {
                // Rejects anything but a boxed bool, including null.
                if (!(value is bool)) throw new ArgumentException("Only bool values are accepted.");
                ZCheckBoxControl_.IsChecked = (bool)value;
            }
        }

        public CZCheckBoxControl ZCheckBoxControl { get { return ZCheckBoxControl_; } }

        protected override void Subscribe()
        {
            if (ZCheckBoxControl_ != null)
                ZCheckBoxControl_.CheckedChanged += new EventHandler(CheckBox_CheckedChanged);
        }

        protected override void UnSubscribe()
        {
            if (ZCheckBoxControl_ != null)
                ZCheckBoxControl_.CheckedChanged -= new EventHandler(CheckBox_CheckedChanged);
        }

        private void CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Only changes made while the control is focused, typically by the user, raise
            // Changed; setting Value from code on an unfocused control does not.
            if (ZCheckBoxControl_.Control.Focused)
                OnChanged();
        }
    }
}
