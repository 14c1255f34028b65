/*
 * A resizable dialog showing a string in a multiline, scrollable text box. The Copy button puts
 * the current text on the clipboard. The Close button is also the form's cancel button, so Escape
 * closes the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DraroVel
{
	public class frmText : System.Windows.Forms.Form
	{
        private System.Windows.Forms.TextBox txt;
        private DevExpress.XtraEditors.SimpleButton btnClose;
        private DevExpress.XtraEditors.SimpleButton btnCopy;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmText()
		{
			InitializeComponent();
            CGui.SetFormIsResizable(this);
		}

		public frmText(string text): this()
		{
			// A null text is shown as an empty box.
			if (text ==  null)
				text = "";
			TextInField = text;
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
        
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmText));
            this.txt = new System.Windows.Forms.TextBox();
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            this.btnCopy = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // txt
            // 
            this.txt.AcceptsReturn = true;
            this.txt.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
            this.txt.Location = new System.Drawing.Point(8, 8);
            this.txt.Multiline = true;
            this.txt.Name = "txt";
            this.txt.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txt.Size = new System.Drawing.Size(272, 248);
            this.txt.TabIndex = 0;
            this.txt.Text = "";
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(200, 264);
            this.btnClose.Name = "btnClose";
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCopy.Location = new System.Drawing.Point(112, 264);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.TabIndex = 2;
            this.btnCopy.Text = "Copy";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // frmText
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(288, 294);
            this.Controls.Add(this.btnCopy);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.txt);
            this.Icon = null;
            this.Name = "frmText";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Text";
            this.ResumeLayout(false);

		}
        #endregion

        #region Public methods
        public string TextInField
        {
            get
            {
                return txt.Text;
            }
            set
            {
                txt.Text = value;
                // Selecting everything after setting the text lets the user replace or copy it in
                // one step.
                txt.SelectAll();
            }
        }
        #endregion

        #region Events handlers
        private void btnClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void btnCopy_Click(object sender, System.EventArgs e)
        {
            // Copies the box's current text, including any edits the user made.
            System.Windows.Forms.Clipboard.SetDataObject(TextInField);
        }
        #endregion
    }
}
