/*
 * Formats double values as percentages through the shared CFormats instance and colours them red
 * when negative and black otherwise. Any other value type is handled by CZFormat.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DraroVel
{
	#region CZFormat classes
	public class CZFormatPercentFormatted : CZFormat
	{
		public CZFormatPercentFormatted()
		{
		}

		public override string Format(object Value)
		{
			string str = "";
			// Only an exactly boxed double matches, so an int or decimal goes to the base
			// formatter; a null Value throws on GetType.
			if (Value.GetType() == typeof(double))
			{
				double DoubleValue = (double)Value;

				str = Formats.CFormats.Instance.DoublePercentToString(DoubleValue);
			}
			else
			{
				str = base.Format(Value);
			}
			return str;
		}

		public override CZStyle GetStyle(object Value)
		{
			if (Value.GetType() == typeof(double))
			{
				double DoubleValue = (double)Value;

				CZStyle ZStyle= new CZStyle();

				// Zero counts as non-negative and is drawn black.
				if (DoubleValue < 0)
				{
					ZStyle.ForeColor = Color.Red;
				}
				else
				{
					ZStyle.ForeColor = Color.Black;
				}

				return ZStyle;
			}
			else
			{
				return base.GetStyle(Value);
			}
		}
	}
	#endregion
}
