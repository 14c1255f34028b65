/*
 * An edit field for a percentage that is shown and typed as a whole number but held as a fraction,
 * so typing 90 stores 0.9.
 */
using System;
using System.Windows.Forms;

namespace DraroVel
{
    /**
    *   @ingroup ZLibGUIDraroVel
    *   @brief CZFieldPercent provides a double value in percent format.
    *
    *   CZFieldPercent provides support for percents given in human readable form, e.g. \90, \b not as \0.9 etc.
    */

    public class CZFieldPercent : CZField
    {
        /// <summary>
        /// Starts with a null initial value and allows null.
        /// </summary>
        public CZFieldPercent(CZFieldControl zFieldControl)
            : base(zFieldControl, null, true)                                                       { }

        public CZFieldPercent(CZFieldControl zFieldControl, object initialValue, bool allowNull)
            : base(zFieldControl, initialValue, allowNull)                                          { }


        /// <summary>
        /// The factory chooses the wrapper for the control; the initial value and null handling
        /// come from the base constructor.
        /// </summary>
        public CZFieldPercent(Control control)
            : base(CZFieldFactory.Instance.CreateZFieldControl(control))                            { }

        /// <summary>
        /// Wraps the control through the factory, then chains to the CZFieldControl constructor.
        /// </summary>
        public CZFieldPercent(Control control, object initialValue, bool allowNull)
            : this(CZFieldFactory.Instance.CreateZFieldControl(control), initialValue, allowNull)   { }


        public CZFieldPercent(IFieldControl FieldControl)
            : base(FieldControl)                                                                    { }

        public CZFieldPercent(IFieldControl fieldControl, object initialValue, bool allowNull)
            : base(fieldControl, initialValue, allowNull)                                           { }


        public CZFieldPercent(TextBox textBox)
            : base(textBox)                                                                         { }

        public CZFieldPercent(TextBox textBox, object initialValue, bool allowNull)
            : base(textBox, initialValue, allowNull)                                                { }

        /// <summary>
        /// Percent formats are used both for display and while typing.
        /// </summary>
        protected override void SetFormats()
        {
            FormatFormatted = new CZFormatPercentFormatted();
            FormatTyped = new CZFormatPercentTyped();
        }

        /// <summary>
        /// Parses Text in the current culture, and any parse failure yields null instead of
        /// throwing. Example: '12.5', under a culture with '.' as decimal mark, gives 12.5 / 100 =
        /// 0.125.
        /// </summary>
        public override object FromTypedToValue(string Text)
        {
            double          x;

            try
            {
                x = System.Double.Parse(Text);
            }
            catch
            {
                return null;
            }

            return x / 100.0;
        }


        /// <summary>
        /// A new field starts at 0.0, that is, zero percent.
        /// </summary>
        public override object InitialValue { get { return 0.0; } }
    }
}
