using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace DraroVel
{
    /**
    *   @ingroup ZLibGUIDraroVel
    *   @brief A wrapped version of the date edit control.
    *
    *   CZFieldControlDate is a wrapper class that handles the date edit control.
    */

    public class CZFieldControlDate : CZFieldControl
    {
        DateEdit            Control_;

        bool                IsEdited_ = false;                      //  Virtual focus by class


        public CZFieldControlDate(DateEdit control) : base(control)
        {
            Control_ = control;

            // Replaces the default buttons with a single dropdown (combo) button.
            Control_.Properties.Buttons.Clear();
            Control_.Properties.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(ButtonPredefines.Combo));

            Control_.TextChanged += new System.EventHandler(Control__TextChanged);
            Control_.Validating += new System.ComponentModel.CancelEventHandler(Control__Validating);
            Control_.Enter += new System.EventHandler(Control__Enter);
            Control_.DoubleClick += new System.EventHandler(Control__DoubleClick);
            Control_.KeyDown += new System.Windows.Forms.KeyEventHandler(Control__KeyDown);
        }

        public override string Text
        {
            // Reads back the date in the short date pattern of the current culture, not the raw
            // typed text. When the editor holds no date, its text is returned as it is.
            get { return (Control_.EditValue is System.DateTime) ? Control_.DateTime.ToString("d") : Control_.Text; }

            // Text that will not parse as a date is put into the editor as it is.
            set { try  { Control_.DateTime = System.DateTime.Parse(value); }  catch { Control_.Text = value; } }
        }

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

        /// <summary>
        /// Set on Enter and cleared on Validating, with both skipped while Properties.ReadOnly.
        /// </summary>
        public override bool IsEdited
        {
            get { return IsEdited_; }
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
        event System.EventHandler FocusLost_;
        event System.EventHandler TextChanged_;
        event System.Windows.Forms.KeyEventHandler KeyDown_;

        public override event System.EventHandler Focus { add { Focus_ += value; } remove { Focus_ -= value; } }
        public override event System.EventHandler FocusLost { add { FocusLost_ += value; } remove { FocusLost_ -= value; } }
        public override event System.EventHandler TextChanged { add { TextChanged_ += value; } remove { TextChanged_ -= value; } }
        public override event System.Windows.Forms.KeyEventHandler KeyDown { add { KeyDown_ += value; } remove { KeyDown_ -= value; } }

        /// <summary>
        /// IsEdited_ changes before subscribers are notified.
        /// </summary>
        protected override void OnFocus()                       { IsEdited_ = true; if (Focus_ != null)        Focus_(this, new System.EventArgs()); }
        protected override void OnFocusLost()                   { IsEdited_ = false; if (FocusLost_ != null)     FocusLost_(this, new System.EventArgs()); }

        protected override void OnTextChanged()                 { if (TextChanged_ != null)  TextChanged_(this, new System.EventArgs()); }
        protected override void OnKeyDown(KeyEventArgs e)       { if (KeyDown_ != null)  KeyDown_(this, e); }

        //
        //

        private void Control__Validating(object sender, System.ComponentModel.CancelEventArgs e)   { if (!Control_.Properties.ReadOnly)   OnFocusLost(); }
        private void Control__Enter(object sender, System.EventArgs e)                              { if (!Control_.Properties.ReadOnly)   OnFocus(); }

        private void Control__DoubleClick(object sender, System.EventArgs e)                        { Control_.SelectAll(); }
        private void Control__TextChanged(object sender, System.EventArgs e)                        { OnTextChanged(); }
        private void Control__KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)           { OnKeyDown(e); }

    } // class
}
