// Stand-in for DevExpress.Utils and DevExpress.Utils.Drawing (FormatInfo, FormatType,
// AppearanceObject, ImageCollection, GraphicsCache, GroupObjectInfoArgs), written from the
// project's callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace DevExpress.Utils
{
    /// <summary>
    /// How a FormatInfo turns a value into text: None leaves the value's own text, Custom applies
    /// FormatString.
    /// </summary>
    public enum FormatType
    {
        None,
        Custom
    }

    /// <summary>
    /// A display or edit format: a .NET format string such as "p" or "#,##0.00", or a composite
    /// one such as "{0:p}".
    /// </summary>
    public class FormatInfo
    {
        public FormatType FormatType { get; set; } = FormatType.None;

        public string FormatString { get; set; } = "";

        /// <summary>
        /// The value's text in this format, or null when the format does not apply (no format set).
        /// A format the value rejects gives the value's own text.
        /// </summary>
        internal string Format(object value)
        {
            if (value == null || FormatType == FormatType.None || string.IsNullOrEmpty(FormatString))
                return null;
            try
            {
                if (FormatString.Contains("{0"))
                    return string.Format(CultureInfo.CurrentCulture, FormatString, value);
                IFormattable formattable = value as IFormattable;
                if (formattable != null)
                    return formattable.ToString(FormatString, CultureInfo.CurrentCulture);
            }
            catch (FormatException)
            {
            }
            return value.ToString();
        }
    }

    /// <summary>
    /// Colours of an editor.
    /// </summary>
    public class AppearanceObject
    {
        public Color BackColor { get; set; } = Color.Empty;
    }

    /// <summary>
    /// A list of images reached by index.
    /// </summary>
    public class ImageCollection : Component
    {
        private readonly List<Image> Images_ = new List<Image>();

        public List<Image> Images
        {
            get { return Images_; }
        }
    }
}

namespace DevExpress.Utils.Drawing
{
    /// <summary>
    /// The graphics a panel is painted on.
    /// </summary>
    public class GraphicsCache
    {
        public GraphicsCache(Graphics graphics)
        {
            Graphics = graphics;
        }

        public Graphics Graphics { get; private set; }
    }

    /// <summary>
    /// The area of a panel being painted.
    /// </summary>
    public class GroupObjectInfoArgs
    {
        public GroupObjectInfoArgs(Rectangle bounds)
        {
            Bounds = bounds;
        }

        public Rectangle Bounds { get; private set; }
    }
}
