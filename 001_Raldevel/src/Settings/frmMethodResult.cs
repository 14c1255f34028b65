/*
 * Dialog that reports a method's return value. The constructor stores the result and the display
 * flags, then SetView adjusts the labels and the button. The Show Object button opens a frmObject
 * for the same result with the same three flags.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Settings
{
	public class frmMethodResult : System.Windows.Forms.Form
	{
		private object Result_;

		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.Label lblObjectString;
		private System.Windows.Forms.Button btnObject;
		private System.Windows.Forms.Button btnClose;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private bool ShowType_ = false;
		private bool ShowProperties_ = true;
		private bool ShowMethods_ = true;

		public frmMethodResult(object result, 
			bool showType, bool showProperties, bool showMethods)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			Result_ = result;
			ShowType_ = showType;
			ShowProperties_ = showProperties;
			ShowMethods_ = showMethods;

			// Runs after InitializeComponent and after the fields are stored, since it reads
			// Result_ and writes to the controls created there.
			SetView();
		}

		#region Windows Form Designer generated code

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

		private void InitializeComponent()
		{
			this.lblMessage = new System.Windows.Forms.Label();
			this.lblObjectString = new System.Windows.Forms.Label();
			this.btnObject = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new System.Drawing.Point(8, 8);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(280, 32);
			this.lblMessage.TabIndex = 0;
			this.lblMessage.Text = "The method was executed successfully and the following value was returned:";
			// 
			// lblObjectString
			// 
			this.lblObjectString.Location = new System.Drawing.Point(8, 40);
			this.lblObjectString.Name = "lblObjectString";
			this.lblObjectString.Size = new System.Drawing.Size(280, 40);
			this.lblObjectString.TabIndex = 1;
			// 
			// btnObject
			// 
			this.btnObject.Location = new System.Drawing.Point(48, 88);
			this.btnObject.Name = "btnObject";
			this.btnObject.Size = new System.Drawing.Size(88, 24);
			this.btnObject.TabIndex = 2;
			this.btnObject.Text = "Show Object";
			this.btnObject.Click += new System.EventHandler(this.btnObject_Click);
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(160, 88);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(88, 24);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// frmMethodResult
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(296, 119);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnObject);
			this.Controls.Add(this.lblObjectString);
			this.Controls.Add(this.lblMessage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmMethodResult";
			this.Text = "Method Result";
			this.ResumeLayout(false);
		}
		#endregion

		private void SetView()
		{
			// For a null result only the message changes; the object label stays empty and the
			// Show Object button stays in place.
			if (Result_ == null)
			{
				lblMessage.Text = "The method was executed successfully.";
			}
			else
			{
				// Primitive results such as int or double hide the object button; string and
				// decimal are not primitive, so they keep it.
				if (Result_.GetType().IsPrimitive)
				{
					btnObject.Enabled = false;
					btnObject.Visible = false;
					lblObjectString.Text = Result_.ToString();
				}
				else
				{
					lblObjectString.Text = Result_.ToString();
				}
			}
			DraroVel.CGui.SetModalForm(this);
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void btnObject_Click(object sender, EventArgs e)
		{
			// Opened with Show rather than ShowDialog, so this handler returns at once.
			frmObject frm = new frmObject(
				Result_, ShowType_, ShowProperties_, ShowMethods_);
			frm.Show();
		}
	}
}
