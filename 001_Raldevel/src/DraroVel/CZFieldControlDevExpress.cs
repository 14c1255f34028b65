/*
 * Adapts input controls to one field interface that reports focus, focus loss, text changes and
 * keys, and tracks whether the field is being edited. CZFieldControlDevExpress wraps a DevExpress
 * TextEdit and turns its Enter and Validating events into focus and focus-lost notifications,
 * which it skips while the editor is read-only. CFieldControlCell does the same for one cell of a
 * C1FlexGrid, found by column name and either a row object or a row name read from column 0. A
 * cell adapter listens to editing events for the whole grid, so each of its handlers first checks
 * that the event concerns its own cell.
 */
using System;
using System.Windows.Forms;
#pragma warning disable 1591
namespace DraroVel
{
    /// <summary>
    /// Only for DevExpress TextBox. For other controls implement event subscribers.
    /// </summary>
    public class CZFieldControlDevExpress: CZFieldControl
    {
        /// <summary>
        /// True from Enter until Validating on an editable control, and read back through IsEdited.
        /// </summary>
        private bool IsEdited_ = false;

        private DevExpress.XtraEditors.TextEdit Control_;

        public CZFieldControlDevExpress(
            DevExpress.XtraEditors.TextEdit control)
            : base(control)
        {
            Control_ = control;

            // These handlers feed the protected On methods below, which raise this object's own
            // events with this wrapper as sender.
            Control_.TextChanged += new EventHandler(Control__TextChanged);
            Control_.Validating += new System.ComponentModel.CancelEventHandler(Control__Validating);
            Control_.Enter += new EventHandler(Control__Enter);
            Control_.DoubleClick += new EventHandler(Control__DoubleClick);
            Control_.KeyDown += new KeyEventHandler(Control__KeyDown);
        }

        #region IZControl Members

        public override string Text
        {
            get
            {
                return Control_.Text;
            }
            set
            {
                Control_.Text = value;
            }
        }

        public override CZStyle Style
        {
            get
            {
                // A new style object is built from the control's current colors and font on each
                // read.
                return new CZStyle(
                    Control_.BackColor,
                    Control_.ForeColor,
                    Control_.Font);
            }

            set
            {
                // A null style is ignored and leaves the control unchanged.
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
            get
            {
                return IsEdited_;
            }
        }

        public override void Select(int start, int length)
        {
            Control_.Select(start, length);
        }

        public override void LostFocus()
        {
            // Moves focus away by focusing, in turn, each control in the form's top-level
            // collection whose exact type is Button, so the last such button ends up focused.
            // Buttons inside containers or of derived types are skipped, and the control must be
            // on a form because FindForm is used directly.
            foreach (Control ctrl in Control_.FindForm().Controls)
            {
                if (ctrl.GetType() == typeof(Button))
                {
                    ctrl.Focus();
                }
            }     
        }

        public override event EventHandler Focus;

        public override event EventHandler FocusLost;

        public override event EventHandler TextChanged;

        public override event KeyEventHandler KeyDown;

        #endregion

        /// <summary>
        /// Raises the Focus event
        /// </summary>
        protected override void OnFocus()
        {
            // The flag is set before listeners run, so Focus handlers already see IsEdited as
            // true.
            IsEdited_ = true;

            if (Focus != null)
            {
                Focus(this, new EventArgs());
            }
        }

        protected override void OnFocusLost()
        {
            // The flag is cleared before FocusLost handlers run, so they see IsEdited as false.
            IsEdited_ = false;
        
            if (FocusLost != null)
            {
                FocusLost(this, new EventArgs());
            }
        }

        protected override void OnTextChanged()
        {
            if (TextChanged != null)
            {
                TextChanged(this, new EventArgs());
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (KeyDown != null)
            {
                KeyDown(this, e);
            }
        }

        void Control__Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Read-only editors report no focus changes, so IsEdited stays false for them.
            if (!Control_.Properties.ReadOnly)
            {
                OnFocusLost();
            }
        }

        void Control__Enter(object sender, EventArgs e)
        {
            if (!Control_.Properties.ReadOnly)
            {
                OnFocus();
            }
        }

        void Control__DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking selects the whole text.
            Control_.SelectAll();
        }

        void Control__TextChanged(object sender, EventArgs e)
        {
            OnTextChanged();
        }

        void Control__KeyDown(object sender, KeyEventArgs e)
        {
            // The same KeyEventArgs object is passed on, so a listener that sets Handled affects
            // the TextEdit's own key event.
            OnKeyDown(e);
        }
    }

    public class CFieldControlCell : IFieldControl
    {
        /// <summary>
        /// Used only when no row object was given. If it stays empty as well, Row resolves to null.
        /// </summary>
        private string RowName_ = "";

        private C1.Win.C1FlexGrid.Row Row_ = null;

        private string ColumnName_ = "";

        private C1.Win.C1FlexGrid.C1FlexGrid FlexGrid_;

        private bool IsEdited_;

        public CFieldControlCell(C1.Win.C1FlexGrid.C1FlexGrid flexGrid,
            C1.Win.C1FlexGrid.Row Row, string ColumnName)
        {
            FlexGrid_ = flexGrid;
            Row_ = Row;
            ColumnName_ = ColumnName;

            // Both constructors attach to the grid's editing events at once, and Unsubscribe
            // detaches them.
            Subscribe();
        }

        public CFieldControlCell(C1.Win.C1FlexGrid.C1FlexGrid flexGrid,
            string rowName, string columnName)
        {
            FlexGrid_ = flexGrid;
            RowName_ = rowName;
            ColumnName_ = columnName;

            Subscribe();
        }

        public C1.Win.C1FlexGrid.C1FlexGrid FlexGrid
        {
            get
            {
                return FlexGrid_;
            }
        }

        public C1.Win.C1FlexGrid.Row Row
        {
            get
            {
                // A row object given at construction wins. Otherwise the row is searched by name
                // again on every read.
                if (Row_ != null)
                {
                    return Row_;
                }
                else
                {
                    if (RowName_ != "")
                    {
                        foreach (C1.Win.C1FlexGrid.Row row in FlexGrid.Rows)
                        {
                            // A null value in column 0 is read as an empty name.
                            string s = Convert.ToString(row[0]);

                            // The first row whose column 0 text equals RowName matches. For
                            // example, RowName "Total" finds the row showing "Total" in its first
                            // column. No match returns null.
                            if (s == RowName_)
                            {
                                return row;
                            }
                        }
                    }
                    
                    return null;
                }
            }
        }

        public string RowName
        {
            get
            {
                return RowName_;
            }
        }

        public string ColumnName
        {
            get
            {
                return ColumnName_;
            }
        }

        protected bool IsThisCell(int Row, int Column)
        {
            // A cell matches only when the column's Name equals ColumnName and the resolved row
            // has the given index. If the row cannot be found, nothing matches.
            if (FlexGrid.Cols[Column].Name == ColumnName &&
                this.Row != null &&
                this.Row.Index == Row)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #region IZControl Members

        public Control Control
        {
            get
            {
                return FlexGrid;
            }
        }

        public string Text
        {
            get
            {
                string s;
                // While the grid has an open editor, the text comes from that editor. Otherwise
                // the cell's display value is read, which needs Row to resolve because its Index
                // is used.
                if (FlexGrid.Editor != null)
                {
                    s = FlexGrid.Editor.Text;
                }
                else
                {
                    s = FlexGrid.GetDataDisplay(Row.Index, ColumnName);    
                }

                return s;
            }
            set
            {
                // Writing follows the same split: text goes into the open editor, or straight into
                // the cell's data.
                if (FlexGrid.Editor != null)
                {
                    FlexGrid.Editor.Text = value;
                }
                else
                {
                    FlexGrid.SetData(Row.Index, ColumnName, value, false);
                }
            }
        }

        public CZStyle Style
        {
            get
            {
                // This adapter has no style: reads return null and writes are ignored.
                return null;
            }

            set
            {
                
            }
        }

        public void Select(int Start, int Length)
        {
            // Selection applies only while an editor is open, and that editor is used as a
            // TextBox.
            if (FlexGrid.Editor != null)
            {
                TextBox ebTest = (TextBox)FlexGrid.Editor;
                ebTest.Select(Start, Length);
            }
        }

        public void LoseFocus()
        {
            // Moves focus the same way as the TextEdit wrapper: each top-level Button on the
            // grid's form is focused in turn.
            foreach (Control ctrl in FlexGrid.FindForm().Controls)
            {
                if (ctrl.GetType() == typeof(Button))
                {
                    ctrl.Focus();
                }
            }         
        }

        public bool IsEdited
        {
            get
            {
                return IsEdited_;
            }
        }

        #endregion

        protected void Subscribe()
        {
            if (FlexGrid != null)
            {
                // These handlers fire for every cell of the grid, so each one filters with
                // IsThisCell. The KeyDown event is raised from the grid's KeyUpEdit event.
                FlexGrid.SetupEditor += new C1.Win.C1FlexGrid.RowColEventHandler(FlexGrid_SetupEditor);
                FlexGrid.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(FlexGrid_ValidateEdit);
                FlexGrid.KeyUpEdit += new C1.Win.C1FlexGrid.KeyEditEventHandler(FlexGrid_KeyDownEdit);
            }
        }

        protected void Unsubscribe()
        {
            if (FlexGrid != null)
            {
                // A new delegate for the same method and target removes the earlier one, so this
                // undoes Subscribe. Removing a handler that is not attached has no effect.
                FlexGrid.SetupEditor -= new C1.Win.C1FlexGrid.RowColEventHandler(FlexGrid_SetupEditor);
                FlexGrid.ValidateEdit -= new C1.Win.C1FlexGrid.ValidateEditEventHandler(FlexGrid_ValidateEdit);
                FlexGrid.KeyUpEdit -= new C1.Win.C1FlexGrid.KeyEditEventHandler(FlexGrid_KeyDownEdit);
            }
        }

        #region IZControl Members

        public event EventHandler Focus;

        public event EventHandler FocusLost;

        public event EventHandler TextChanged;
 
        public event KeyEventHandler KeyDown;

        #endregion

        protected void OnFocus()
        {
            if (Focus != null)
            {
                Focus(this, new EventArgs());
            }
        }

        protected void OnFocusLost()
        {
            if (FocusLost != null)
            {
                FocusLost(this, new EventArgs());
            }
        }

        protected void OnTextChanged()
        {
            if (TextChanged != null)
            {
                TextChanged(this, new EventArgs());
            }
        }

        protected void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            if (KeyDown != null)
            {
                KeyDown(this, e);
            }
        }

        private void FlexGrid_SetupEditor(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (IsThisCell(e.Row, e.Col))
            {
                // Editing starts when the grid opens an editor on this cell. IsEdited is set
                // before Focus is raised.
                IsEdited_ = true;

                OnFocus();

                TextBox ebTextBox = FlexGrid.Editor as TextBox;

                if (ebTextBox != null)
                {
                    // The whole text is selected only when the editor is a TextBox. Other editors
                    // are left as they are.
                    ebTextBox.SelectAll();
                }
            }
        }

        void FlexGrid_ValidateEdit(object sender, C1.Win.C1FlexGrid.ValidateEditEventArgs e)
        {
            if (IsThisCell(e.Row, e.Col))
            {
                // Validating the edit ends the editing state and raises FocusLost. The edit's
                // Cancel flag is not touched here.
                IsEdited_ = false;

                OnFocusLost();
            }
        }

        void FlexGrid_KeyDownEdit(object sender, C1.Win.C1FlexGrid.KeyEditEventArgs e)
        {
            if (IsThisCell(e.Row, e.Col))
            {
                // A new KeyEventArgs is built from the key data, so a listener that sets Handled
                // does not change the grid's own event.
                System.Windows.Forms.KeyEventArgs args = new KeyEventArgs(e.KeyData);

                OnKeyDown(args);
            }            
        }
    }
}
