/*
 * Modal prompt with one text box and OK/Cancel buttons, with optional masked input. Static helpers
 * parse the answer as a double or an int.
 */
using System;
using System.Drawing;

namespace DraroVel
{

	public class frmInputBox : System.Windows.Forms.Form
	{
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.SimpleButton btnOk;
		private System.Windows.Forms.Label lbl;
		private System.Windows.Forms.TextBox txt;

		private System.ComponentModel.Container components = null;

		public frmInputBox(string labelText, string text, bool password)
		{
			InitializeComponent();
			Text = CGui.FormText;
			lbl.Text = labelText;
			txt.Text = text;
			// Password mode masks every typed character with '*'.
			if (password) txt.PasswordChar = "*".ToCharArray()[0];
		}

		public frmInputBox(string labelText) : this(labelText, "", false) {}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.btnOk = new DevExpress.XtraEditors.SimpleButton();
			this.lbl = new System.Windows.Forms.Label();
			this.txt = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom|System.Windows.Forms.AnchorStyles.Right;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(208, 72);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(120, 72);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "OK";
			// 
			// lbl
			// 
			this.lbl.Location = new System.Drawing.Point(8, 8);
			this.lbl.Name = "lbl";
			this.lbl.Size = new System.Drawing.Size(280, 23);
			this.lbl.TabIndex = 3;
			this.lbl.Text = "Please enter your text:";
			this.lbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt
			// 
			this.txt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.txt.Location = new System.Drawing.Point(8, 40);
			this.txt.Name = "txt";
			this.txt.Size = new System.Drawing.Size(272, 20);
			this.txt.TabIndex = 0;
			// 
			// frmInputBox
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(290, 104);
			this.Controls.Add(this.txt);
			this.Controls.Add(this.lbl);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnCancel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmInputBox";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Input Box";
			this.Load += new System.EventHandler(this.frmInputBox_Load);
			this.ResumeLayout(false);
            this.PerformLayout();
		}

		/// <summary>
		/// Focusing and selecting the text on load lets typing replace the initial value at once.
		/// </summary>
		private void frmInputBox_Load(object sender, EventArgs e)
		{
			txt.Focus();
			txt.SelectAll();
		}

		public string TextEntered { get { return txt.Text; } set { txt.Text = value; } }

		public static double AskDouble(string text, double initialValue)
		{
			frmInputBox f = new frmInputBox(text, initialValue.ToString(), false);
			// NaN signals "no value": it is returned on Cancel and when parsing fails, because the
			// parse exception is swallowed.
			double value = double.NaN;
			if (CGui.ShowDialog(f)== System.Windows.Forms.DialogResult.OK)
			{
				try
				{
					value = double.Parse(f.TextEntered);
				}
				catch
				{
				}
			}
			return value;
		}

		public static int AskInt(string text, int initialValue)
		{
			double value = AskDouble(text, initialValue);
			int intValue = 0;
			// Convert.ToInt32 rounds half to even (2.5 gives 2, 3.5 gives 4); Cancel or unparsable
			// input yields 0.
			if (!double.IsNaN(value)) intValue = Convert.ToInt32(value);
			return intValue;
		}
	}
}
