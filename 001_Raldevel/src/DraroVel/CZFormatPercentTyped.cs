/*
 * Formats double values as percentages without a sign by multiplying by 100, so 0.125 gives
 * "12.5". NaN shows the configured NaN text, and every other type goes to the base format.
 */
namespace DraroVel
{
    public class CZFormatPercentTyped : CZFormat
    {
        public CZFormatPercentTyped()
            : base() 
        {
        }

        public override string Format(object value)
        {
            string out_;
            // Matches only an exact double; float or decimal values fall through to the base
            // format.
            if (value.GetType() == typeof(double))
            {
                double valuePercent = (double)value * 100;
                if (double.IsNaN(valuePercent))
                    out_ = DraroVel.Formats.CFormats.Instance.NanString;
                else
                {
                    out_ = valuePercent.ToString();
                }
            }
            else
                out_ = base.Format(value);

            return out_;
        }
    }
}
