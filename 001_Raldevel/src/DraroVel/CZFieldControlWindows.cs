using System.Windows.Forms;

namespace DraroVel
{
    /**
    *   @ingroup ZLibGUIDraroVel
    *   @brief A wrapped version of .NET controls.
    *
    *   CZFieldControlWindows is a wrapper class that handles the standard .NET controls.
    */

    public class CZFieldControlWindows : CZFieldControl
    {
        TextBox             Control_;
        /// <summary>
        /// Tracks focus on its own: it is set on Enter and cleared on Validating, and both are
        /// skipped while ReadOnly.
        /// </summary>
        bool                IsEdited_ = false;                      //  Virtual focus by class

        public CZFieldControlWindows(TextBox control) : base(control)
        {
            // The handlers below are per instance, so other handlers the form adds to the same
            // TextBox keep working.
            Control_ = control;

            // NOTE: Not static to allow other TextBox event handlers in Forms

            Control_.TextChanged += new System.EventHandler(Control__TextChanged);
            Control_.Validating += new System.ComponentModel.CancelEventHandler(Control__Validating);
            Control_.Enter += new System.EventHandler(Control__Enter);
            Control_.DoubleClick += new System.EventHandler(Control__DoubleClick);
            Control_.KeyDown += new System.Windows.Forms.KeyEventHandler(Control__KeyDown);
        }

        public override string Text                     { get { return Control_.Text; } set { Control_.Text = value; } }

        /// <summary>
        /// Get returns a new CZStyle each time; changing it does not touch the control. A null set
        /// is ignored.
        /// </summary>
        public override CZStyle Style
        {
            get { return new CZStyle(Control_.BackColor, Control_.ForeColor, Control_.Font); }

            set
            {
                if (value != null)
                {
                    Control_.BackColor = value.BackColor;
                    Control_.ForeColor = value.ForeColor;
                    Control_.Font = value.Font;
                }
            }
        }

        public override bool IsEdited
        {
            get                         { return IsEdited_; }
        }

        public override void Select(int start, int length)
        {
            Control_.Select(start, length);
        }
        //
        //

        public override void LostFocus()
        {
            //  NOTE: One possibility is to move the focus to the first parent of type button of the ButtonControl_
            //  This means that Text controls are loosing everything when they loose the focus
            //  However, one complication is that WE NEED A REFERENCE TO BUTTONCONTROL_ OR TO ITS REFERENCE FORM
            //  Currently this facility does not exist. Therefore we simply move the focus to the first Button on the Form.

            foreach (Control control in Control_.FindForm().Controls)  if (control.GetType() == typeof(Button))  control.Focus();
        }

        //
        //  END OF IControlWrapper implementation
        //
        //

        event System.EventHandler Focus_;
        /// <summary>
        /// Private backing events, so the public overrides can forward subscriptions and raise them
        /// with this wrapper as sender.
        /// </summary>
        event System.EventHandler FocusLost_;
        event System.EventHandler TextChanged_;
        event System.Windows.Forms.KeyEventHandler KeyDown_;

        public override event System.EventHandler Focus { add { Focus_ += value; } remove { Focus_ -= value;} }
        public override event System.EventHandler FocusLost { add {FocusLost_ += value;} remove {FocusLost_ -= value;} }
        public override event System.EventHandler TextChanged { add {TextChanged_ += value;} remove {TextChanged_ -= value;} }
        public override event System.Windows.Forms.KeyEventHandler KeyDown { add { KeyDown_ += value; } remove { KeyDown_ -= value; } }

        /// <summary>
        /// IsEdited_ is set before subscribers run, so they already see the new state.
        /// </summary>
        protected override void OnFocus()                       { IsEdited_ = true; if (Focus_ != null)        Focus_(this, new System.EventArgs()); }
        protected override void OnFocusLost()                   { IsEdited_ = false; if (FocusLost_ != null)     FocusLost_(this, new System.EventArgs()); }

        protected override void OnTextChanged()                 { if (TextChanged_ != null)  TextChanged_(this, new System.EventArgs()); }
        protected override void OnKeyDown(KeyEventArgs e)       { if (KeyDown_ != null)  KeyDown_(this, e); }

        //
        //

        private void Control__Validating(object sender, System.ComponentModel.CancelEventArgs e)   { if (!Control_.ReadOnly)   OnFocusLost(); }
        private void Control__Enter(object sender, System.EventArgs e)                              { if (!Control_.ReadOnly)   OnFocus(); }
        private void Control__DoubleClick(object sender, System.EventArgs e)                        { Control_.SelectAll(); }
        private void Control__TextChanged(object sender, System.EventArgs e)                        { OnTextChanged(); }
        private void Control__KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)           { OnKeyDown(e); }

    } // class
}
