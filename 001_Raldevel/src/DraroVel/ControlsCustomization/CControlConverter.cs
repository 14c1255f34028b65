/*
 * Copies size, position, text, visibility, enabled state and parent from rhs onto lhs;
 * SetAsControl is virtual, so subclasses may copy more.
 */
using System.Windows.Forms;

namespace DraroVel.ControlsCustomization
{
	public class CControlConverter
	{
		public CControlConverter()
		{
		}

		public virtual void SetAsControl(Control lhs, Control rhs)
		{
            
			lhs.Height = rhs.Height;
			lhs.Width = rhs.Width;
			lhs.Top = rhs.Top;
			lhs.Left = rhs.Left;
			lhs.Text = rhs.Text;
			lhs.Visible = rhs.Visible;
			lhs.Enabled = rhs.Enabled;
		    lhs.Parent = rhs.Parent;
            
            
		}
	}


}
