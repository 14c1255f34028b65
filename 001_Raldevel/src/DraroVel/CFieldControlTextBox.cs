using System;
using System.Windows.Forms;

namespace DraroVel
{
    /// <summary>
    /// IFieldControl over a standard TextBox: text, colours and font, focus, typing and keys.
    /// </summary>
    public class CFieldControlTextBox : IFieldControl
    {
        #region Private fields

        private TextBox TextBox_;
        /// <summary>
        /// Set on Enter and cleared on Validating; both are skipped while the box is ReadOnly.
        /// </summary>
        private bool IsEdited_ = false;

        #endregion

        public CFieldControlTextBox(TextBox textBox)
        {
            TextBox_ = textBox;
            Subscribe();
        }

        #region Properties

        public TextBox TextBox
        {
            get { return TextBox_; }
        }

        #endregion

        #region IFieldControl Members

        public Control Control
        {
            get { return TextBox_; }
        }

        public string Text
        {
            get { return TextBox_.Text; }
            set { TextBox_.Text = value; }
        }

        /// <summary>
        /// Get returns a new CZStyle with the box's colours and font; a null set is ignored.
        /// </summary>
        public CZStyle Style
        {
            get { return new CZStyle(TextBox_.BackColor, TextBox_.ForeColor, TextBox_.Font); }
            set
            {
                if (value != null)
                {
                    TextBox_.BackColor = value.BackColor;
                    TextBox_.ForeColor = value.ForeColor;
                    TextBox_.Font = value.Font;
                }
            }
        }

        public event EventHandler Focus;
        public event EventHandler FocusLost;
        public event EventHandler TextChanged;
        public event KeyEventHandler KeyDown;

        public bool IsEdited
        {
            get { return IsEdited_; }
        }

        public void Select(int Start, int Length)
        {
            TextBox_.Select(Start, Length);
        }

        /// <summary>
        /// Moves the focus to the buttons of the form, as the other field controls do.
        /// </summary>
        public void LoseFocus()
        {
            Form form = TextBox_.FindForm();
            if (form == null) return;
            foreach (Control control in form.Controls)
            {
                if (control is Button)
                {
                    control.Focus();
                }
            }
        }

        #endregion

        #region Events

        private void Subscribe()
        {
            TextBox_.Enter += new EventHandler(TextBox__Enter);
            TextBox_.Validating += new System.ComponentModel.CancelEventHandler(TextBox__Validating);
            TextBox_.TextChanged += new EventHandler(TextBox__TextChanged);
            TextBox_.KeyDown += new KeyEventHandler(TextBox__KeyDown);
        }

        private void TextBox__Enter(object sender, EventArgs e)
        {
            if (TextBox_.ReadOnly) return;
            IsEdited_ = true;
            if (Focus != null) Focus(this, EventArgs.Empty);
        }

        private void TextBox__Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (TextBox_.ReadOnly) return;
            IsEdited_ = false;
            if (FocusLost != null) FocusLost(this, EventArgs.Empty);
        }

        private void TextBox__TextChanged(object sender, EventArgs e)
        {
            if (TextChanged != null) TextChanged(this, EventArgs.Empty);
        }

        private void TextBox__KeyDown(object sender, KeyEventArgs e)
        {
            if (KeyDown != null) KeyDown(this, e);
        }

        #endregion
    }
}
