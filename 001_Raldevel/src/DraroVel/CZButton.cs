/*
 * Base for button wrappers that keeps a Value of its own and lets Enabled be set from any thread.
 */
using System;
using System.Windows.Forms;

namespace DraroVel
{
	public abstract class CZButton : CZControl
	{
		public CZButton(Control control, object initialValue) : base(control)
		{}

		Object Value_;
		public override object Value
		{
			get
			{return Value_;}
			set
			{Value_ = value;}
		}

		public virtual bool Enabled
		{
			get{return Control.Enabled;}
			set{SetEnabled(value);}
		}

		private void SetEnabled(bool value)
		{
			// Off the UI thread, the call re-runs through Control.Invoke on the control's thread.
			if(Control.InvokeRequired)
				Control.Invoke(new SetEnabledDelegate(SetEnabled), new object[]{value});
			else
			{
				Control.Enabled = value;
			}
		}
		private delegate void SetEnabledDelegate(bool value);
	}
}
