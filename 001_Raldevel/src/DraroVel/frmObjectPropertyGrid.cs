/*
 * Dialog that shows an object in a PropertyGrid for editing, with OK, Cancel, Apply, Restore and
 * Refresh buttons. A CFormObject built in Setup wraps the four dialog buttons and holds the object
 * pair. The Object setter stores the given object as ObjectInitial and points the grid at
 * ObjectEdited. Setup must run before Object is set, because the setter uses FormObject_.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DraroVel
{
	public class frmObjectPropertyGrid : System.Windows.Forms.Form, IFormObject
	{
		private System.Windows.Forms.Button btnRestore;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.PropertyGrid pg;
        private System.Windows.Forms.Button btnRefresh;
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// Order matters: InitializeComponent creates the buttons that Setup wraps, and Setup
		/// creates the FormObject_ that the Object setter needs.
		/// </summary>
		public frmObjectPropertyGrid(object obj)
		{
			InitializeComponent();
			Setup();
		    Object = obj;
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.pg = new System.Windows.Forms.PropertyGrid();
            this.btnRestore = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pg
            // 
            this.pg.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pg.CommandsVisibleIfAvailable = true;
            this.pg.LargeButtons = false;
            this.pg.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.pg.Location = new System.Drawing.Point(0, 0);
            this.pg.Name = "pg";
            this.pg.Size = new System.Drawing.Size(424, 392);
            this.pg.TabIndex = 0;
            this.pg.Text = "propertyGrid1";
            this.pg.ViewBackColor = System.Drawing.SystemColors.Window;
            this.pg.ViewForeColor = System.Drawing.SystemColors.WindowText;
            this.pg.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.pg_PropertyValueChanged);
            // 
            // btnRestore
            // 
            this.btnRestore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRestore.Location = new System.Drawing.Point(102, 400);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.TabIndex = 57;
            this.btnRestore.Text = "Restore";
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApply.Location = new System.Drawing.Point(184, 400);
            this.btnApply.Name = "btnApply";
            this.btnApply.TabIndex = 56;
            this.btnApply.Text = "Apply";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(344, 400);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 55;
            this.btnCancel.Text = "Cancel";
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(264, 400);
            this.btnOk.Name = "btnOk";
            this.btnOk.TabIndex = 54;
            this.btnOk.Text = "OK";
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRefresh.Location = new System.Drawing.Point(8, 400);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.TabIndex = 58;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // frmObjectPropertyGrid
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(424, 429);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.btnRestore);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.pg);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(432, 176);
            this.Name = "frmObjectPropertyGrid";
            this.Text = "Object";
            this.ResumeLayout(false);

        }
        #endregion

        #region IFormObject Members

        CFormObject FormObject_;
		protected void Setup()
		{
            FormObject_ = new CFormObject(this,
                CZButtonFactory.Instance.CreateButton(btnOk), 
                CZButtonFactory.Instance.CreateButton(btnCancel), 
                CZButtonFactory.Instance.CreateButton(btnApply), 
                CZButtonFactory.Instance.CreateButton(btnRestore));
            // On top of whatever CFormObject attaches, a click on Restore also redraws the grid.
            btnRestore.Click += new EventHandler(btnRestore_Click);
        }

        public bool IsReadOnly
        {
            get
            {
                return isReadOnly_;
            }
            // Disables only Apply and Restore, so OK, Cancel and the grid itself stay usable.
            set
            {
                isReadOnly_ = value;
                btnApply.Enabled = !value;
                btnRestore.Enabled = !value;
            }
        }
        private bool isReadOnly_;

        public object Object
        {
            get
            {
                return FormObject_.ObjectInitial;
            }
            set
            {
                // A null object is rejected, and otherwise the window title becomes the object's
                // ToString text.
                if( value == null)
                    throw new ArgumentNullException("Object");
                FormObject_.ObjectInitial = value;

                pg.SelectedObject = FormObject_.ObjectEdited;
                Text = value.ToString();
            }
        }

        public event ValidatingObjectEventHandler ValidatingObject;
        /// <summary>
        /// Raises ValidatingObject only when there are subscribers, and passes every argument
        /// through unchanged.
        /// </summary>
        public void OnValidatingObject(object sender, CancelEventArgs e, object obj, DraroVel.Validation.CValidationResults validationResults)
		{
            if (ValidatingObject != null)
                ValidatingObject(sender, e, obj, validationResults);
		}

        #endregion

        /// <summary>
        /// Redraws the grid so that properties depending on the edited one show their new values.
        /// </summary>
        private void pg_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            pg.Refresh();
        }

        private void btnRefresh_Click(object sender, System.EventArgs e)
        {
            pg.Refresh();
        }

        private void btnRestore_Click(object sender, System.EventArgs e)
        {
            pg.Refresh();
        }
	}
}
