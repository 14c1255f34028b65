/*
 * A zero-height, fully transparent form, hidden from the taskbar and with minimize and maximize
 * disabled, so it exists without showing anything on screen.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace ExcelLink
{
	public class frmHiddenForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;

		public frmHiddenForm()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(132, 0);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmHiddenForm";
			this.Opacity = 0;
			this.ShowInTaskbar = false;
			this.TransparencyKey = System.Drawing.Color.Transparent;
		}
	}
}
