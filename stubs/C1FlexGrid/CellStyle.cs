// Stand-in for ComponentOne C1FlexGrid (C1.Win.C1FlexGrid): cell styles and the named style
// collection, parsed from the "Name{Property:Value;...}" strings that the designer code writes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    /// <summary>
    /// A set of drawing settings; a setting left unset (null) is taken from the styles under it
    /// (Normal, then Fixed/Alternate, the column, the row and the cell).
    /// </summary>
    public class CellStyle
    {
        #region Members

        private string Name_;
        private Color? BackColor_;
        private Color? ForeColor_;
        private Font Font_;
        private TextAlignEnum? TextAlign_;
        private string Format_;
        internal CellStyleCollection Owner;
        internal C1FlexGrid Grid;

        #endregion

        internal CellStyle(string name) { Name_ = name; }

        #region Public Properties

        public string Name { get { return Name_; } }
        public Color BackColor { get { return BackColor_ ?? Color.Empty; } set { BackColor_ = value; Changed(); } }
        public Color ForeColor { get { return ForeColor_ ?? Color.Empty; } set { ForeColor_ = value; Changed(); } }
        public Font Font { get { return Font_; } set { Font_ = value; Changed(); } }
        public TextAlignEnum TextAlign { get { return TextAlign_ ?? TextAlignEnum.GeneralCenter; } set { TextAlign_ = value; Changed(); } }
        public string Format { get { return Format_; } set { Format_ = value; Changed(); } }

        #endregion

        #region Internal

        private void Changed()
        {
            C1FlexGrid grid = Grid ?? (Owner != null ? Owner.Grid : null);
            if (grid != null) grid.Invalidate();
        }

        /// <summary>Copies the settings this style has over those of target.</summary>
        internal void MergeInto(CellStyle target)
        {
            if (BackColor_.HasValue) target.BackColor_ = BackColor_;
            if (ForeColor_.HasValue) target.ForeColor_ = ForeColor_;
            if (Font_ != null) target.Font_ = Font_;
            if (TextAlign_.HasValue) target.TextAlign_ = TextAlign_;
            if (Format_ != null) target.Format_ = Format_;
        }

        internal bool HasBackColor { get { return BackColor_.HasValue; } }

        /// <summary>Applies one "Property:Value" pair; properties this grid does not draw (Border, Margins...) are skipped.</summary>
        internal void ParseProperty(string name, string value)
        {
            switch (name.Trim().ToLowerInvariant())
            {
                case "backcolor": BackColor_ = ParseColor(value); break;
                case "forecolor": ForeColor_ = ParseColor(value); break;
                case "textalign": TextAlign_ = (TextAlignEnum)Enum.Parse(typeof(TextAlignEnum), value.Trim(), true); break;
                case "format": Format_ = value; break;
                case "font":
                    Font_ = (Font)TypeDescriptor.GetConverter(typeof(Font)).ConvertFromInvariantString(value.Trim());
                    break;
            }
        }

        private static Color ParseColor(string value)
        {
            value = value.Trim();
            KnownColor known;
            if (Enum.TryParse(value, true, out known)) return Color.FromKnownColor(known);
            return (Color)TypeDescriptor.GetConverter(typeof(Color)).ConvertFromInvariantString(value);
        }

        #endregion
    }

    /// <summary>
    /// The grid's named styles. The built-in names (Normal, Fixed, Highlight, Subtotal0..5 ...) always
    /// exist; ParseString adds or overrides styles from "Name{Property:Value;...}" entries.
    /// </summary>
    public class CellStyleCollection
    {
        #region Members

        private Dictionary<string, CellStyle> Styles_ = new Dictionary<string, CellStyle>(StringComparer.OrdinalIgnoreCase);
        internal C1FlexGrid Grid;

        #endregion

        public CellStyleCollection(string styles)
        {
            Clear();
            ParseString(styles);
        }

        #region Public Methods

        /// <summary>Drops every style and puts back the built-in ones with their default colours.</summary>
        public void Clear()
        {
            Styles_.Clear();
            Add("Normal", SystemColors.Window, SystemColors.WindowText).Font = Control.DefaultFont;
            Add("Alternate", null, null);
            Add("Fixed", SystemColors.Control, SystemColors.ControlText);
            Add("Highlight", SystemColors.Highlight, SystemColors.HighlightText);
            Add("Focus", null, null);
            Add("Search", SystemColors.Highlight, SystemColors.HighlightText);
            Add("Frozen", null, null);
            Add("EmptyArea", SystemColors.AppWorkspace, null);
            Add("GrandTotal", Color.Black, Color.White);
            for (int level = 0; level <= 5; level++) Add("Subtotal" + level, SystemColors.ControlDarkDark, Color.White);
            if (Grid != null) Grid.Invalidate();
        }

        /// <summary>Reads entries such as "Fixed{BackColor:Control;TextAlign:CenterCenter;}", separated by tabs or spaces.</summary>
        public void ParseString(string styles)
        {
            if (styles == null) return;
            int pos = 0;
            while (pos < styles.Length)
            {
                int open = styles.IndexOf('{', pos);
                if (open < 0) break;
                int close = styles.IndexOf('}', open);
                if (close < 0) close = styles.Length;
                string name = styles.Substring(pos, open - pos).Trim();
                CellStyle style = this[name] ?? Add(name, null, null);
                foreach (string pair in styles.Substring(open + 1, close - open - 1).Split(';'))
                {
                    int colon = pair.IndexOf(':');
                    // a value that can't be read (an unknown colour or alignment) is skipped
                    if (colon > 0)
                        try { style.ParseProperty(pair.Substring(0, colon), pair.Substring(colon + 1)); }
                        catch (Exception) { }
                }
                pos = close + 1;
            }
            if (Grid != null) Grid.Invalidate();
        }

        #endregion

        /// <summary>The style of that name, or null when there is none.</summary>
        public CellStyle this[string name]
        {
            get
            {
                CellStyle style;
                return Styles_.TryGetValue(name, out style) ? style : null;
            }
        }

        private CellStyle Add(string name, Color? back, Color? fore)
        {
            CellStyle style = new CellStyle(name);
            style.Owner = this;
            if (back.HasValue) style.BackColor = back.Value;
            if (fore.HasValue) style.ForeColor = fore.Value;
            Styles_[name] = style;
            return style;
        }

    }
}
