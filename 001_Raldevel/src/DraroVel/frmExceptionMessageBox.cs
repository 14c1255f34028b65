using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DraroVel
{
    /// <summary>
    /// Message box for an exception: the icon and the user text, with a Details button that shows
    /// the messages and stack traces of the exception and its inner exceptions (CGui.ExceptionMessage).
    /// </summary>
    public class frmExceptionMessageBox : Form
    {
        #region Components

        private IContainer components = null;
        private PictureBox picIcon;
        private Label lblMessage;
        private Button btnOk;
        private Button btnDetails;
        private TextBox txtDetails;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.picIcon = new System.Windows.Forms.PictureBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnDetails = new System.Windows.Forms.Button();
            this.txtDetails = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // picIcon
            // 
            this.picIcon.Location = new System.Drawing.Point(12, 12);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new System.Drawing.Size(32, 32);
            this.picIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picIcon.TabIndex = 0;
            this.picIcon.TabStop = false;
            // 
            // lblMessage
            // 
            this.lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMessage.Location = new System.Drawing.Point(56, 12);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(336, 72);
            this.lblMessage.TabIndex = 1;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(212, 92);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(88, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "OK";
            // 
            // btnDetails
            // 
            this.btnDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDetails.Location = new System.Drawing.Point(304, 92);
            this.btnDetails.Name = "btnDetails";
            this.btnDetails.Size = new System.Drawing.Size(88, 23);
            this.btnDetails.TabIndex = 3;
            this.btnDetails.Text = "Details >>";
            this.btnDetails.Click += new System.EventHandler(this.btnDetails_Click);
            // 
            // txtDetails
            // 
            this.txtDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDetails.Location = new System.Drawing.Point(12, 124);
            this.txtDetails.Multiline = true;
            this.txtDetails.Name = "txtDetails";
            this.txtDetails.ReadOnly = true;
            this.txtDetails.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtDetails.Size = new System.Drawing.Size(380, 200);
            this.txtDetails.TabIndex = 4;
            this.txtDetails.Visible = false;
            this.txtDetails.WordWrap = false;
            // 
            // frmExceptionMessageBox
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnOk;
            this.ClientSize = new System.Drawing.Size(404, 124);
            this.Controls.Add(this.txtDetails);
            this.Controls.Add(this.btnDetails);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.picIcon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 150);
            this.Name = "frmExceptionMessageBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Error";
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Private fields

        private Exception Exception_;
        /// <summary>
        /// Client height of the form with the details shown; kept while they are hidden.
        /// </summary>
        private int DetailsHeight_ = 336;
        private bool DetailsVisible_ = false;

        #endregion

        #region Constructors

        /// <summary>
        /// The message is the user text already built by the caller (CExceptionsFactory); the
        /// exception itself only feeds the details.
        /// </summary>
        public frmExceptionMessageBox(Exception exception, string message, MessageBoxIcon icon)
        {
            InitializeComponent();

            Exception_ = exception;
            Text = CGui.FormText;
            lblMessage.Text = message;
            Icon systemIcon = GetSystemIcon(icon);
            if (systemIcon != null)
                picIcon.Image = systemIcon.ToBitmap();
            txtDetails.Text = CGui.ExceptionMessage(exception);
            // Nothing to show behind the Details button without an exception.
            btnDetails.Enabled = exception != null;
        }

        #endregion

        #region Properties

        public Exception Exception
        {
            get { return Exception_; }
        }

        /// <summary>
        /// Kept apart from txtDetails.Visible, which reads false while the form itself is hidden.
        /// </summary>
        public bool DetailsVisible
        {
            get { return DetailsVisible_; }
            set
            {
                if (value == DetailsVisible_) return;
                DetailsVisible_ = value;
                if (value)
                {
                    txtDetails.Visible = true;
                    ClientSize = new Size(ClientSize.Width, DetailsHeight_);
                    btnDetails.Text = "Details <<";
                }
                else
                {
                    DetailsHeight_ = ClientSize.Height;
                    txtDetails.Visible = false;
                    ClientSize = new Size(ClientSize.Width, txtDetails.Top);
                    btnDetails.Text = "Details >>";
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The system icon that a standard message box shows for the icon type; null for None.
        /// </summary>
        private Icon GetSystemIcon(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Error:
                    return SystemIcons.Error;
                case MessageBoxIcon.Warning:
                    return SystemIcons.Warning;
                case MessageBoxIcon.Information:
                    return SystemIcons.Information;
                case MessageBoxIcon.Question:
                    return SystemIcons.Question;
                default:
                    return null;
            }
        }

        private void btnDetails_Click(object sender, EventArgs e)
        {
            DetailsVisible = !DetailsVisible;
        }

        #endregion
    }
}
