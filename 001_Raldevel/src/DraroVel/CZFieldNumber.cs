using System;
using System.Windows.Forms;
using DraroVel.Formats;
using DraroVel.Validation;

namespace DraroVel
{
    public class CZFieldNumber : CZField    
    {        
        /// <summary>
        /// Starts with a null initial value and with null allowed.
        /// </summary>
        public CZFieldNumber(CZFieldControl zFieldControl)
            : base(zFieldControl, null, true)
        {
        }

        public CZFieldNumber(CZFieldControl zFieldControl, object initialValue, bool allowNull)
            : base(zFieldControl, initialValue, allowNull)
        {
        }

        public CZFieldNumber(Control control)
            : base(CZFieldFactory.Instance.CreateZFieldControl(control))
        {
        }

        public CZFieldNumber(Control control, object initialValue, bool allowNull)
            : base(CZFieldFactory.Instance.CreateZFieldControl(control), initialValue, allowNull)
        {
        }

        public CZFieldNumber(IFieldControl FieldControl)
            : base(FieldControl)
        {
        }

        public CZFieldNumber(IFieldControl fieldControl, object initialValue, bool allowNull)
            : base(fieldControl, initialValue, allowNull)
        {
        }

        public CZFieldNumber(TextBox textBox)
            : base(textBox)
        {
        }

        public CZFieldNumber(TextBox textBox, 
            object initialValue,    
            bool allowNull)
            : base(textBox, initialValue, allowNull)
        {
        }

        /// <summary>
        /// Supplies the number formats for formatted display and for typed input.
        /// </summary>
        protected override void SetFormats()
        {
            FormatFormatted = new CZFormatNumberFormatted();
            FormatTyped = new CZFormatNumberTyped();
        }

        /// <summary>
        /// Parses with the current culture, so "12" yields a boxed 12.0. Any failure, including
        /// null or non-numeric text such as "abc", yields null instead of an exception.
        /// </summary>
        public override object FromTypedToValue(string Text)
        {
            double res;
            try
            {
                res = double.Parse(Text);
            }
            catch
            {
                return null;
            }
            return res;
        }

        public override object Value
        {
            set
            {
                try
                {
                    // Non-null values are stored as double, so an int 3 or the string "3" both
                    // become 3.0; null passes through unchanged.
                    if (value != null)
                    {
                        double val = Convert.ToDouble(value);
                        base.Value = val;
                    }
                    else
                        base.Value = value;
                }
                catch
                {
                    // Any exception from the conversion or from the base setter is replaced by
                    // this one, and the original exception is not kept.
                    throw new ArgumentException("Passed value is not a number.", "ValueObject");
                }
            }
        }

        public override object InitialValue
        {
            get
            {
                // Always returns a boxed int 0, not a double.
                return 0;
            }
        }

    }
}
