/*
 * Modal About dialog: fixed size, centred on its parent, showing static labels and two clickable
 * links. The OK button is both accept and cancel button and carries DialogResult.OK, so Enter, Esc
 * and a click all close the dialog with that result. Link clicks hand the link text to the
 * operating system shell.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Calculators
{
	public class frmAbout : DevExpress.XtraEditors.XtraForm
	{
		private DevExpress.XtraEditors.SimpleButton btnOk;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.LinkLabel lnkWeb;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.LinkLabel lnkMail;
		private System.Windows.Forms.Label label5;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public frmAbout()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		private void lnkWeb_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// The displayed text itself is the target, so editing the label text changes where the
			// click goes.
			System.Diagnostics.Process.Start(lnkWeb.Text);
		}
		private void lnkMail_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Prefixing mailto: makes the shell open the default mail client addressed to the
			// label text.
			System.Diagnostics.Process.Start("mailto:"+lnkMail.Text);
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
			this.btnOk = new DevExpress.XtraEditors.SimpleButton();
			this.lblDescription = new System.Windows.Forms.Label();
			this.lnkWeb = new System.Windows.Forms.LinkLabel();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.lnkMail = new System.Windows.Forms.LinkLabel();
			this.label5 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			this.btnOk.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(59, 151);
			this.btnOk.LookAndFeel.SkinName = "Money Twins";
			this.btnOk.LookAndFeel.UseDefaultLookAndFeel = false;
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(100, 23);
			this.btnOk.TabIndex = 16;
			this.btnOk.Text = "OK";
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point(12, 9);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(198, 19);
			this.lblDescription.TabIndex = 18;
			this.lblDescription.Text = "MG Soft © Exotic Options Calculator";
			this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lnkWeb
			// 
			this.lnkWeb.AutoSize = true;
			this.lnkWeb.Location = new System.Drawing.Point(12, 66);
			this.lnkWeb.Name = "lnkWeb";
			this.lnkWeb.Size = new System.Drawing.Size(85, 13);
			this.lnkWeb.TabIndex = 19;
			this.lnkWeb.TabStop = true;
			this.lnkWeb.Text = "www.mirero.example";
			this.lnkWeb.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkWeb_LinkClicked);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 28);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(198, 19);
			this.label1.TabIndex = 20;
			this.label1.Text = "Version 1.0 beta";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 47);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(198, 19);
			this.label2.TabIndex = 21;
			this.label2.Text = "Release date: April 3, 2009";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(12, 92);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(198, 19);
			this.label3.TabIndex = 22;
			this.label3.Text = "Please send us your comments and";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(12, 111);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(60, 19);
			this.label4.TabIndex = 23;
			this.label4.Text = "inquiries at";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lnkMail
			// 
			this.lnkMail.AutoSize = true;
			this.lnkMail.Location = new System.Drawing.Point(70, 113);
			this.lnkMail.Name = "lnkMail";
			this.lnkMail.Size = new System.Drawing.Size(101, 13);
			this.lnkMail.TabIndex = 24;
			this.lnkMail.TabStop = true;
			this.lnkMail.Text = "support@mirero.example";
			this.lnkMail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkMail_LinkClicked);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(165, 111);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(19, 19);
			this.label5.TabIndex = 25;
			this.label5.Text = ".";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// frmAbout
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnOk;
			this.ClientSize = new System.Drawing.Size(216, 186);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.lnkMail);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lnkWeb);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.btnOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.LookAndFeel.SkinName = "Money Twins";
			this.LookAndFeel.UseDefaultLookAndFeel = false;
			this.MaximumSize = new System.Drawing.Size(222, 222);
			this.MinimumSize = new System.Drawing.Size(222, 222);
			this.Name = "frmAbout";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
