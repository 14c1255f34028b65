/*
 * Moves an existing text, number, percent or date field wrapper onto a different WinForms or
 * DevExpress editor control. CanCreateZControl decides whether the pair of types is supported.
 * CreateZControl then dispatches on the exact old field type to the matching factory method. Each
 * factory method carries the initial value, the null permission, the current value and the old
 * field's Changed subscribers over to the new wrapper.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace DraroVel.ControlsCustomization
{
	public class CZControlConverterZField : CZControlConverter
	{
		public CZControlConverterZField()
		{
		}

		public override CZControl CreateZControl(CZControl oldZControl, Control newControl)
		{
			// The check runs first, so an unsupported pair fails with ArgumentException before any
			// factory call is made.
			if (!CanCreateZControl(oldZControl, newControl.GetType())) throw new ArgumentException();
			if (oldZControl.GetType() == typeof(CZFieldText))
				return CreateZFieldText((CZFieldText)oldZControl, newControl);
			else if (oldZControl.GetType() == typeof(CZFieldNumber))
				return CreateZFieldNumber((CZFieldNumber)oldZControl, newControl);
			else if (oldZControl.GetType() == typeof(CZFieldPercent))
				return CreateZFieldPercent((CZFieldPercent)oldZControl, newControl);
			else if (oldZControl.GetType() == typeof(CZFieldDate))
				return CreateZFieldDate((CZFieldDate)oldZControl, newControl);
			// Not reached once CanCreateZControl has accepted the conversion.
			throw new ArgumentException();
		}


		public override bool CanCreateZControl(CZControl oldZControl, Type newControlType)
		{
			Type oldControlType = oldZControl.GetType();
			// CZField must be the direct base type and the field must be one of the four exact
			// types, so subclasses of those field types are refused.
			if (oldControlType.BaseType != typeof(CZField)) return false;
			if (oldControlType != typeof(CZFieldText) &&
				oldControlType != typeof(CZFieldNumber) &&
				oldControlType != typeof(CZFieldPercent) &&
				oldControlType != typeof(CZFieldDate)
				)
				return false;
			// The new control type is checked on its own, not against the field kind, so a date
			// field paired with a SpinEdit also passes.
			if (newControlType != typeof(TextBox) &&
				newControlType != typeof(TextEdit) &&
				newControlType != typeof(DateEdit) &&
				newControlType != typeof(SpinEdit)
				)
				return false;
			return true;
		}

		public CZControl CreateZFieldText(CZFieldText oldZField, Control newControl)
		{
			CZFieldText o = CZFieldFactory.Instance.CreateZFieldText(newControl, oldZField.InitialValue, oldZField.AllowNull);
			// Value is copied before the handlers are attached, so setting it does not reach the
			// old subscribers through the new field.
			o.Value = oldZField.Value;
			o.Changed += OnChangedCopy(oldZField);
			return o;
		}

		public CZControl CreateZFieldNumber(CZFieldNumber oldZField, Control newControl)
		{
			CZFieldNumber o = CZFieldFactory.Instance.CreateZFieldNumber(newControl, oldZField.InitialValue, oldZField.AllowNull);
			o.Value = oldZField.Value;
			o.Changed += OnChangedCopy(oldZField);
			return o;
		}

		public CZControl CreateZFieldDate(CZFieldDate oldZField, Control newControl)
		{
			CZFieldDate o = CZFieldFactory.Instance.CreateZFieldDate(newControl, oldZField.InitialValue, oldZField.AllowNull);
			o.Value = oldZField.Value;
			o.Changed += OnChangedCopy(oldZField);
			return o;
		}

		public CZControl CreateZFieldPercent(CZFieldPercent oldZField, Control newControl)
		{
			CZFieldPercent o = CZFieldFactory.Instance.CreateZFieldPercent(newControl, oldZField.InitialValue, oldZField.AllowNull);
			o.Value = oldZField.Value;
			o.Changed += OnChangedCopy(oldZField);
			return o;
		}

		/// <summary>
		/// Reads the private delegate field behind the Changed event by reflection, so that field
		/// must be declared on CZControl itself; when the old field has no subscribers the value is
		/// null and the += adds nothing.
		/// </summary>
		private System.EventHandler OnChangedCopy(CZControl zControl)
		{
			Type type = typeof(CZControl);
			System.Reflection.FieldInfo field1 = type.GetField("Changed",
				System.Reflection.BindingFlags.Instance |
				System.Reflection.BindingFlags.NonPublic |
				System.Reflection.BindingFlags.GetField);

			EventHandler value = (EventHandler)field1.GetValue(zControl);
			return value;
		}
	}
}
