// Stand-in for DevExpress.XtraEditors.Repository: the settings objects ("repository items") of the
// editors. An editor control keeps its settings in one of them (its Properties); a vertical grid row
// or a bar item takes one and creates the matching editor from it. All share RepositoryItem, which
// implements ISupportInitialize for the designer code.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// Settings shared by every editor.
    /// </summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        private bool ReadOnly_;
        private readonly AppearanceObject Appearance_ = new AppearanceObject();

        public string Name { get; set; } = "";

        public bool ReadOnly
        {
            get { return ReadOnly_; }
            set { ReadOnly_ = value; OnPropertiesChanged(); }
        }

        public AppearanceObject Appearance
        {
            get { return Appearance_; }
        }

        public BorderStyles BorderStyle { get; set; } = BorderStyles.Default;

        /// <summary>
        /// The editor whose Properties these are, or the editor a grid row opened last.
        /// </summary>
        internal BaseEdit OwnerEdit { get; set; }

        #region ISupportInitialize
        public void BeginInit()
        {
        }

        public void EndInit()
        {
            OnPropertiesChanged();
        }
        #endregion

        protected void OnPropertiesChanged()
        {
            if (OwnerEdit != null)
                OwnerEdit.OnPropertiesChanged();
        }

        /// <summary>
        /// A new editor control that edits with these settings.
        /// </summary>
        internal virtual BaseEdit CreateEditor()
        {
            return new TextEdit(new RepositoryItemTextEdit());
        }

        /// <summary>
        /// The text shown for a value: the row's format when it has one, else the editor's own text.
        /// </summary>
        internal virtual string GetDisplayText(FormatInfo format, object value)
        {
            if (value == null)
                return "";
            string text = format == null ? null : format.Format(value);
            return text ?? DefaultText(value);
        }

        internal virtual string DefaultText(object value)
        {
            return value.ToString();
        }
    }

    /// <summary>
    /// Text box settings; DisplayFormat shapes the shown text and EditFormat the text being edited.
    /// </summary>
    public class RepositoryItemTextEdit : RepositoryItem
    {
        private readonly FormatInfo DisplayFormat_ = new FormatInfo();
        private readonly FormatInfo EditFormat_ = new FormatInfo();

        public FormatInfo DisplayFormat
        {
            get { return DisplayFormat_; }
        }

        public FormatInfo EditFormat
        {
            get { return EditFormat_; }
        }

        internal override BaseEdit CreateEditor()
        {
            return new TextEdit(this);
        }

        internal override string GetDisplayText(FormatInfo format, object value)
        {
            string text = DisplayFormat_.Format(value);
            return text ?? base.GetDisplayText(format, value);
        }

        /// <summary>
        /// The text put into the text box when editing starts.
        /// </summary>
        internal string GetEditText(object value)
        {
            if (value == null)
                return "";
            return EditFormat_.Format(value) ?? DefaultText(value);
        }
    }

    /// <summary>
    /// A text box with buttons at its right edge.
    /// </summary>
    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private readonly EditorButtonCollection Buttons_ = new EditorButtonCollection();
        private bool ButtonsChanged_;
        private TextEditStyles TextEditStyle_ = TextEditStyles.Standard;

        public RepositoryItemButtonEdit()
        {
            Buttons_.Changed += delegate { ButtonsChanged_ = true; OnPropertiesChanged(); };
        }

        /// <summary>
        /// The buttons drawn: Buttons once anyone has changed them (designer code adds the combo
        /// button itself), else the editor kind's default buttons.
        /// </summary>
        internal EditorButton[] ShownButtons
        {
            get
            {
                if (ButtonsChanged_)
                {
                    EditorButton[] buttons = new EditorButton[Buttons_.Count];
                    Buttons_.CopyTo(buttons, 0);
                    return buttons;
                }
                return DefaultButtons();
            }
        }

        internal virtual EditorButton[] DefaultButtons()
        {
            return new EditorButton[0];
        }

        public EditorButtonCollection Buttons
        {
            get { return Buttons_; }
        }

        public TextEditStyles TextEditStyle
        {
            get { return TextEditStyle_; }
            set { TextEditStyle_ = value; OnPropertiesChanged(); }
        }
    }

    /// <summary>
    /// An editor with a drop-down window under it.
    /// </summary>
    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        internal override EditorButton[] DefaultButtons()
        {
            return new EditorButton[] { new EditorButton(ButtonPredefines.Combo) };
        }

        public bool PopupSizeable { get; set; } = true;

        public bool ShowPopupCloseButton { get; set; } = true;
    }

    /// <summary>
    /// A combo box: the drop-down lists Items, showing DropDownRows of them at a time.
    /// </summary>
    public class RepositoryItemComboBox : RepositoryItemPopupBase
    {
        private readonly ComboBoxItemCollection Items_ = new ComboBoxItemCollection();

        public ComboBoxItemCollection Items
        {
            get { return Items_; }
        }

        /// <summary>
        /// Height of one drop-down line in pixels; 0 takes the font's height.
        /// </summary>
        public int DropDownItemHeight { get; set; }

        public int DropDownRows { get; set; } = 7;

        internal override BaseEdit CreateEditor()
        {
            return new ComboBoxEdit(this);
        }
    }

    /// <summary>
    /// A date box with a calendar drop-down; dates show in the short date pattern.
    /// </summary>
    public class RepositoryItemDateEdit : RepositoryItemPopupBase
    {
        internal override BaseEdit CreateEditor()
        {
            return new DateEdit(this);
        }

        internal override string DefaultText(object value)
        {
            return value is DateTime ? ((DateTime)value).ToString("d") : value.ToString();
        }
    }

    /// <summary>
    /// A colour box; the button opens the colour dialog.
    /// </summary>
    public class RepositoryItemColorEdit : RepositoryItemPopupBase
    {
        internal override BaseEdit CreateEditor()
        {
            return new ColorEdit(this);
        }

        internal override string DefaultText(object value)
        {
            return value is Color ? ((Color)value).Name : value.ToString();
        }
    }

    /// <summary>
    /// A box that shows a given control as its drop-down.
    /// </summary>
    public class RepositoryItemPopupContainerEdit : RepositoryItemPopupBase
    {
        public PopupContainerControl PopupControl { get; set; }

        internal override BaseEdit CreateEditor()
        {
            return new PopupContainerEdit(this);
        }
    }

    /// <summary>
    /// A number box with up and down buttons.
    /// </summary>
    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        internal override EditorButton[] DefaultButtons()
        {
            return new EditorButton[] { new EditorButton(ButtonPredefines.SpinUp), new EditorButton(ButtonPredefines.SpinDown) };
        }

        internal override BaseEdit CreateEditor()
        {
            return new SpinEdit(this);
        }
    }

    /// <summary>
    /// A time box (hours, minutes, seconds) with up and down buttons; its value is a DateTime.
    /// </summary>
    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
        internal override EditorButton[] DefaultButtons()
        {
            return new EditorButton[] { new EditorButton(ButtonPredefines.SpinUp), new EditorButton(ButtonPredefines.SpinDown) };
        }

        internal override BaseEdit CreateEditor()
        {
            return new TimeEdit(this);
        }

        internal override string DefaultText(object value)
        {
            if (value is DateTime)
                return ((DateTime)value).ToString("HH:mm:ss");
            return value.ToString();
        }
    }

    /// <summary>
    /// A check box with a caption.
    /// </summary>
    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string Caption_ = "Check";

        public string Caption
        {
            get { return Caption_; }
            set { Caption_ = value; OnPropertiesChanged(); }
        }

        internal override BaseEdit CreateEditor()
        {
            return new CheckEdit(this);
        }
    }

    /// <summary>
    /// A progress bar from 0 to 100.
    /// </summary>
    public class RepositoryItemProgressBar : RepositoryItem
    {
        internal override BaseEdit CreateEditor()
        {
            return new ProgressBarControl(this);
        }
    }
}
