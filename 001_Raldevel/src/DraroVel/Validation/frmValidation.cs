/*
 * Shows validation results in a grid dialog and lets the user filter them. The dictionary's values
 * go to a CTableValidation built over the grid, and the combo box switches that table between all
 * and only invalid results and redraws it. Close returns Cancel, and Go to Control returns OK so a
 * caller can then read SelectedConstraint.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Settings;

namespace DraroVel.Validation
{
	public class frmValidation : System.Windows.Forms.Form
	{
		private CTableValidation Table_ = null;

		#region Constructors.....................................................

		/// <summary>
		/// Setup has to run before ValidationResults is assigned, because the setter's SetView uses
		/// the table Setup creates.
		/// </summary>
		public frmValidation(IDictionary validationResults, bool showGoToControlButton, CPropertyInfoCollection propertiesInfo)
		{
			InitializeComponent();
			
			Setup(showGoToControlButton, propertiesInfo);
			ValidationResults = validationResults;
		}

		public frmValidation(IDictionary validationResults, bool showGoToControlButton) : this(validationResults, showGoToControlButton, null)
		{
		}

		public frmValidation(IDictionary validationResults) : this(validationResults, false)
		{
		}
		#endregion

		#region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
		}
		#endregion 

		#region Component Designer generated code

		private C1.Win.C1FlexGrid.C1FlexGrid fg;
		private System.Windows.Forms.ComboBox cmbViewMode;
		private DevExpress.XtraEditors.SimpleButton btnClose;
		private System.Windows.Forms.Label label1;
		private DevExpress.XtraEditors.SimpleButton btnGoToControl;
		private System.ComponentModel.Container components = null;

		private void InitializeComponent()
		{
			this.fg = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.cmbViewMode = new System.Windows.Forms.ComboBox();
			this.btnClose = new DevExpress.XtraEditors.SimpleButton();
			this.label1 = new System.Windows.Forms.Label();
			this.btnGoToControl = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.fg)).BeginInit();
			this.SuspendLayout();
			// 
			// fg
			// 
			this.fg.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.fg.ColumnInfo = "10,1,0,0,0,85,Columns:";
			this.fg.Location = new System.Drawing.Point(8, 8);
			this.fg.Name = "fg";
			this.fg.Rows.DefaultSize = 17;
			this.fg.Size = new System.Drawing.Size(416, 208);
			this.fg.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{Font:Microsoft Sans Serif, 8.25pt;}\tFixed{BackColor:Control;ForeColor:Co" +
				"ntrolText;Border:Flat,1,ControlDark,Both;}\tHighlight{BackColor:Highlight;ForeColo" +
				"r:HighlightText;}\tSearch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{B" +
				"ackColor:Beige;}\tEmptyArea{BackColor:AppWorkspace;Border:Flat,1,ControlDarkDark," +
				"Both;}\tGrandTotal{BackColor:Black;ForeColor:White;}\tSubtotal0{BackColor:Control" +
				"DarkDark;ForeColor:White;}\tSubtotal1{BackColor:ControlDarkDark;ForeColor:White;" +
				"}\tSubtotal2{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal3{BackColor:Con" +
				"trolDarkDark;ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDark;ForeColor:Whit" +
				"e;}\tSubtotal5{BackColor:ControlDarkDark;ForeColor:White;}\t");
			this.fg.TabIndex = 1;
			// 
			// cmbViewMode
			// 
			this.cmbViewMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cmbViewMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbViewMode.Location = new System.Drawing.Point(64, 224);
			this.cmbViewMode.Name = "cmbViewMode";
			this.cmbViewMode.Size = new System.Drawing.Size(112, 21);
			this.cmbViewMode.TabIndex = 2;
			this.cmbViewMode.SelectedIndexChanged += new System.EventHandler(this.cmbViewMode_SelectedIndexChanged);
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.Location = new System.Drawing.Point(344, 224);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(80, 23);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label1.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label1.Location = new System.Drawing.Point(16, 224);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 21);
			this.label1.TabIndex = 4;
			this.label1.Text = "Show:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnGoToControl
			// 
			this.btnGoToControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnGoToControl.Location = new System.Drawing.Point(256, 224);
			this.btnGoToControl.Name = "btnGoToControl";
			this.btnGoToControl.Size = new System.Drawing.Size(80, 23);
			this.btnGoToControl.TabIndex = 3;
			this.btnGoToControl.Text = "Go to Control";
			this.btnGoToControl.Click += new System.EventHandler(this.btnGoToControl_Click);
			// 
			// frmValidation
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(432, 254);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.fg);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.cmbViewMode);
			this.Controls.Add(this.btnGoToControl);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(370, 250);
			this.Name = "frmValidation";
			this.Text = "Constraints";
			((System.ComponentModel.ISupportInitialize)(this.fg)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion 
		private void Setup(bool showGoToControlButton, CPropertyInfoCollection propertiesInfo)
		{
			SetTable(propertiesInfo);
			SetControls();
			btnGoToControl.Visible = showGoToControlButton;
			CGui.SetFormIsResizable(this);
		}

		private void SetTable(CPropertyInfoCollection propertiesInfo)
		{
			Table_ = new CTableValidation(fg);
			Table_.PropertiesInfo = propertiesInfo;
			Table_.MultyPageView = false;
			Table_.ViewMode = enmTableValidationViewMode.All;
		}

		/// <summary>
		/// These strings are both the combo box text and what the selection handler compares
		/// against to pick the mode.
		/// </summary>
		private string ViewModeAll_ = "All Constraints";		
		private string ViewModeOnlyInvalid_ = "Only Invalid Constraints";		
		private void SetControls()
		{
			cmbViewMode.Items.Clear();
			cmbViewMode.Items.Add(ViewModeAll_);
			cmbViewMode.Items.Add(ViewModeOnlyInvalid_);
			// Setting the item raises SelectedIndexChanged, which redraws at once; no results are
			// set yet, so the getter supplies an empty Hashtable and the grid starts empty until
			// the constructor assigns the real dictionary.
			cmbViewMode.SelectedItem = ViewModeAll_;
		}

		private IDictionary ValidationResults_;
		public IDictionary ValidationResults 
		{
			get
			{
				// A null dictionary, passed in or never set, is replaced by an empty Hashtable, so
				// SetView always has a Values collection.
				if (ValidationResults_ == null)
					ValidationResults_ = new Hashtable();
 
				return ValidationResults_;
			}
			set
			{
				ValidationResults_ = value;
				SetView();
			}
		}

		private void SetView()
		{
			Table_.Collection = ValidationResults.Values;
			Table_.RedrawAll();
		}

		public CValidationResult SelectedConstraint
		{
			get
			{
				// Null when the table's selected object is not a CValidationResult.
				return Table_.SelectedObject as CValidationResult;
			}
		}

		private void cmbViewMode_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (cmbViewMode.SelectedItem.ToString() == ViewModeAll_)
				Table_.ViewMode = enmTableValidationViewMode.All;
			else
				if (cmbViewMode.SelectedItem.ToString() == ViewModeOnlyInvalid_)
					Table_.ViewMode = enmTableValidationViewMode.OnlyInvalid;
            SetView();
		}
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
			DialogResult = DialogResult.Cancel;
		}

        private void btnGoToControl_Click(object sender, System.EventArgs e)
		{
			Close();
			DialogResult = DialogResult.OK;
		}
	}
}
