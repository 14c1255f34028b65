using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DraroVel.Validation
{
    /// <summary>
    /// Shows one exception in full: its type and message, its stack trace, and the same for each
    /// inner exception. It keeps the standard form icon, which CFormsFactory.StandardIcon reads.
    /// </summary>
    public class frmException : Form
    {
        #region Components

        private IContainer components = null;
        private Label lblType;
        private TextBox txtType;
        private Label lblMessage;
        private TextBox txtMessage;
        private Label lblStackTrace;
        private TextBox txtStackTrace;
        private Button btnClose;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblType = new System.Windows.Forms.Label();
            this.txtType = new System.Windows.Forms.TextBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.lblStackTrace = new System.Windows.Forms.Label();
            this.txtStackTrace = new System.Windows.Forms.TextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblType
            // 
            this.lblType.Location = new System.Drawing.Point(12, 12);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(72, 20);
            this.lblType.TabIndex = 0;
            this.lblType.Text = "Type:";
            this.lblType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtType
            // 
            this.txtType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtType.Location = new System.Drawing.Point(88, 12);
            this.txtType.Name = "txtType";
            this.txtType.ReadOnly = true;
            this.txtType.Size = new System.Drawing.Size(404, 20);
            this.txtType.TabIndex = 1;
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(12, 40);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(72, 20);
            this.lblMessage.TabIndex = 2;
            this.lblMessage.Text = "Message:";
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtMessage
            // 
            this.txtMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMessage.Location = new System.Drawing.Point(88, 40);
            this.txtMessage.Multiline = true;
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.ReadOnly = true;
            this.txtMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtMessage.Size = new System.Drawing.Size(404, 56);
            this.txtMessage.TabIndex = 3;
            // 
            // lblStackTrace
            // 
            this.lblStackTrace.Location = new System.Drawing.Point(12, 104);
            this.lblStackTrace.Name = "lblStackTrace";
            this.lblStackTrace.Size = new System.Drawing.Size(160, 20);
            this.lblStackTrace.TabIndex = 4;
            this.lblStackTrace.Text = "Stack trace:";
            this.lblStackTrace.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtStackTrace
            // 
            this.txtStackTrace.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtStackTrace.Location = new System.Drawing.Point(12, 128);
            this.txtStackTrace.Multiline = true;
            this.txtStackTrace.Name = "txtStackTrace";
            this.txtStackTrace.ReadOnly = true;
            this.txtStackTrace.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtStackTrace.Size = new System.Drawing.Size(480, 200);
            this.txtStackTrace.TabIndex = 5;
            this.txtStackTrace.WordWrap = false;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(412, 336);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(80, 23);
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frmException
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(504, 368);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.txtStackTrace);
            this.Controls.Add(this.lblStackTrace);
            this.Controls.Add(this.txtMessage);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.txtType);
            this.Controls.Add(this.lblType);
            this.MinimumSize = new System.Drawing.Size(360, 260);
            this.Name = "frmException";
            this.Text = "Exception";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Private fields

        private Exception Exception_;

        #endregion

        #region Constructors

        /// <summary>
        /// A null exception gives an empty form (CFormsFactory builds one only to read its icon).
        /// </summary>
        public frmException(Exception exception)
        {
            InitializeComponent();

            Exception = exception;
        }

        #endregion

        #region Properties

        public Exception Exception
        {
            get { return Exception_; }
            set
            {
                Exception_ = value;
                SetView();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The type and message of the outermost exception; the stack traces of the whole chain
        /// (CGui.ExceptionMessage).
        /// </summary>
        private void SetView()
        {
            if (Exception_ == null)
            {
                txtType.Text = string.Empty;
                txtMessage.Text = string.Empty;
                txtStackTrace.Text = string.Empty;
                return;
            }
            txtType.Text = Exception_.GetType().FullName;
            txtMessage.Text = Exception_.Message;
            txtStackTrace.Text = CGui.ExceptionMessage(Exception_);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion
    }
}
