/*
 * Shows a stored value as a label's text, updating the text whenever Value is set.
 */
using System;
using System.Timers;
using System.Windows.Forms;
using DraroVel;

namespace DraroVel
{
  public class CZLabel : CZControl
	{
		private Label Control_;
		private Object Value_;

		public CZLabel(Label label, Object initValue) : base(label)
		{
			Control_ = label;
			Value_ = initValue;
			// initValue and any later value must be non-null, as ToString is called on them.
			Control_.Text = initValue.ToString();
		}

		public override object Value
		{
			get
			{return Value_;}
			set
			{
				Value_ = value;
				Control_.Text = value.ToString();
			}
		}
		
	}
}
