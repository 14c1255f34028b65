using System;

using DraroVel.Formats;

namespace DraroVel
{
    public class CZFormatNumberTyped : CZFormat
    {
        public CZFormatNumberTyped()
        {
        }

        /// <summary>
        /// Values that do not convert to double fall back to the base formatting; NaN shows the
        /// shared NaN text.
        /// </summary>
        public override string Format(object value)
        {
            string result;

            try
            {
                double val = Convert.ToDouble(value);
                if (double.IsNaN(val))
                    result = CFormats.Instance.NanString;
                else
                {
                    result = val.ToString();
                }
            }
            catch
            {
                result = base.Format(value);
            }

            return result;
        }
    }
}
