using System;
using Settings;

namespace Settings
{
    /// <summary>
    /// One value shown in a row of a vertical grid with its description (the grid's copy of a
    /// property or a method parameter). Setting Value raises Changed, which writes it on.
    /// </summary>
    public class CValue
    {
        #region Private fields

        private string Name_;
        private string NameToShow_;
        private string[] Categories_;
        private string Description_;
        private object Value_;
        private Type Type_;
        private string FormatString_;
        private bool AllowEditing_;
        private bool IsBrowseable_;
        private CPossibleValues PossibleValues_;

        #endregion

        #region Constructors

        public CValue(string name, string nameToShow, string[] categories, string description,
            object value, Type type, string formatString, bool allowEditing)
            : this(name, nameToShow, categories, description, value, type, formatString, allowEditing, false, null)
        {
        }

        /// <summary>
        /// A null possibleValues gives an empty list.
        /// </summary>
        public CValue(string name, string nameToShow, string[] categories, string description,
            object value, Type type, string formatString, bool allowEditing, bool isBrowseable,
            CPossibleValues possibleValues)
        {
            Name_ = name;
            NameToShow_ = nameToShow;
            Categories_ = categories == null ? new string[0] : categories;
            Description_ = description;
            Value_ = value;
            Type_ = type;
            FormatString_ = formatString;
            AllowEditing_ = allowEditing;
            IsBrowseable_ = isBrowseable;
            PossibleValues_ = possibleValues == null ? new CPossibleValues() : possibleValues;
        }

        #endregion

        #region Properties

        public string Name
        {
            get { return Name_; }
        }

        public string NameToShow
        {
            get { return NameToShow_; }
            set { NameToShow_ = value; }
        }

        public string[] Categories
        {
            get { return Categories_; }
        }

        public string Description
        {
            get { return Description_; }
            set { Description_ = value; }
        }

        /// <summary>
        /// Every assignment raises Changed, also one that puts back the same value.
        /// </summary>
        public object Value
        {
            get { return Value_; }
            set
            {
                Value_ = value;
                OnChanged();
            }
        }

        public Type Type
        {
            get { return Type_; }
        }

        /// <summary>
        /// Never null: an unset format reads as an empty string.
        /// </summary>
        public string FormatString
        {
            get { return FormatString_ == null ? "" : FormatString_; }
            set { FormatString_ = value; }
        }

        public bool AllowEditing
        {
            get { return AllowEditing_; }
            set { AllowEditing_ = value; }
        }

        public bool IsBrowseable
        {
            get { return IsBrowseable_; }
            set { IsBrowseable_ = value; }
        }

        public CPossibleValues PossibleValues
        {
            get { return PossibleValues_; }
        }

        #endregion

        #region Events

        public event EventHandler Changed;

        protected void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        #endregion
    }
}
