/*
 * A single shared factory that turns a WinForms or DevExpress editor into the matching
 * CZFieldControl wrapper, and then into a typed field object. Each CreateZField* method first
 * builds the wrapper through CreateZFieldControl(Control) and passes it to the field's
 * constructor. The control types accepted there are therefore the only ones these methods can
 * build fields on. The overloads with initialValue and allowNull forward both unchanged, and the
 * shorter ones leave the defaults to the field constructors.
 */
using System;
using System.Windows.Forms;
using DraroVel;
using DevExpress.XtraEditors;

namespace DraroVel
{
    public class CZFieldFactory
    {
        private CZFieldFactory()
        { }

        /// <summary>
        /// Created when the class is initialized; the private constructor prevents any other
        /// instance.
        /// </summary>
        private static CZFieldFactory Instance_ = new CZFieldFactory();

        public static CZFieldFactory Instance
        {
            get
            {
                return CZFieldFactory.Instance_;
            }
        }

        public CZFieldControl CreateZFieldControl(Control control)
        {
            // Uses exact runtime-type equality, so each listed type maps to one wrapper; for
            // example, a SpinEdit gives CZFieldControlNumber. A control whose type is a subclass
            // of a listed type is not matched and ends in the ArgumentException.
            if (control.GetType() == typeof(TextBox))
                return CreateZFieldControl((TextBox)control);
            else if (control.GetType() == typeof(TextEdit))
                return CreateZFieldControl((TextEdit)control);
            else if (control.GetType() == typeof(DateEdit))
                return CreateZFieldControl((DateEdit)control);            
            else if (control.GetType() == typeof(SpinEdit))
                return CreateZFieldControl((SpinEdit)control);
            else if (control.GetType() == typeof(TimeEdit))
                return CreateZFieldControl((TimeEdit)control);
            else
                throw new ArgumentException("Passed control is not supported.", "control");
        }

        public CZFieldControl CreateZFieldControl(TextBox control)
        {
            return new CZFieldControlWindows(control);
        }

        public CZFieldControl CreateZFieldControl(TextEdit control)
        {
            return new CZFieldControlDevExpress(control);
        }

        public CZFieldControl CreateZFieldControl(DateEdit control)
        {
            return new CZFieldControlDate(control);
        }
        
        public CZFieldControl CreateZFieldControl(SpinEdit control)
        {
            return new CZFieldControlNumber(control);
        }

        public CZFieldControl CreateZFieldControl(TimeEdit control)
        {
            return new CZFieldControlTime(control);
        }

        /// <summary>
        /// Builds the wrapper from the IFieldControl's Control, then copies its Text and Style onto
        /// the new wrapper.
        /// </summary>
        public CZFieldControl CreateZFieldControl(IFieldControl fieldControl)
        {
            CZFieldControl res = this.CreateZFieldControl(fieldControl.Control);
            res.Text = fieldControl.Text;
            res.Style = fieldControl.Style;
            return res;
        }

        /// <summary>
        /// Unsupported controls fail with ArgumentException before any field is created.
        /// </summary>
        public CZFieldText CreateZFieldText(Control control)
        {
            CZFieldControl zfc = this.CreateZFieldControl(control);
            return new CZFieldText(zfc);
        }

        public CZFieldText CreateZFieldText(
            Control control,
            object initialValue,
            bool allowNull)
        {
            CZFieldControl zfc = this.CreateZFieldControl(control);
            return new CZFieldText(zfc, initialValue, allowNull);
        }

        public CZFieldDate CreateZFieldDate(Control control)
        {
            CZFieldControl zfc = this.CreateZFieldControl(control);
            return new CZFieldDate(zfc);
        }

        public CZFieldDate CreateZFieldDate(
            Control control,
            object initialValue,
            bool allowNull)
        {
            CZFieldControl zfc = this.CreateZFieldControl(control);
            return new CZFieldDate(zfc, initialValue, allowNull);
        }

        /// <summary>
        /// Any supported control can back a number field; the control type selects only the
        /// wrapper, not the kind of field.
        /// </summary>
        public CZFieldNumber CreateZFieldNumber(Control control)
        {
            CZFieldControl zfc = this.CreateZFieldControl(control);
            return new CZFieldNumber(zfc);
        }

        public CZFieldNumber CreateZFieldNumber(
            Control control,
            object initialValue,
            bool allowNull)
        {
            CZFieldControl zfc = this.CreateZFieldControl(control);
            return new CZFieldNumber(zfc, initialValue, allowNull);
        }

        public CZFieldPercent CreateZFieldPercent(Control control)
        {
            CZFieldControl zfc = this.CreateZFieldControl(control);
            return new CZFieldPercent(zfc);
        }

        public CZFieldPercent CreateZFieldPercent(
            Control control,
            object initialValue,
            bool allowNull)
        {
            CZFieldControl zfc = this.CreateZFieldControl(control);
            return new CZFieldPercent(zfc, initialValue, allowNull);
        }
    }
}
