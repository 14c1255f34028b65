using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Raldevel
{
	#region frmSplashScreen
	public class frmSplashScreen : System.Windows.Forms.Form, ISplashScreenForm 
	{
		#region LifeCycle

		private System.Windows.Forms.LinkLabel lnkEmail;
		public System.Windows.Forms.LinkLabel lnkSecurity;
		private System.Windows.Forms.ProgressBar prg;
		private System.Windows.Forms.Label lblProgressText;
		private System.Windows.Forms.Label lblCopyrightText;
		private System.Windows.Forms.Label lblApplicationName;

		private bool CloseOnClick_ = false;

		public frmSplashScreen(string applicationName, string copyrightText, bool progressBarVisible, bool progressTextVisible, Bitmap image)
		{
			InitializeComponent();

			// Only the text is set here. InitializeComponent leaves these labels and both links
			// hidden, and this constructor does not show them.
			this.lblApplicationName.Text = applicationName;
			this.lblCopyrightText.Text = copyrightText;

			this.ProgressBar.Visible = progressBarVisible;
			this.lblProgressText.Visible = progressTextVisible;

			// A null image keeps the background loaded from the form's resources.
			if (image != null)
				this.BackgroundImage = image;
		}

		protected override void Dispose( bool disposing )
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSplashScreen));
			this.prg = new System.Windows.Forms.ProgressBar();
			this.lblProgressText = new System.Windows.Forms.Label();
			this.lblCopyrightText = new System.Windows.Forms.Label();
			this.lblApplicationName = new System.Windows.Forms.Label();
			this.lnkEmail = new System.Windows.Forms.LinkLabel();
			this.lnkSecurity = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// prg
			// 
			this.prg.Location = new System.Drawing.Point(296, 216);
			this.prg.Name = "prg";
			this.prg.Size = new System.Drawing.Size(168, 16);
			this.prg.TabIndex = 4;
			// 
			// lblProgressText
			// 
			this.lblProgressText.BackColor = System.Drawing.Color.Transparent;
			this.lblProgressText.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lblProgressText.ForeColor = System.Drawing.Color.GhostWhite;
			this.lblProgressText.Location = new System.Drawing.Point(295, 237);
			this.lblProgressText.Name = "lblProgressText";
			this.lblProgressText.Size = new System.Drawing.Size(168, 16);
			this.lblProgressText.TabIndex = 5;
			this.lblProgressText.Text = "Loading Application...";
			// 
			// lblCopyrightText
			// 
			this.lblCopyrightText.BackColor = System.Drawing.Color.Transparent;
			this.lblCopyrightText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.lblCopyrightText.ForeColor = System.Drawing.Color.Blue;
			this.lblCopyrightText.Location = new System.Drawing.Point(24, 1124);
			this.lblCopyrightText.Name = "lblCopyrightText";
			this.lblCopyrightText.Size = new System.Drawing.Size(184, 16);
			this.lblCopyrightText.TabIndex = 6;
			this.lblCopyrightText.Text = "Copyright (C) 2004 Example Vendor";
			this.lblCopyrightText.Visible = false;
			// 
			// lblApplicationName
			// 
			this.lblApplicationName.BackColor = System.Drawing.Color.Transparent;
			this.lblApplicationName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.lblApplicationName.Location = new System.Drawing.Point(1176, 144);
			this.lblApplicationName.Name = "lblApplicationName";
			this.lblApplicationName.Size = new System.Drawing.Size(248, 23);
			this.lblApplicationName.TabIndex = 7;
			this.lblApplicationName.Text = "Application Name";
			this.lblApplicationName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblApplicationName.Visible = false;
			// 
			// lnkEmail
			// 
			this.lnkEmail.BackColor = System.Drawing.Color.Transparent;
			this.lnkEmail.Enabled = false;
			this.lnkEmail.Location = new System.Drawing.Point(1124, 40);
			this.lnkEmail.Name = "lnkEmail";
			this.lnkEmail.Size = new System.Drawing.Size(104, 16);
			this.lnkEmail.TabIndex = 8;
			this.lnkEmail.TabStop = true;
			this.lnkEmail.Text = "info@vendor.example";
			this.lnkEmail.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lnkEmail.Visible = false;
			// 
			// lnkSecurity
			// 
			this.lnkSecurity.BackColor = System.Drawing.Color.Transparent;
			this.lnkSecurity.LinkColor = System.Drawing.Color.GhostWhite;
			this.lnkSecurity.Location = new System.Drawing.Point(295, 216);
			this.lnkSecurity.Name = "lnkSecurity";
			this.lnkSecurity.Size = new System.Drawing.Size(112, 16);
			this.lnkSecurity.TabIndex = 9;
			this.lnkSecurity.TabStop = true;
			this.lnkSecurity.Text = "License information...";
			this.lnkSecurity.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lnkSecurity.Visible = false;
			this.lnkSecurity.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSecurity_LinkClicked);
			// 
			// frmSplashScreen
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = new System.Drawing.Size(475, 258);
			this.Controls.Add(this.lnkSecurity);
			this.Controls.Add(this.lnkEmail);
			this.Controls.Add(this.lblApplicationName);
			this.Controls.Add(this.lblCopyrightText);
			this.Controls.Add(this.lblProgressText);
			this.Controls.Add(this.prg);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmSplashScreen";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "PLaNETa";
			this.Click += new System.EventHandler(this.frmSplash_Click);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		#region ISplashScreenForm Members

		public string ApplicationName
		{
			get
			{
				return this.lblApplicationName.Text;
			}
			set
			{
				this.lblApplicationName.Text = value;
			}
		}

		public string CopyrightText
		{
			get
			{
				return this.lblCopyrightText.Text;
			}
			set
			{
				this.lblCopyrightText.Text = value;
			}
		}

		public ProgressBar ProgressBar
		{
			get
			{
				return this.prg;
			}
		}

		/// <summary>
		/// Returned as a plain Control, so a caller can set its Text to describe the current
		/// loading step.
		/// </summary>
		public Control ProgressDescriptionControl
		{
			get
			{
				return this.lblProgressText;
			}
		}
	
		#endregion
		public bool CloseOnClick
		{
			get
			{
				return this.CloseOnClick_;
			}
			set
			{
				this.CloseOnClick_ = value;
			}
		}

		/// <summary>
		/// Clicks are ignored unless CloseOnClick is true, and it starts out false.
		/// </summary>
		private void frmSplash_Click(object sender, EventArgs e)
		{
			if (this.CloseOnClick)
				this.Close();
		}

		private void lnkSecurity_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
		}
	}
	#endregion
}
