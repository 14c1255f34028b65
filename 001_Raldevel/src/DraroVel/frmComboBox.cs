using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace DraroVel
{
	/// <summary>
	/// форма, которая позволяет получить данные от пользователя в виде объекта, выбранного из ComboBox-а
	/// </summary>
	public class frmComboBox : System.Windows.Forms.Form
	{
		private CCombo comboValues;
		#region private members
		private System.Collections.ICollection PossibleValues_;
		private string Message_;
		#endregion private members
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.ComboBoxEdit cmbValues;
		private DevExpress.XtraEditors.SimpleButton btnOk;
		private System.Windows.Forms.Label lblMessage;
		#region ctors
		/// <summary>
		/// конструктор со значениями по умолчанию
		/// </summary>
		public frmComboBox(System.Collections.ICollection possibleValues) : this(possibleValues, "Please select a value:")
		{
		}
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// конструктор
		/// </summary>
		/// <param name="message">сообщение для пользователя</param>
		/// <param name="possibleValues">возможные значения</param>
		public frmComboBox(System.Collections.ICollection possibleValues, string message)
		{
			InitializeComponent();
			PossibleValues = possibleValues;
			Message = message;
		}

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
		#endregion ctors
		private void InitializeComponent()
		{
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.cmbValues = new DevExpress.XtraEditors.ComboBoxEdit();
			this.btnOk = new DevExpress.XtraEditors.SimpleButton();
			this.lblMessage = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.cmbValues.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Location = new System.Drawing.Point(154, 72);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// cmbValues
			// 
			this.cmbValues.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cmbValues.EditValue = "comboBoxEdit1";
			this.cmbValues.Location = new System.Drawing.Point(8, 40);
			this.cmbValues.Name = "cmbValues";
			this.cmbValues.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																											  new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cmbValues.Size = new System.Drawing.Size(226, 20);
			this.cmbValues.TabIndex = 1;
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.Location = new System.Drawing.Point(74, 72);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 2;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// lblMessage
			// 
			this.lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblMessage.Location = new System.Drawing.Point(8, 8);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(226, 24);
			this.lblMessage.TabIndex = 3;
			this.lblMessage.Text = "Please select a value:";
			this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// frmComboBox
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(242, 104);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.cmbValues);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmComboBox";
			this.ShowInTaskbar = false;
			this.Text = "Select";
			((System.ComponentModel.ISupportInitialize)(this.cmbValues.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		private void SetView()
		{
			// Each property change replaces the wrapper, so the old CCombo is disposed first and
			// does not stay attached to cmbValues.
			if(comboValues!=null) comboValues.Dispose();
			// The constructor sets PossibleValues before Message, so this first runs with a null
			// message and is rebuilt when Message is set.
			comboValues=new CCombo(this.cmbValues,this.PossibleValues);


			this.lblMessage.Text = Message;
		}
		#region public properties
		public System.Collections.ICollection PossibleValues
		{
			get
			{
				return PossibleValues_;
			}
			set
			{
				PossibleValues_ = value;
				SetView();
			}
		}
		public string Message
		{
			get
			{
				return Message_;
			}
			set
			{
				Message_ = value;
				SetView();
			}
		}
		/// <summary>
		/// The value is read through the CCombo wrapper, not cmbValues directly, and it throws if
		/// no wrapper has been built yet.
		/// </summary>
		public object SelectedValue
		{
			get
			{
				object valueSelected = comboValues.Value;
				return valueSelected;
			}
			set
			{
				comboValues.Value=value;
			}
		}
		#endregion public properties

		#region event handlers
		/// <summary>
		/// Setting DialogResult closes a modally shown form and returns OK to the caller of
		/// ShowDialog.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
		#endregion event handlers
	}
	
}
