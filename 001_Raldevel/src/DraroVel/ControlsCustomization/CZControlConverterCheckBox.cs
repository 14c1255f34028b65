/*
 * Rebuilds a CZCheckBox around a new control that is a WinForms CheckBox or a DevExpress
 * CheckEdit. It carries over the checked state, the caption text and the handlers already
 * subscribed to Changed. CanCreateZControl defines the accepted pair of types, and CreateZControl
 * refuses anything else with an ArgumentException.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Reflection;

namespace DraroVel.ControlsCustomization
{
    public class CZControlConverterCheckBox : CZControlConverter
    {
        public CZControlConverterCheckBox() : base() { }

        public override CZControl CreateZControl(CZControl oldZControl, Control newControl)
        {
            if (!CanCreateZControl(oldZControl, newControl.GetType())) throw new ArgumentException();
            // Only an exact CZCheckBox is converted, as CanCreateZControl checks.
            if (oldZControl.GetType() == typeof(CZCheckBox)) return CreateCheckBox((CZCheckBox)oldZControl, newControl);
            else throw new ArgumentException();
        }

        public override bool CanCreateZControl(CZControl oldZControl, Type newControlType)
        {
            Type oldControlType = oldZControl.GetType();
            // Only an exact CZCheckBox is converted.
            if (oldControlType != typeof(CZCheckBox)) return false;

            // Requires an exact type match, so subclasses of CheckBox or CheckEdit are refused.
            if (newControlType != typeof(CheckBox) && newControlType != typeof(CheckEdit)) return false;

            return true;
        }

        public CZControl CreateCheckBox(CZCheckBox oldCheckBox, Control newControl)
        {
            CZCheckBox zCheckBox = new CZCheckBox(newControl);
            // Value and text are copied before the old handlers are attached, so the copying
            // itself reaches none of them.
            zCheckBox.Value = oldCheckBox.Value;
            zCheckBox.Control.Text = oldCheckBox.Control.Text;
            zCheckBox.Changed += OnChangedCopy(oldCheckBox);
            return zCheckBox;
        }

        private EventHandler OnChangedCopy(CZControl zControl)
        {
            Type type = typeof(CZControl);
            // Reads, through reflection, the non-public field of CZControl that stores the Changed
            // event's delegate, so every handler of the old control is attached to the new one in
            // a single +=. With no handlers the field is null, and adding null leaves Changed as
            // it was.
            FieldInfo field = type.GetField("Changed", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField);
            EventHandler eventHandler = (EventHandler)field.GetValue(zControl);
            return eventHandler;
        }
    }
}
