// Stand-in for the DevExpress.XtraEditors controls (XtraForm, SimpleButton, TextEdit, ComboBoxEdit,
// DateEdit, TimeEdit, SpinEdit, CheckEdit, ColorEdit, PopupContainerEdit, ProgressBarControl,
// GroupControl, PanelControl, PopupContainerControl), written from the project's callers. Each is
// built on the matching Windows Forms control; an editor keeps its settings in Properties (a
// repository item) and its value in EditValue.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    #region Forms and buttons

    /// <summary>
    /// A form with look-and-feel settings (kept, not drawn).
    /// </summary>
    public class XtraForm : Form
    {
        private readonly UserLookAndFeel LookAndFeel_ = new UserLookAndFeel();

        public UserLookAndFeel LookAndFeel
        {
            get { return LookAndFeel_; }
        }

        /// <summary>
        /// Mono's Form.MainMenuStrip setter fails on null, which forms set to drop their menu;
        /// null clears the form's field instead.
        /// </summary>
        public new MenuStrip MainMenuStrip
        {
            get { return base.MainMenuStrip; }
            set
            {
                System.Reflection.FieldInfo field = typeof(Form).GetField("main_menu_strip", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                if (value == null && field != null)
                    field.SetValue(this, null);
                else
                    base.MainMenuStrip = value;
            }
        }
    }

    /// <summary>
    /// A push button with look-and-feel settings (kept, not drawn).
    /// </summary>
    public class SimpleButton : Button
    {
        private readonly UserLookAndFeel LookAndFeel_ = new UserLookAndFeel();

        public UserLookAndFeel LookAndFeel
        {
            get { return LookAndFeel_; }
        }
    }

    /// <summary>
    /// A captioned group box; initialization suspends its layout.
    /// </summary>
    public class GroupControl : GroupBox, ISupportInitialize
    {
        public void BeginInit()
        {
            SuspendLayout();
        }

        public void EndInit()
        {
            ResumeLayout();
        }
    }

    /// <summary>
    /// A plain panel.
    /// </summary>
    public class PanelControl : Panel
    {
    }

    /// <summary>
    /// A panel shown as the drop-down of a PopupContainerEdit; DrawPanel paints it.
    /// </summary>
    public class PopupContainerControl : PanelControl, ISupportInitialize
    {
        public void BeginInit()
        {
            SuspendLayout();
        }

        public void EndInit()
        {
            ResumeLayout();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawPanel(new GraphicsCache(e.Graphics), new GroupObjectInfoArgs(ClientRectangle));
        }

        /// <summary>
        /// Draws the panel's border.
        /// </summary>
        protected virtual void DrawPanel(GraphicsCache cache, GroupObjectInfoArgs info)
        {
            ControlPaint.DrawBorder(cache.Graphics, info.Bounds, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }
    }

    #endregion

    #region BaseEdit

    /// <summary>
    /// Base of the editors: the settings object and the edited value.
    /// </summary>
    public class BaseEdit : Control
    {
        private readonly RepositoryItem Properties_;
        private object EditValue_;

        internal BaseEdit(RepositoryItem properties)
        {
            Properties_ = properties;
            Properties_.OwnerEdit = this;
        }

        public RepositoryItem Properties
        {
            get { return Properties_; }
        }

        /// <summary>
        /// The edited value; setting it shows it in the editor.
        /// </summary>
        public virtual object EditValue
        {
            get { return EditValue_; }
            set { SetEditValue(value, true); }
        }

        /// <summary>
        /// Stores a value; show is false when the value comes from the editor's own text.
        /// </summary>
        internal void SetEditValue(object value, bool show)
        {
            bool changed = !Equals(EditValue_, value);
            EditValue_ = value;
            if (show)
                ShowEditValue();
            if (changed)
                OnEditValueChanged();
        }

        internal virtual void OnEditValueChanged()
        {
        }

        internal virtual void ShowEditValue()
        {
        }

        /// <summary>
        /// Applies Properties after they changed.
        /// </summary>
        internal virtual void OnPropertiesChanged()
        {
        }

        /// <summary>
        /// Raised when the user ends the edit: true keeps the value (Enter, a pick from the
        /// drop-down), false drops it (Escape). The vertical grid closes its cell editor on it.
        /// </summary>
        internal event Action<bool> EndEditRequested;

        internal void RequestEndEdit(bool accept)
        {
            if (EndEditRequested != null)
                EndEditRequested(accept);
        }

        /// <summary>
        /// True while a drop-down of the editor is open.
        /// </summary>
        internal virtual bool IsPopupOpen
        {
            get { return false; }
        }
    }

    #endregion

    #region Text editors

    /// <summary>
    /// A text box. Typed text becomes EditValue (as a string, or parsed by the date, time, spin and
    /// combo editors).
    /// </summary>
    public class TextEdit : BaseEdit
    {
        internal readonly EditTextBox Box_ = new EditTextBox();
        private bool Showing_;

        public TextEdit() : this(new RepositoryItemTextEdit())
        {
        }

        internal TextEdit(RepositoryItemTextEdit properties) : base(properties)
        {
            Box_.Dock = DockStyle.Fill;
            Box_.TextChanged += new EventHandler(Box_TextChanged);
            Box_.KeyDown += new KeyEventHandler(Box_KeyDown);
            Box_.KeyPress += delegate(object sender, KeyPressEventArgs e) { OnKeyPress(e); };
            Box_.KeyUp += delegate(object sender, KeyEventArgs e) { OnKeyUp(e); };
            Box_.DoubleClick += delegate(object sender, EventArgs e) { OnDoubleClick(e); };
            Box_.MouseDown += new MouseEventHandler(Box_MouseDown);
            Controls.Add(Box_);
            Size = new Size(100, Box_.PreferredHeight);
            OnPropertiesChanged();
        }

        public new RepositoryItemTextEdit Properties
        {
            get { return (RepositoryItemTextEdit)base.Properties; }
        }

        public override string Text
        {
            get { return Box_.Text; }
            set { Box_.Text = value; }
        }

        public void SelectAll()
        {
            Box_.SelectAll();
        }

        public void Select(int start, int length)
        {
            Box_.Select(start, length);
        }

        /// <summary>
        /// Turns typed text into the value; a plain text box keeps the text.
        /// </summary>
        internal virtual object ParseEditText(string text)
        {
            return text;
        }

        internal override void ShowEditValue()
        {
            Showing_ = true;
            try { Box_.Text = Properties.GetEditText(EditValue); }
            finally { Showing_ = false; }
        }

        /// <summary>
        /// True when the user may not type into the box.
        /// </summary>
        internal virtual bool TextReadOnly
        {
            get { return Properties.ReadOnly; }
        }

        internal override void OnPropertiesChanged()
        {
            Box_.ReadOnly = TextReadOnly;
            Color back = Properties.Appearance.BackColor;
            if (!back.IsEmpty && back.A == 255)
                Box_.BackColor = back;
        }

        /// <summary>
        /// Inside a grid cell the box has no border of its own.
        /// </summary>
        internal void SetInPlace()
        {
            Box_.BorderStyle = BorderStyle.None;
            Box_.InPlace = true;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Box_.Focus();
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            if (BackColor.A == 255)
                Box_.BackColor = BackColor;
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            Box_.ForeColor = ForeColor;
        }

        private void Box_TextChanged(object sender, EventArgs e)
        {
            if (!Showing_)
                SetEditValue(ParseEditText(Box_.Text), false);
            OnTextChanged(e);
        }

        private void Box_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
            if (e.Handled)
                return;
            if (e.KeyCode == Keys.Enter)
                RequestEndEdit(true);
            else if (e.KeyCode == Keys.Escape)
                RequestEndEdit(false);
            else
                OnEditKey(e);
        }

        internal virtual void OnEditKey(KeyEventArgs e)
        {
        }

        internal virtual void OnBoxMouseDown()
        {
        }

        private void Box_MouseDown(object sender, MouseEventArgs e)
        {
            OnMouseDown(e);
            OnBoxMouseDown();
        }
    }

    /// <summary>
    /// The text box inside a TextEdit. In a grid cell it keeps Enter and Escape for itself, so they
    /// end the edit instead of pressing the form's accept or cancel button.
    /// </summary>
    internal class EditTextBox : TextBox
    {
        internal bool InPlace { get; set; }

        protected override bool IsInputKey(Keys keyData)
        {
            if (InPlace && (keyData == Keys.Enter || keyData == Keys.Escape))
                return true;
            return base.IsInputKey(keyData);
        }
    }

    /// <summary>
    /// A small button drawn at the right edge of an editor.
    /// </summary>
    internal class EditorButtonControl : Control
    {
        private readonly EditorButton Button_;
        private bool Pressed_;

        public EditorButtonControl(EditorButton button)
        {
            Button_ = button;
            TabStop = false;
            SetStyle(ControlStyles.Selectable, false);
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            Width = 17;
            Dock = DockStyle.Right;
        }

        public EditorButton Button
        {
            get { return Button_; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            ButtonState state = Pressed_ ? ButtonState.Pushed : ButtonState.Normal;
            if (!Enabled)
                state |= ButtonState.Inactive;
            if (Button_.Kind == ButtonPredefines.SpinUp)
                ControlPaint.DrawScrollButton(e.Graphics, ClientRectangle, ScrollButton.Up, state);
            else if (Button_.Kind == ButtonPredefines.SpinDown)
                ControlPaint.DrawScrollButton(e.Graphics, ClientRectangle, ScrollButton.Down, state);
            else
                ControlPaint.DrawComboButton(e.Graphics, ClientRectangle, state);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Pressed_ = true;
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Pressed_ = false;
            Invalidate();
        }
    }

    /// <summary>
    /// A text box with buttons (Properties.Buttons) at its right edge.
    /// </summary>
    public class ButtonEdit : TextEdit
    {
        private readonly List<EditorButtonControl> ButtonControls_ = new List<EditorButtonControl>();

        internal ButtonEdit(RepositoryItemButtonEdit properties) : base(properties)
        {
        }

        public new RepositoryItemButtonEdit Properties
        {
            get { return (RepositoryItemButtonEdit)base.Properties; }
        }

        internal override bool TextReadOnly
        {
            get { return base.TextReadOnly || Properties.TextEditStyle != TextEditStyles.Standard; }
        }

        internal override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            foreach (EditorButtonControl control in ButtonControls_)
            {
                Controls.Remove(control);
                control.Dispose();
            }
            ButtonControls_.Clear();
            // Docked controls are placed from the back of the list, so the last button added ends
            // up rightmost and the buttons read in collection order.
            foreach (EditorButton button in Properties.ShownButtons)
            {
                EditorButtonControl control = new EditorButtonControl(button);
                control.Click += delegate(object sender, EventArgs e) { OnButtonClick(((EditorButtonControl)sender).Button); };
                Controls.Add(control);
                ButtonControls_.Add(control);
            }
            Box_.BringToFront();
        }

        /// <summary>
        /// A spin button steps the value; the combo button is handled by the drop-down editors.
        /// </summary>
        internal virtual void OnButtonClick(EditorButton button)
        {
            if (Properties.ReadOnly)
                return;
            if (button.Kind == ButtonPredefines.SpinUp)
                Spin(1);
            else if (button.Kind == ButtonPredefines.SpinDown)
                Spin(-1);
        }

        internal virtual void Spin(int direction)
        {
        }

        internal override void OnEditKey(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up && !Properties.ReadOnly)
                Spin(1);
            else if (e.KeyCode == Keys.Down && !Properties.ReadOnly)
                Spin(-1);
        }
    }

    /// <summary>
    /// The window a drop-down control is shown in: borderless, under its editor, hidden again when
    /// the user clicks elsewhere or presses Escape.
    /// </summary>
    internal class PopupForm : Form
    {
        public PopupForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            KeyPreview = true;
        }

        public void ShowUnder(Control editor, Control content)
        {
            if (content.Parent != this)
            {
                Controls.Clear();
                Controls.Add(content);
            }
            content.Location = Point.Empty;
            ClientSize = content.Size;
            Point location = editor.PointToScreen(new Point(0, editor.Height));
            Rectangle screen = Screen.FromControl(editor).WorkingArea;
            if (location.Y + Height > screen.Bottom)
                location.Y = Math.Max(screen.Top, location.Y - editor.Height - Height);
            if (location.X + Width > screen.Right)
                location.X = Math.Max(screen.Left, screen.Right - Width);
            Location = location;
            Form owner = editor.FindForm();
            if (!Visible)
                Show(owner);
            Activate();
            content.Focus();
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            Hide();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
                Hide();
        }
    }

    /// <summary>
    /// A button editor with a drop-down window, opened by the combo button (or a click on the text
    /// when typing is off).
    /// </summary>
    public class PopupBaseEdit : ButtonEdit
    {
        private PopupForm Popup_;

        internal PopupBaseEdit(RepositoryItemPopupBase properties) : base(properties)
        {
        }

        public new RepositoryItemPopupBase Properties
        {
            get { return (RepositoryItemPopupBase)base.Properties; }
        }

        /// <summary>
        /// Opens the drop-down under the editor; an editor not yet on screen opens nothing.
        /// </summary>
        public void ShowPopup()
        {
            if (!IsHandleCreated || !Visible || Properties.ReadOnly)
                return;
            Control control = GetPopupControl();
            if (control == null)
                return;
            if (Popup_ == null)
                Popup_ = new PopupForm();
            PreparePopup(control);
            Popup_.ShowUnder(this, control);
        }

        /// <summary>
        /// Closes the drop-down without taking a value from it.
        /// </summary>
        public void CancelPopup()
        {
            if (Popup_ == null || !Popup_.Visible)
                return;
            bool active = Form.ActiveForm == Popup_;
            Popup_.Hide();
            Form form = FindForm();
            if (active && form != null)
                form.Activate();
        }

        internal override bool IsPopupOpen
        {
            get { return Popup_ != null && Popup_.Visible; }
        }

        internal virtual Control GetPopupControl()
        {
            return null;
        }

        /// <summary>
        /// Fills and sizes the drop-down control before it opens.
        /// </summary>
        internal virtual void PreparePopup(Control control)
        {
        }

        internal override void OnButtonClick(EditorButton button)
        {
            if (button.Kind == ButtonPredefines.Combo)
                ShowPopup();
            else
                base.OnButtonClick(button);
        }

        internal override void OnBoxMouseDown()
        {
            if (Properties.TextEditStyle != TextEditStyles.Standard && !IsPopupOpen)
                ShowPopup();
        }

        internal override void OnEditKey(KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Down && e.Alt) || e.KeyCode == Keys.F4)
                ShowPopup();
            else
                base.OnEditKey(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Popup_ != null)
                Popup_.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// A combo box: EditValue is the chosen item of Properties.Items.
    /// </summary>
    public class ComboBoxEdit : PopupBaseEdit
    {
        private ListBox List_;

        public ComboBoxEdit() : this(new RepositoryItemComboBox())
        {
        }

        internal ComboBoxEdit(RepositoryItemComboBox properties) : base(properties)
        {
        }

        public new RepositoryItemComboBox Properties
        {
            get { return (RepositoryItemComboBox)base.Properties; }
        }

        /// <summary>
        /// Index of EditValue in Properties.Items, -1 when it is not one of them.
        /// </summary>
        public int SelectedIndex
        {
            get { return EditValue == null ? -1 : Properties.Items.IndexOf(EditValue); }
            set { EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value] : null; }
        }

        public object SelectedItem
        {
            get
            {
                int index = SelectedIndex;
                return index < 0 ? null : Properties.Items[index];
            }
            set { EditValue = value; }
        }

        public event EventHandler SelectedValueChanged;

        internal override void OnEditValueChanged()
        {
            if (SelectedValueChanged != null)
                SelectedValueChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Typed text that matches an item's text selects that item.
        /// </summary>
        internal override object ParseEditText(string text)
        {
            foreach (object item in Properties.Items)
                if (item != null && item.ToString() == text)
                    return item;
            return text;
        }

        internal override Control GetPopupControl()
        {
            if (List_ == null)
            {
                List_ = new ListBox();
                List_.IntegralHeight = false;
                List_.BorderStyle = BorderStyle.FixedSingle;
                List_.MouseClick += delegate { Pick(); };
                List_.KeyDown += delegate(object sender, KeyEventArgs e)
                {
                    if (e.KeyCode == Keys.Enter)
                        Pick();
                    else if (e.KeyCode == Keys.Escape)
                        CancelPopup();
                };
            }
            return List_;
        }

        internal override void PreparePopup(Control control)
        {
            List_.Items.Clear();
            foreach (object item in Properties.Items)
                List_.Items.Add(item ?? "");
            if (Properties.DropDownItemHeight > 0)
                List_.ItemHeight = Properties.DropDownItemHeight;
            List_.SelectedIndex = SelectedIndex;
            int rows = Math.Max(1, Math.Min(Properties.Items.Count, Math.Max(1, Properties.DropDownRows)));
            List_.Size = new Size(Math.Max(Width, 60), rows * List_.ItemHeight + 4);
        }

        private void Pick()
        {
            int index = List_.SelectedIndex;
            CancelPopup();
            if (index >= 0)
            {
                SelectedIndex = index;
                RequestEndEdit(true);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && List_ != null && List_.Parent == null)
                List_.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// The month calendar of the DateEdit drop-down: arrows in the heading change the month, a
    /// click on a day picks it.
    /// </summary>
    internal class CalendarPanel : Control
    {
        private const int Cell_ = 24;
        private DateTime Month_;
        private DateTime Selected_;

        public CalendarPanel()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = SystemColors.Window;
            Size = new Size(7 * Cell_ + 2, HeadingHeight + Font.Height + 4 + 6 * Cell_ + 2);
            SetDate(DateTime.Today);
        }

        public event Action<DateTime> DatePicked;

        private int HeadingHeight
        {
            get { return Font.Height + 8; }
        }

        public void SetDate(DateTime date)
        {
            Selected_ = date.Date;
            Month_ = new DateTime(date.Year, date.Month, 1);
            Invalidate();
        }

        /// <summary>
        /// The date in the first cell: the start of the week that holds the 1st of the month.
        /// </summary>
        private DateTime FirstCell
        {
            get
            {
                DayOfWeek firstDay = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
                int offset = (7 + (int)Month_.DayOfWeek - (int)firstDay) % 7;
                return Month_.Ticks >= TimeSpan.TicksPerDay * offset ? Month_.AddDays(-offset) : Month_;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            int width = 7 * Cell_;
            Rectangle heading = new Rectangle(1, 1, width, HeadingHeight);
            g.FillRectangle(SystemBrushes.ActiveCaption, heading);
            ControlPaint.DrawScrollButton(g, new Rectangle(3, 3, HeadingHeight - 4, HeadingHeight - 4), ScrollButton.Left, ButtonState.Flat);
            ControlPaint.DrawScrollButton(g, new Rectangle(width - HeadingHeight + 1, 3, HeadingHeight - 4, HeadingHeight - 4), ScrollButton.Right, ButtonState.Flat);
            TextRenderer.DrawText(g, Month_.ToString("MMMM yyyy"), Font, heading, SystemColors.ActiveCaptionText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);

            DateTimeFormatInfo format = CultureInfo.CurrentCulture.DateTimeFormat;
            int namesTop = heading.Bottom + 2;
            for (int i = 0; i < 7; i++)
            {
                string name = format.AbbreviatedDayNames[((int)format.FirstDayOfWeek + i) % 7];
                TextRenderer.DrawText(g, name, Font, new Rectangle(1 + i * Cell_, namesTop, Cell_, Font.Height),
                    SystemColors.GrayText, TextFormatFlags.HorizontalCenter);
            }
            int gridTop = namesTop + Font.Height + 2;
            g.DrawLine(SystemPens.ControlDark, 1, gridTop - 1, width, gridTop - 1);

            DateTime day = FirstCell;
            for (int i = 0; i < 42; i++, day = day.AddDays(1))
            {
                Rectangle cell = new Rectangle(1 + (i % 7) * Cell_, gridTop + (i / 7) * Cell_, Cell_, Cell_);
                Color color = day.Month == Month_.Month ? SystemColors.WindowText : SystemColors.GrayText;
                if (day == Selected_)
                {
                    g.FillRectangle(SystemBrushes.Highlight, cell);
                    color = SystemColors.HighlightText;
                }
                if (day == DateTime.Today)
                    g.DrawRectangle(Pens.Red, cell.X, cell.Y, cell.Width - 1, cell.Height - 1);
                TextRenderer.DrawText(g, day.Day.ToString(CultureInfo.CurrentCulture), Font, cell, color,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                if (day == DateTime.MaxValue.Date)
                    break;
            }
            ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            int width = 7 * Cell_;
            if (e.Y <= HeadingHeight)
            {
                if (e.X < HeadingHeight && Month_ > DateTime.MinValue)
                    Month_ = Month_.AddMonths(-1);
                else if (e.X > width - HeadingHeight && Month_.Year < 9999)
                    Month_ = Month_.AddMonths(1);
                Invalidate();
                return;
            }
            int gridTop = HeadingHeight + 3 + Font.Height + 2;
            if (e.Y < gridTop || e.X < 1 || e.X >= 1 + width)
                return;
            int index = (e.Y - gridTop) / Cell_ * 7 + (e.X - 1) / Cell_;
            if (index < 42 && DatePicked != null)
                DatePicked(FirstCell.AddDays(index));
        }
    }

    /// <summary>
    /// A date box with a calendar drop-down; EditValue is a DateTime.
    /// </summary>
    public class DateEdit : PopupBaseEdit
    {
        private CalendarPanel Calendar_;

        public DateEdit() : this(new RepositoryItemDateEdit())
        {
        }

        internal DateEdit(RepositoryItemDateEdit properties) : base(properties)
        {
        }

        public new RepositoryItemDateEdit Properties
        {
            get { return (RepositoryItemDateEdit)base.Properties; }
        }

        /// <summary>
        /// The date, DateTime.MinValue while the editor holds none.
        /// </summary>
        public DateTime DateTime
        {
            get { return EditValue is DateTime ? (DateTime)EditValue : DateTime.MinValue; }
            set { EditValue = value; }
        }

        /// <summary>
        /// Text that is not a date leaves the value as it was.
        /// </summary>
        internal override object ParseEditText(string text)
        {
            DateTime date;
            if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
                return date;
            return EditValue;
        }

        internal override Control GetPopupControl()
        {
            if (Calendar_ == null)
            {
                Calendar_ = new CalendarPanel();
                Calendar_.DatePicked += delegate(DateTime date)
                {
                    CancelPopup();
                    DateTime = date + DateTime.TimeOfDay;
                    RequestEndEdit(true);
                };
            }
            return Calendar_;
        }

        internal override void PreparePopup(Control control)
        {
            Calendar_.SetDate(EditValue is DateTime ? DateTime : System.DateTime.Today);
        }
    }

    /// <summary>
    /// A colour box: EditValue is a Color, chosen in the colour dialog that the button opens.
    /// </summary>
    public class ColorEdit : PopupBaseEdit
    {
        public ColorEdit() : this(new RepositoryItemColorEdit())
        {
        }

        internal ColorEdit(RepositoryItemColorEdit properties) : base(properties)
        {
        }

        internal override bool TextReadOnly
        {
            get { return true; }
        }

        internal override void OnButtonClick(EditorButton button)
        {
            if (Properties.ReadOnly)
                return;
            using (ColorDialog dialog = new ColorDialog())
            {
                if (EditValue is Color)
                    dialog.Color = (Color)EditValue;
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                {
                    EditValue = dialog.Color;
                    RequestEndEdit(true);
                }
            }
        }

        internal override void OnBoxMouseDown()
        {
        }
    }

    /// <summary>
    /// A box whose drop-down is the control set in Properties.PopupControl.
    /// </summary>
    public class PopupContainerEdit : PopupBaseEdit
    {
        private ToolTip ToolTip_;
        private string ToolTipText_ = "";

        public PopupContainerEdit() : this(new RepositoryItemPopupContainerEdit())
        {
        }

        internal PopupContainerEdit(RepositoryItemPopupContainerEdit properties) : base(properties)
        {
            // Like the DevExpress editor, it has a font and colours of its own and does not take
            // those of the control it stands on, which may itself show the editor's.
            Font = DefaultFont;
            ForeColor = SystemColors.WindowText;
            BackColor = SystemColors.Window;
        }

        public new RepositoryItemPopupContainerEdit Properties
        {
            get { return (RepositoryItemPopupContainerEdit)base.Properties; }
        }

        public string ToolTip
        {
            get { return ToolTipText_; }
            set
            {
                ToolTipText_ = value ?? "";
                if (ToolTip_ == null)
                    ToolTip_ = new ToolTip();
                ToolTip_.SetToolTip(Box_, ToolTipText_);
            }
        }

        internal override Control GetPopupControl()
        {
            return Properties.PopupControl;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && ToolTip_ != null)
                ToolTip_.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// A number box: EditValue is a decimal, stepped by 1 with the spin buttons or arrow keys.
    /// </summary>
    public class SpinEdit : ButtonEdit
    {
        public SpinEdit() : this(new RepositoryItemSpinEdit())
        {
        }

        internal SpinEdit(RepositoryItemSpinEdit properties) : base(properties)
        {
            EditValue = 0m;
        }

        public new RepositoryItemSpinEdit Properties
        {
            get { return (RepositoryItemSpinEdit)base.Properties; }
        }

        /// <summary>
        /// Text that is not a number leaves the value as it was.
        /// </summary>
        internal override object ParseEditText(string text)
        {
            decimal number;
            if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out number))
                return number;
            return EditValue;
        }

        internal override void Spin(int direction)
        {
            decimal number = 0m;
            if (EditValue != null)
                number = Convert.ToDecimal(EditValue, CultureInfo.CurrentCulture);
            EditValue = number + direction;
        }
    }

    /// <summary>
    /// A time box (HH:mm:ss); EditValue is a DateTime. The spin buttons step the part of the time
    /// under the caret.
    /// </summary>
    public class TimeEdit : ButtonEdit
    {
        public TimeEdit() : this(new RepositoryItemTimeEdit())
        {
        }

        internal TimeEdit(RepositoryItemTimeEdit properties) : base(properties)
        {
        }

        public new RepositoryItemTimeEdit Properties
        {
            get { return (RepositoryItemTimeEdit)base.Properties; }
        }

        /// <summary>
        /// A TimeSpan is taken as a time of day on DateTime.MinValue.
        /// </summary>
        public override object EditValue
        {
            get { return base.EditValue; }
            set { base.EditValue = value is TimeSpan ? (object)(DateTime.MinValue + (TimeSpan)value) : value; }
        }

        /// <summary>
        /// Text that is not a time leaves the value as it was.
        /// </summary>
        internal override object ParseEditText(string text)
        {
            DateTime time;
            if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out time))
                return time;
            return EditValue;
        }

        internal override void Spin(int direction)
        {
            DateTime time = EditValue is DateTime ? (DateTime)EditValue : DateTime.MinValue;
            int caret = Box_.SelectionStart;
            TimeSpan step = caret < 3 ? TimeSpan.FromHours(direction) : caret < 6 ? TimeSpan.FromMinutes(direction) : TimeSpan.FromSeconds(direction);
            if (time.Ticks + step.Ticks >= 0)
                EditValue = time + step;
            Box_.SelectionStart = caret;
        }
    }

    #endregion

    #region Check box and progress bar

    /// <summary>
    /// A check box; EditValue is the checked state and Properties.Caption the text.
    /// </summary>
    public class CheckEdit : BaseEdit
    {
        private readonly CheckBox Check_ = new CheckBox();

        public CheckEdit() : this(new RepositoryItemCheckEdit())
        {
        }

        internal CheckEdit(RepositoryItemCheckEdit properties) : base(properties)
        {
            Check_.Dock = DockStyle.Fill;
            Check_.CheckedChanged += new EventHandler(Check_CheckedChanged);
            Controls.Add(Check_);
            Size = new Size(75, 19);
            OnPropertiesChanged();
            SetEditValue(false, false);
        }

        public new RepositoryItemCheckEdit Properties
        {
            get { return (RepositoryItemCheckEdit)base.Properties; }
        }

        public bool Checked
        {
            get { return Check_.Checked; }
            set { Check_.Checked = value; }
        }

        public event EventHandler CheckedChanged;

        public override string Text
        {
            get { return Properties.Caption; }
            set { Properties.Caption = value; }
        }

        internal override void ShowEditValue()
        {
            Check_.Checked = EditValue is bool && (bool)EditValue;
        }

        internal override void OnPropertiesChanged()
        {
            Check_.Text = Properties.Caption;
            Check_.AutoCheck = !Properties.ReadOnly;
        }

        private void Check_CheckedChanged(object sender, EventArgs e)
        {
            SetEditValue(Check_.Checked, false);
            if (CheckedChanged != null)
                CheckedChanged(this, e);
        }
    }

    /// <summary>
    /// A progress bar from 0 to 100; Position and EditValue are the same value.
    /// </summary>
    public class ProgressBarControl : BaseEdit
    {
        private readonly ProgressBar Bar_ = new ProgressBar();

        public ProgressBarControl() : this(new RepositoryItemProgressBar())
        {
        }

        internal ProgressBarControl(RepositoryItemProgressBar properties) : base(properties)
        {
            Bar_.Dock = DockStyle.Fill;
            Bar_.Minimum = 0;
            Bar_.Maximum = 100;
            Controls.Add(Bar_);
            Size = new Size(100, 18);
            SetEditValue(0, false);
        }

        public new RepositoryItemProgressBar Properties
        {
            get { return (RepositoryItemProgressBar)base.Properties; }
        }

        /// <summary>
        /// The bar's value; values outside 0..100 are clipped.
        /// </summary>
        public int Position
        {
            get { return Bar_.Value; }
            set { EditValue = value; }
        }

        internal override void ShowEditValue()
        {
            int position = EditValue == null ? 0 : Convert.ToInt32(EditValue, CultureInfo.CurrentCulture);
            Bar_.Value = Math.Max(Bar_.Minimum, Math.Min(Bar_.Maximum, position));
        }
    }

    #endregion
}
