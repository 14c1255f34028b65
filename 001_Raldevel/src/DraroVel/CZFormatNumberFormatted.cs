using System.Drawing;
using DraroVel.Formats;

namespace DraroVel
{
    public class CZFormatNumberFormatted : CZFormat
    {
        ///////////////////////////////////////////////////////////
        //  All formats are interpreted twice, first by this classes
        //  and then in the case of FormatString.Double by CFormats.
        //  This double interpretation is necessary because CFormats 
        //  has these format strings already in use!
        //

        public CZFormatNumberFormatted()
        {
            FormatString = DraroVel.Formats.CFormats.Formats.Number;
        }


        /// <summary>
        /// Any value that cannot be converted to double falls back to the base formatting instead
        /// of throwing.
        /// </summary>
        public override string Format(object Value)
        {
            try
            {
                double      number = System.Convert.ToDouble(Value);

                ///////////////////////////////////////////////////////////
                //  CFormats can handle these strings
                //
                string      ret = DraroVel.Formats.CFormats.Instance.DoubleToString(number, FormatString);

                return ret;
            }
            catch (System.Exception)
            {
                return base.Format(Value);
            }
        }

        public override CZStyle GetStyle(object Value)
        {
            // Only boxed doubles get the red or black colour. Value must not be null, because
            // GetType is called on it.
            if (Value.GetType() == typeof(double))
            {
                double          v = (double)Value;

                CZStyle         style = new CZStyle();
                if (v < 0)      style.ForeColor = Color.Red;
                else            style.ForeColor = Color.Black;

                return style;
            }
            else
                return base.GetStyle(Value);
        }

    }
}
