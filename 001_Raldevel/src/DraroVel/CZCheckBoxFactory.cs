/*
 * Singleton that wraps either a Windows Forms CheckBox or a DevExpress CheckEdit in the matching
 * CZCheckBoxControl. CreateZCheckBox then wraps that control in a CZCheckBox.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DraroVel
{
	public class CZCheckBoxFactory
	{
		private static CZCheckBoxFactory Instance_ = new CZCheckBoxFactory();
		private CZCheckBoxFactory()
		{}
		
		public static CZCheckBoxFactory Instance
		{ get{ return Instance_; } }
		
		public CZCheckBoxControl CreateZCheckBoxControl(Control control)
		{
			// Compares exact types, so subclasses of CheckBox or CheckEdit are rejected with
			// ArgumentException, and a null control throws from GetType.
			if(control.GetType() == typeof(CheckBox))
				return CreateZCheckBoxControl((CheckBox)control);
			else
			if(control.GetType() == typeof(CheckEdit))
				return CreateZCheckBoxControl((CheckEdit)control);
			else
				throw new ArgumentException("Passed control is not supported.", "control");
		}
		
		public CZCheckBoxControl CreateZCheckBoxControl(CheckBox control)
		{
			return new CZCheckBoxControlWindows(control);
		}
		
		public CZCheckBoxControl CreateZCheckBoxControl(CheckEdit control)
		{
			return new CZCheckBoxControlDevExpress(control);
		}
		
		public CZCheckBox CreateZCheckBox(Control control)
		{
			CZCheckBoxControl controlWrapper = CreateZCheckBoxControl(control);

			return new CZCheckBox(controlWrapper);
		}
	}
}
