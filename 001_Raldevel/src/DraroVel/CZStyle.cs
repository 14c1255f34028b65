/*
 * Holds the back color, fore color and font used as one display style. The default style is a
 * white background with BlueViolet text and no font (null), so the consumer decides what happens
 * without a font. All three properties can be changed after construction.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;


namespace DraroVel
{
    public class CZStyle
    {
        public CZStyle()
            : this(Color.White, Color.BlueViolet, null)
        {

        }
        public CZStyle(Color BackColor, Color ForeColor, Font Font)
        {
            BackColor_ = BackColor;
            ForeColor_ = ForeColor;
            Font_ = Font;
        }

        private Color BackColor_;
        public Color BackColor
        {
            get { return BackColor_; }
            set { BackColor_ = value; }
        }
        private Color ForeColor_;
        public Color ForeColor
        {
            get { return ForeColor_; }
            set { ForeColor_ = value; }
        }
        private Font Font_;
        public Font Font
        {
            get { return Font_; }
            set { Font_ = value; }
        }
    }

}
