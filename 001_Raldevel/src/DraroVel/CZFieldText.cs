/*
 * Specializes CZField for plain text: both the formatted and the typed format are CZFormatText,
 * and typed input becomes the value unchanged. The constructors only forward to the base. They
 * accept a CZFieldControl, a Control converted through CZFieldFactory, an IFieldControl or a
 * TextBox, each with or without an initial value and null flag.
 */
using System.Windows.Forms;

namespace DraroVel
{
	/// <summary>
	/// CZField for string.
	/// </summary>
	public class CZFieldText : CZField
	{
		//---------------------constructors
		public CZFieldText(CZFieldControl zFieldControl) : this(zFieldControl, null, true) {}
		/// <summary>
		/// The one-argument CZFieldControl form chains here with a null initial value and allowNull
		/// set to true.
		/// </summary>
		public CZFieldText(CZFieldControl zFieldControl, object initialValue, bool allowNull) : base(zFieldControl, initialValue, allowNull) {}
		//--------------------constructor from Control
		public CZFieldText(Control control) : base(CZFieldFactory.Instance.CreateZFieldControl(control)) {}
		public CZFieldText(Control control, object initialValue, bool allowNull) : base(CZFieldFactory.Instance.CreateZFieldControl(control), initialValue, allowNull) {}
		//-------------------constructor from IFieldControl
		public CZFieldText(IFieldControl FieldControl) : base(FieldControl) {}
		public CZFieldText(IFieldControl fieldControl, object initialValue, bool allowNull) : base(fieldControl, initialValue, allowNull) {}
		//-------------------constructor from TextBox
		public CZFieldText(TextBox textBox) : base(textBox) {}
		public CZFieldText(TextBox textBox, object initialValue, bool allowNull) :  base(textBox, initialValue, allowNull) {}
		//-----------------SetFormats----
		protected override void SetFormats()
		{
			FormatFormatted = new CZFormatText();
			FormatTyped = new CZFormatText();
		}
		//-------------------FromTypedToValue---------------------
		public override object FromTypedToValue(string Text) 
		{
			// No parsing or trimming is done, so the typed string, including null or empty,
			// becomes the value as is.
			return Text;
		}
	}
}
