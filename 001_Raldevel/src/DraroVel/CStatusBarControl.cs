/*
 * A panel used as a status bar: a text label on the left and a progress bar, docked at the bottom
 * and held to a height of 24 pixels. The Anchor and Dock setters ignore assignments, InitLayout
 * sets the bottom dock through the base class, and SetBoundsCore replaces any requested height.
 * The other properties pass straight through to the label or the progress bar, with the position
 * clamped to 0 to 100.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DraroVel
{
	public class CStatusBarControl : DevExpress.XtraEditors.PanelControl
	{
        private System.Windows.Forms.Label lblText;
        private DevExpress.XtraEditors.ProgressBarControl prgBar;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CStatusBarControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblText = new System.Windows.Forms.Label();
            this.prgBar = new DevExpress.XtraEditors.ProgressBarControl();
            ((System.ComponentModel.ISupportInitialize)(this.prgBar.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lblText
            // 
            this.lblText.AutoSize = true;
            this.lblText.BackColor = System.Drawing.Color.Transparent;
            this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblText.Location = new System.Drawing.Point(4, 4);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(0, 16);
            this.lblText.TabIndex = 0;
            // 
            // prgBar
            // 
            this.prgBar.Location = new System.Drawing.Point(200, 5);
            this.prgBar.Name = "prgBar";
            this.prgBar.TabIndex = 1;
            this.prgBar.TabStop = false;
            // 
            // CStatusBarControl
            // 
            this.Controls.Add(this.prgBar);
            this.Controls.Add(this.lblText);
            this.Size = new System.Drawing.Size(400, 24);
            ((System.ComponentModel.ISupportInitialize)(this.prgBar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		#region Overrides

		protected override void InitLayout()
		{
			base.InitLayout();
			// Set through base because this class's Dock setter discards values, including those
			// from the designer.
			base.Dock = System.Windows.Forms.DockStyle.Bottom;
		}
		[Browsable(false)]
		public override System.Windows.Forms.AnchorStyles Anchor
		{
			get
			{
				return base.Anchor;
			}
			// Assignments are discarded, keeping the layout fixed to the bottom dock.
			set
			{
				//dont change;
			}
		}
		[Browsable(false)]
		public override System.Windows.Forms.DockStyle Dock
		{
			get
			{
				return base.Dock;
			}
			// Discarded so the bar cannot be undocked; InitLayout sets the only dock used.
			set
			{
				//dont change;
			}
		}
		[Browsable(true)]
        [DefaultValue("Status Bar")]
        public override string Text
        {
            get
            {
                // The panel's text is the label's text, shown at the left edge.
                return lblText.Text;
            }
            set
            {
                lblText.Text = value;
            }
        }
        #endregion

		#region Public methods
		[DefaultValue("DockStyle.None")]
		[Browsable(true)]
		public DockStyle ProgressBarDock
		{
			get
			{
				return prgBar.Dock;
			}
			set
			{
				prgBar.Dock = value;
			}
		}
		[DefaultValue(0)]
		[Browsable(true)]
        public int ProgressBarPosition
		{
			get
			{
				return prgBar.Position;
			}
			set
			{
				// Values below 0 become 0 and values above 100 become 100, so -5 shows 0 and 150
				// shows 100.
				int correctedValue = value;
				if (value < 0)
					correctedValue = 0;
				else if (value > 100)
					correctedValue = 100;
				else
					correctedValue = value;
				prgBar.Position = correctedValue;
			}
		}
        [Browsable(true)]
        [DefaultValue(true)]
        public bool ProgressBarVisible
        {
            get
            {
                return prgBar.Visible;
            }
            set
            {
                prgBar.Visible = value;
            }
        }
        [Browsable(true)]
        [DefaultValue(200)]
        public int ProgressBarLeft
        {
            get
            {
                return prgBar.Left;
            }
            set
            {
                prgBar.Left = value;
            }
        }

		[DefaultValue(75)]
		[Browsable(true)]
        public int ProgressBarWidth
        {
            get
            {
                return prgBar.Width;
            }
            set
            {
                prgBar.Width = value;
            }
        }

		#endregion 

		#region Private methods

		protected override void SetBoundsCore(int x, int y, int width, int height, System.Windows.Forms.BoundsSpecified specified)
		{
			// Height is forced to 24 whatever is requested; x, y and width are kept.
			base.SetBoundsCore(x, y, width, 24, specified);
		}

		#endregion
	}
}
