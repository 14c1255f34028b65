/*
 * A named, serializable number format that pairs a .NET format string with a display name, a
 * description and an example value. It applies the format to any IFormattable value. ToString
 * returns the name, so lists show the formats by name.
 */
using System;

namespace DraroVel.Formats
{
    [Serializable]
    public class CFormatString
    {
        private string FormatString_;
        private string Name_;
        private string Description_;
        private object ExampleValue_;

        /// <summary>
        /// Assigns through the properties, so an override of the virtual FormatString setter
        /// already runs during construction.
        /// </summary>
        public CFormatString(string name, string description, string formatString, object exampleValue)
        {
            this.Name = name;
            this.Description = description;
            this.FormatString = formatString;
            this.ExampleValue = exampleValue;
        }

        /// <summary>
        /// Sets an empty description and no example value, so FormatExample gives "n. a.".
        /// </summary>
        public CFormatString(string name, string formatString)
            : this(name, "", formatString, null)
        { }

        public virtual string FormatString
        {
            get
            {
                return FormatString_;
            }
            set
            {
                FormatString_ = value;
            }
        }

        /// <summary>
        /// Reads and writes the stored string directly, bypassing any override of FormatString.
        /// </summary>
        public string BaseFormatString
        {
            get
            {
                return FormatString_;
            }
            set
            {
                FormatString_ = value;
            }
        }

        public string Name
        {
            get
            {
                return Name_;
            }
            set
            {
                Name_ = value;
            }
        }

        public string Description
        {
            get
            {
                return Description_;
            }
            set
            {
                Description_ = value;
            }
        }

        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Values that are not IFormattable, null included, give "n. a.". Other values are
        /// formatted with the current culture, so 3.14159 with "F2" gives 3.14 using the culture's
        /// decimal separator.
        /// </summary>
        public string Format(object value)
        {
            IFormattable ifValue = value as IFormattable;
            string result = "";
            if (ifValue == null)
                result = "n. a.";
            else
                result = ifValue.ToString(this.FormatString, null);
            return result;
        }

        public object ExampleValue
        {
            get
            {
                return ExampleValue_;
            }
            set
            {
                ExampleValue_ = value;
            }
        }

        public string FormatExample
        {
            get
            {
                return Format(ExampleValue);
            }
        }
    }
}
