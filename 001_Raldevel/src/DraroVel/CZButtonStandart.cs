/*
 * Binds a WinForms Button to CZButton: the value is shown as the button text, and each click
 * raises OnChanged.
 */
using System;
using System.Windows.Forms;

namespace DraroVel
{
	public class CZButtonStandart : CZButton
	{
		Button Button_;

		public CZButtonStandart(Button button) : this(button, button.Text)
		{}

		public CZButtonStandart(Button button, object initialValue) : base(button, initialValue)
		{
			Button_ = button;
			Button_.Click +=new EventHandler(Button__Click);
			Value = initialValue;
		}

		public override object Value 
		{
			set 
			{
				base.Value = value;
				// A null value clears the text; otherwise the text is value.ToString().
				if(Value == null) Button_.Text = "";
				else Button_.Text = value.ToString();
			}
			get 
			{return base.Value;}
		}
		
		private void Button__Click(object sender, EventArgs e)
		{
			OnChanged();
		}
	}
}
