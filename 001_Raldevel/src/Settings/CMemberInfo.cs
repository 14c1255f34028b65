/*
 * Describes members for display and editing: name, caption, description, categories and type.
 * These are either read from reflection attributes or passed in directly. CMemberInfo fills its
 * display fields from CNameToShow, Category and Description attributes, with fallbacks, and keeps
 * Category equal to the first element of Categories. CPropertyInfo adds edit permission, a
 * browseable flag, a set of possible values and a display format, and derives the last two from
 * Type once Type is set.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace Settings
{
    public class CMemberInfo
    {
        private string Name_;
        private string NameToShow_;
        private string Description_;
        private string Category_;
        private string[] Categories_;
        private Type Type_;

        public CMemberInfo()
        {
        }

        public CMemberInfo(MemberInfo mi)
        {
            Name = mi.Name;
            object[] attributes;

            // Each lookup inherits attributes and uses only the first match. A TypeLoadException
            // while reading attributes falls back to the same default as no attribute: the member
            // name, Misc, or an empty string.
            try
            {
                attributes = mi.GetCustomAttributes(typeof(CNameToShowAttribute), true);
                if (attributes.Length > 0)
                {
                    CNameToShowAttribute attribute = attributes[0] as CNameToShowAttribute;
                    NameToShow = attribute.NameToShow;
                }
                else
                    NameToShow = mi.Name;
            }
            catch (TypeLoadException e)
            {
                NameToShow = mi.Name;
            }

            try
            {
                attributes = mi.GetCustomAttributes(typeof(CategoryAttribute), true);
                if (attributes.Length > 0)
                {
                    CategoryAttribute attribute = attributes[0] as CategoryAttribute;
                    Category = attribute.Category;
                }
                else
                    Category = "Misc";
            }
            catch (TypeLoadException e)
            {
                Category = "Misc";
            }

            try
            {
                attributes = mi.GetCustomAttributes(typeof(DescriptionAttribute), true);
                if (attributes.Length > 0)
                {
                    DescriptionAttribute attribute = attributes[0] as DescriptionAttribute;
                    Description = attribute.Description;
                }
                else
                    Description = "";
            }
            catch (TypeLoadException e)
            {
                Description = "";
            }

            // Records the declaring type; CPropertyInfo's reflection constructor later overwrites
            // this with the property type.
            Type = mi.DeclaringType;
        }

        public string Name
        {
            get { return Name_; }
            set { Name_ = value; }
        }

        public string NameToShow 
        {
            get { return NameToShow_; }
            set { NameToShow_ = value; }
        }

        public string Description 
        {
            get { return Description_; }
            set { Description_ = value; }
        }

        public string Category 
        {
            get { return Category_; }
            set 
            { 
                // Category and Categories[0] mirror each other. The setter creates a one-element
                // array when none exists; otherwise it overwrites the first entry in place, which
                // also changes any array a caller assigned to Categories.
                Category_ = value;
                if (Categories_ == null || Categories_.Length == 0)
                    Categories_ = new string[] { Category_ };
                else
                {
                    Categories_[0] = Category_;
                }
            }
        }

        public string[] Categories 
        {
            get { return Categories_; }
            set
            {
                Categories_ = value;
                // An empty array leaves Category unchanged, and a null array throws on Length. For
                // example, the three-argument CPropertyInfo constructor passes an empty array, so
                // Category stays null.
                if (Categories_.Length > 0)
                    Category = Categories_[0];
            }
        }

        public Type Type 
        {
            get { return Type_; }
            set { Type_ = value; }
        }

        /// <summary>
        /// A member's key is its Name; subclasses may override this.
        /// </summary>
        public virtual object GetKey()
        {
            return Name_;
        }
    }

    public class CPropertyInfo : CMemberInfo
    {
        private bool AllowEditing_;
        private bool IsBrowseable_;
        private CPossibleValues PossibleValues_;
        private string FormatString_;

        /// <summary>
        /// The default double format uses four decimals with thousands separators and shows
        /// negatives in parentheses without a sign, so -1234.5 displays as (1,234.5000).
        /// </summary>
        public static readonly string DoubleDefaultFormatString = "#,##0.0000;(#,##0.0000)";

        public CPropertyInfo()
        {
        }

        /// <summary>
        /// Attributes are read by the base constructor. Editability then comes from CanWrite, and
        /// Type is replaced with the property type before possible values and the format are
        /// derived, since both depend on Type.
        /// </summary>
        public CPropertyInfo(PropertyInfo pi) : base(pi)
        {
            IsBrowseable_ = false;
            AllowEditing = pi.CanWrite;
            Type = pi.PropertyType;
            SetPossibleValues();
            SetFormatString();
        }

        public CPropertyInfo(string name, string nameToShow, string description, string[] categories, bool allowEditing, bool isBrowseable, Type type, string formatString) : this(name, nameToShow, description, categories, allowEditing, isBrowseable, type)
        {
            // This overwrites the format derived in the chained constructor, so an explicit null
            // or empty string leaves FormatString empty even for a double.
            FormatString = formatString;
        }

        public CPropertyInfo(string name, string nameToShow, string description, string[] categories, bool allowEditing, Type type, string formatString): this(name, nameToShow, description, categories, allowEditing, type)
        {
            FormatString = formatString;
        }

        /// <summary>
        /// The order matters: SetPossibleValues and SetFormatString read the Type set just above.
        /// </summary>
        public CPropertyInfo(string name, string nameToShow, string description, string[] categories, bool allowEditing, bool isBrowseable, Type type)
        {
            Name = name;
            NameToShow = nameToShow;
            Description = description;
            Categories = categories;
            AllowEditing = allowEditing;
            IsBrowseable_ = isBrowseable;
            Type = type;
            SetPossibleValues();
            SetFormatString();
        }

        public CPropertyInfo(string name, string nameToShow, string description, string[] categories, bool allowEditing, Type type)
                : this(name, nameToShow, description, categories, allowEditing, false, type)
        {
        }

        public CPropertyInfo(string name, string nameToShow, Type propertyType)
            : this(name, nameToShow, "", new string[] { }, false, propertyType)
        { }


        public bool AllowEditing 
        {
            get { return AllowEditing_; }
            set { AllowEditing_ = value; }
        }

        public bool IsBrowseable 
        { 
            get { return IsBrowseable_; } 
            set { IsBrowseable_ = value;} 
        }

        public CPossibleValues PossibleValues 
        { 
            get {
                // A fallback empty set, created on first read; SetPossibleValuesNotEnum replaces
                // the field with whatever the factory returns.
                if (PossibleValues_ == null)
                    PossibleValues_ = new CPossibleValues();
                return PossibleValues_; 
            } 
        }

        /// <summary>
        /// Values from the factory win. Only when they are empty, or the factory returned null and
        /// the getter substituted an empty set, does an enum type get its members from
        /// Enum.GetValues.
        /// </summary>
        public void SetPossibleValues()
        {
            SetPossibleValuesNotEnum(); 
            if (PossibleValues.IsEmpty)
                SetPossibleValuesEnum();
        }

        private void SetPossibleValuesNotEnum()
        {
            PossibleValues_ = CMembersInfoFactory.Instance.CreatePossibleValues(Type);
        }

        private void SetPossibleValuesEnum()
        {
            // Any exception, such as a null Type, is swallowed and leaves the possible values
            // unchanged.
            try
            {
                if (Type.IsEnum)
                    PossibleValues.Collection = Enum.GetValues(Type);
            }
            catch (Exception e)
            {
            }
        }
        
        public string FormatString
        {
            get
            {
                // Never returns null: a null backing value is replaced by an empty string on read.
                if (FormatString_ == null)
                    FormatString_ = "";
                return FormatString_;
            }
            set { FormatString_ = value; }
        }

        public void SetFormatString()
        {
            // Fills in the default only for double properties that have no format yet; other types
            // and preset formats are left as they are.
            if (Type == typeof(double) && FormatString == "")
                FormatString = DoubleDefaultFormatString;
        }
    }
}
