/*
 * Shows an arbitrary object in a dialog: its properties in a vertical grid and, when enabled, its
 * methods with a parameter grid, so a chosen method can be run by reflection and its result opened
 * in frmMethodResult. Assigning Object drives everything: SetView rebuilds the property and method
 * views, the buttons and the context menu, and Subscribe listens for property-info changes. For
 * objects that are both ICloneable and IReadable, a clone is kept as a snapshot. Apply copies
 * edits into it, while Restore, Cancel and Dispose read it back into the object. IValidation
 * objects gate both the OK button and Apply.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using BaseClasses;
using DraroVel;
using DraroVel.Table;
using DraroVel.Validation;

namespace Settings
{
  /// <summary>
  /// Summary description for frmObject.
  /// </summary>
  public class frmObject : System.Windows.Forms.Form, IReadOnly
  {
    #region Variables
    private Object Object_;
    /// <summary>
    /// Snapshot clone taken in SetView. Restore, Cancel and Dispose return the object to it, and
    /// Apply overwrites it with the current state.
    /// </summary>
    private Object ObjectInitial_;
    /// <summary>
    /// When this is set before Object, SetPropertiesView uses it as given instead of deriving one
    /// from the object.
    /// </summary>
    private CMemberInfoCollection PropertiesInfo_;
    private CPropertiesVgView PropertiesVgView_;
    private CMemberInfoMethods MemberInfoMethods_;
    private CMemberInfoCollection MethodsInfo_;
    private CMethodsVgView MethodsVgView_;
    private DevExpress.XtraTab.XtraTabControl xtraTabControl;
    private DevExpress.XtraTab.XtraTabPage xtpProperties;
    private DevExpress.XtraTab.XtraTabPage xtpMethods;
    private System.Windows.Forms.Label lblPropertiesDescription;
    private DevExpress.XtraVerticalGrid.VGridControl vgParameters;
    private DevExpress.XtraVerticalGrid.VGridControl vgProperties;
    private System.Windows.Forms.ComboBox cmbMethods;
    private DevExpress.XtraEditors.SimpleButton btnExecute;
    private System.Windows.Forms.Label lblMethodDescr;
    private System.Windows.Forms.Label lblParameterDescr;
    private DevExpress.XtraEditors.SimpleButton btnCancel;
    private DevExpress.XtraEditors.SimpleButton btnOk;
    private DevExpress.XtraEditors.SimpleButton btnRestore;
    /// <summary>
    /// The Show flags are fixed at construction and decide which grids and tabs SetView builds.
    /// </summary>
    private bool ShowType_ = false;
    private bool ShowProperties_ = true;
    private bool ShowMethods_ = true;
    private DevExpress.XtraVerticalGrid.VGridControl vgFreeProperties;
    private System.Windows.Forms.Label lblFreeDescription;
    private bool IsReadOnly_ = false;
    private DevExpress.XtraEditors.SimpleButton btnApply;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    #endregion
    #region Constructor & Destructor
    public frmObject(Object obj, bool showType, bool showProperties, bool showMethods)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      // The Show flags must be stored before Object is assigned, because the Object setter runs
      // SetView, which reads them. Setup also runs first so the grid handlers are attached before
      // the views fill the grids.
      ShowType_ = showType;
      ShowProperties_ = showProperties;
      ShowMethods_ = showMethods;
      Setup();
      
      Object = obj;
    }
    public frmObject(Object obj, CMemberInfoCollection propertiesInfo, bool showType, bool showProperties, bool showMethods)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      ShowType_ = showType;
      ShowProperties_ = showProperties;
      ShowMethods_ = showMethods;
      // Supplying the collection ahead of the Object assignment stops SetPropertiesView from
      // building one from the object.
      PropertiesInfo_ = propertiesInfo;
      Setup();
      
      Object = obj;
    }
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (MethodsVgView_ != null) MethodsVgView_.Dispose();
      if (PropertiesVgView_ != null) PropertiesVgView_.Dispose();

      // Reading the snapshot back on disposal discards edits made since the last Apply, leaving
      // the object in its last applied or initial state.
      if (Object is ICloneable && Object is BaseClasses.IReadable)
      {
        BaseClasses.IReadable Readable = Object_ as BaseClasses.IReadable;
        Readable.Read(ObjectInitial_);
      }
      
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }
    #endregion
    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmObject));
      this.xtraTabControl = new DevExpress.XtraTab.XtraTabControl();
      this.xtpProperties = new DevExpress.XtraTab.XtraTabPage();
      this.vgProperties = new DevExpress.XtraVerticalGrid.VGridControl();
      this.lblPropertiesDescription = new System.Windows.Forms.Label();
      this.xtpMethods = new DevExpress.XtraTab.XtraTabPage();
      this.lblParameterDescr = new System.Windows.Forms.Label();
      this.btnExecute = new DevExpress.XtraEditors.SimpleButton();
      this.cmbMethods = new System.Windows.Forms.ComboBox();
      this.vgParameters = new DevExpress.XtraVerticalGrid.VGridControl();
      this.lblMethodDescr = new System.Windows.Forms.Label();
      this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
      this.btnOk = new DevExpress.XtraEditors.SimpleButton();
      this.btnRestore = new DevExpress.XtraEditors.SimpleButton();
      this.btnApply = new DevExpress.XtraEditors.SimpleButton();
      this.vgFreeProperties = new DevExpress.XtraVerticalGrid.VGridControl();
      this.lblFreeDescription = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).BeginInit();
      this.xtraTabControl.SuspendLayout();
      this.xtpProperties.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.vgProperties)).BeginInit();
      this.xtpMethods.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.vgParameters)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.vgFreeProperties)).BeginInit();
      this.SuspendLayout();
      // 
      // xtraTabControl
      // 
      this.xtraTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right));
      this.xtraTabControl.Location = new System.Drawing.Point(12, 12);
      this.xtraTabControl.Name = "xtraTabControl";
      this.xtraTabControl.PaintStyleName = "Standard";
      this.xtraTabControl.SelectedTabPage = this.xtpProperties;
      this.xtraTabControl.Size = new System.Drawing.Size(291, 314);
      this.xtraTabControl.TabIndex = 0;
      this.xtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
                                                                                   this.xtpProperties,
                                                                                   this.xtpMethods});
      this.xtraTabControl.Text = "xtraTabControl";
      // 
      // xtpProperties
      // 
      this.xtpProperties.Controls.Add(this.vgProperties);
      this.xtpProperties.Controls.Add(this.lblPropertiesDescription);
      this.xtpProperties.Name = "xtpProperties";
      this.xtpProperties.Size = new System.Drawing.Size(287, 290);
      this.xtpProperties.Text = "Properties";
      // 
      // vgProperties
      // 
      this.vgProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.vgProperties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
      this.vgProperties.Location = new System.Drawing.Point(5, 8);
      this.vgProperties.Name = "vgProperties";
      this.vgProperties.Size = new System.Drawing.Size(276, 221);
      this.vgProperties.TabIndex = 3;
      // 
      // lblPropertiesDescription
      // 
      this.lblPropertiesDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.lblPropertiesDescription.Location = new System.Drawing.Point(5, 237);
      this.lblPropertiesDescription.Name = "lblPropertiesDescription";
      this.lblPropertiesDescription.Size = new System.Drawing.Size(276, 48);
      this.lblPropertiesDescription.TabIndex = 1;
      this.lblPropertiesDescription.Text = resources.GetString("lblPropertiesDescription.Text");
      this.lblPropertiesDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // xtpMethods
      // 
      this.xtpMethods.Controls.Add(this.lblParameterDescr);
      this.xtpMethods.Controls.Add(this.btnExecute);
      this.xtpMethods.Controls.Add(this.cmbMethods);
      this.xtpMethods.Controls.Add(this.vgParameters);
      this.xtpMethods.Controls.Add(this.lblMethodDescr);
      this.xtpMethods.Name = "xtpMethods";
      this.xtpMethods.Size = new System.Drawing.Size(290, 301);
      this.xtpMethods.Text = "Methods";
      // 
      // lblParameterDescr
      // 
      this.lblParameterDescr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.lblParameterDescr.Location = new System.Drawing.Point(8, 224);
      this.lblParameterDescr.Name = "lblParameterDescr";
      this.lblParameterDescr.Size = new System.Drawing.Size(272, 32);
      this.lblParameterDescr.TabIndex = 8;
      this.lblParameterDescr.Text = "Select a parameter to view its description.";
      this.lblParameterDescr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // btnExecute
      // 
      this.btnExecute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.btnExecute.Location = new System.Drawing.Point(8, 264);
      this.btnExecute.Name = "btnExecute";
      this.btnExecute.Size = new System.Drawing.Size(80, 24);
      this.btnExecute.TabIndex = 7;
      this.btnExecute.Text = "Execute";
      this.btnExecute.Click += new System.EventHandler(this.btnExecute_Click);
      // 
      // cmbMethods
      // 
      this.cmbMethods.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.cmbMethods.Location = new System.Drawing.Point(8, 8);
      this.cmbMethods.Name = "cmbMethods";
      this.cmbMethods.Size = new System.Drawing.Size(272, 21);
      this.cmbMethods.TabIndex = 6;
      // 
      // vgParameters
      // 
      this.vgParameters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right));
      this.vgParameters.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
      this.vgParameters.Location = new System.Drawing.Point(8, 64);
      this.vgParameters.Name = "vgParameters";
      this.vgParameters.Size = new System.Drawing.Size(272, 160);
      this.vgParameters.TabIndex = 5;
      // 
      // lblMethodDescr
      // 
      this.lblMethodDescr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.lblMethodDescr.Location = new System.Drawing.Point(8, 32);
      this.lblMethodDescr.Name = "lblMethodDescr";
      this.lblMethodDescr.Size = new System.Drawing.Size(272, 32);
      this.lblMethodDescr.TabIndex = 2;
      this.lblMethodDescr.Text = "Select a method to view its description.";
      this.lblMethodDescr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(240, 333);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(64, 23);
      this.btnCancel.TabIndex = 1;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // btnOk
      // 
      this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOk.Location = new System.Drawing.Point(168, 333);
      this.btnOk.Name = "btnOk";
      this.btnOk.Size = new System.Drawing.Size(64, 23);
      this.btnOk.TabIndex = 2;
      this.btnOk.Text = "OK";
      this.btnOk.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // btnRestore
      // 
      this.btnRestore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnRestore.Location = new System.Drawing.Point(96, 333);
      this.btnRestore.Name = "btnRestore";
      this.btnRestore.Size = new System.Drawing.Size(64, 23);
      this.btnRestore.TabIndex = 3;
      this.btnRestore.Text = "Restore";
      this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
      // 
      // btnApply
      // 
      this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnApply.Location = new System.Drawing.Point(24, 333);
      this.btnApply.Name = "btnApply";
      this.btnApply.Size = new System.Drawing.Size(64, 23);
      this.btnApply.TabIndex = 4;
      this.btnApply.Text = "Apply";
      this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
      // 
      // vgFreeProperties
      // 
      this.vgFreeProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.vgFreeProperties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
      this.vgFreeProperties.Location = new System.Drawing.Point(12, 12);
      this.vgFreeProperties.Name = "vgFreeProperties";
      this.vgFreeProperties.Size = new System.Drawing.Size(291, 261);
      this.vgFreeProperties.TabIndex = 5;
      // 
      // lblFreeDescription
      // 
      this.lblFreeDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.lblFreeDescription.Location = new System.Drawing.Point(12, 276);
      this.lblFreeDescription.Name = "lblFreeDescription";
      this.lblFreeDescription.Size = new System.Drawing.Size(291, 48);
      this.lblFreeDescription.TabIndex = 6;
      this.lblFreeDescription.Text = resources.GetString("lblFreeDescription.Text");
      this.lblFreeDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // frmObject
      // 
      this.AcceptButton = this.btnOk;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(312, 362);
      this.Controls.Add(this.btnApply);
      this.Controls.Add(this.btnRestore);
      this.Controls.Add(this.btnOk);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.xtraTabControl);
      this.Controls.Add(this.lblFreeDescription);
      this.Controls.Add(this.vgFreeProperties);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(320, 400);
      this.Name = "frmObject";
      this.Text = "Object";
      ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).EndInit();
      this.xtraTabControl.ResumeLayout(false);
      this.xtpProperties.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.vgProperties)).EndInit();
      this.xtpMethods.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.vgParameters)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.vgFreeProperties)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
    #region Properties
    public Object Object
    {
      get { return Object_; }
      set
      {
        // Every assignment rebuilds the views and takes a fresh snapshot in SetView. The title
        // comes from IFormTitleText when the object implements it, otherwise from ToString.
        Object_ = value;
        SetView();
        Subscribe();
        Text = Object_ is IFormTitleText ? ((IFormTitleText)Object_).FormTitleText : Object_.ToString();
      }
    }
    public object ObjectInitial
    {
      get { return ObjectInitial_; }
      set { ObjectInitial_ = value; }
    }
    public CMemberInfoCollection PropertiesInfo
    {
      get { return PropertiesInfo_; }
      set
      {
        // Replacing the info rebuilds all views, which also retakes the snapshot from the object's
        // current state.
        PropertiesInfo_ = value;
        SetView();
      }
    }
    public CPropertiesVgView PropertiesVgView
    {
      get { return PropertiesVgView_; }
    }
    public DevExpress.XtraEditors.SimpleButton BtnCancel { get { return btnCancel; } }
    public DevExpress.XtraEditors.SimpleButton BtnOk { get { return btnOk; } }
    public bool IsReadOnly
    {
      get { return IsReadOnly_; }
      set
      {
        // Toggling read-only rebuilds the views so the grids and buttons pick up the new state.
        // Like any SetView call, this retakes the snapshot.
        IsReadOnly_ = value;
        SetView();
      }
    }
    #endregion

    #region Implementation
    /// <summary>
    /// Subscribe to events.
    /// </summary>
    private void Setup()
    {
      cmbMethods.SelectedIndexChanged += new EventHandler(cmbMethods_SelectedIndexChanged);
      vgParameters.FocusedRowChanged += new DevExpress.XtraVerticalGrid.Events.FocusedRowChangedEventHandler(vgParameters_FocusedRowChanged);
      vgProperties.RowChanged += new DevExpress.XtraVerticalGrid.Events.RowChangedEventHandler(vgProperties_RowChanged);
      vgFreeProperties.RowChanged += new DevExpress.XtraVerticalGrid.Events.RowChangedEventHandler(vgProperties_RowChanged);
    }
    public void SetView()
    {
      // Without methods, the whole tab control is hidden, and SetPropertiesView binds to
      // vgFreeProperties (with lblFreeDescription) instead of the tab's grid.
      xtraTabControl.Visible = ShowMethods_;
      xtpProperties.PageVisible = ShowProperties_;
      xtpMethods.PageVisible = ShowMethods_;

      if (ShowProperties_) SetPropertiesView();
      if (ShowMethods_) SetMethodsView();

      // Apply and Restore depend on a snapshot, so they are shown only for objects that are both
      // ICloneable and IReadable.
      btnApply.Visible = btnRestore.Visible = Object is ICloneable && Object is BaseClasses.IReadable;
      if (Object_ is ICloneable && Object_ is BaseClasses.IReadable)
      {
        btnApply.Enabled = !IsReadOnly;
        btnRestore.Enabled = !IsReadOnly;
        // The clone becomes the new baseline each time SetView runs. After a rebuild, Restore
        // returns to the state at that moment, including any edits not yet applied.
        ICloneable Cloneable = Object as ICloneable; ObjectInitial_ = Cloneable.Clone();
      }
      else
      {
        btnApply.Enabled = false;
        btnRestore.Enabled = false;
        ObjectInitial_ = null;
      }

      if (Object_ is DraroVel.Validation.IValidation)
      {
        IValidation Validation = Object_ as IValidation;
        // OK is enabled only when the object is valid and the form is editable; this is checked
        // again after each edit in the property grid.
        btnOk.Enabled = Validation.IsValid && !IsReadOnly;
      }

      CGui.SetNonModalForm(this);
    }
    private void SetPropertiesView()
    {
      // Info is resolved once and then cached. The order of preference is the supplied collection,
      // then the object's own IPropertiesInfo, then a collection built by reflection over the
      // object's type.
      if (PropertiesInfo_ == null)
      {
        System.Type type = Object.GetType();

        if (Object is IPropertiesInfo)
        {
          IPropertiesInfo PropertiesInfo = Object as IPropertiesInfo;
          PropertiesInfo_ = PropertiesInfo.PropertiesInfo;
        }
        else
        {
          MemberInfoMethods_ = new CMemberInfoMethods();
          PropertiesInfo_ = MemberInfoMethods_.CreatePropertiesInfo(Object.GetType());
        }
      }

      // The previous view is disposed before a new one is bound to the grid.
      if (PropertiesVgView_ != null) PropertiesVgView_.Dispose();
        // Read-only is enforced by turning off AllowEditing on the cached entries in place. This
        // also changes a collection the caller passed in.
        if (IsReadOnly && PropertiesInfo_ != null)
        {
          foreach (CMemberInfo member in PropertiesInfo_.Collection)
            if (member is CPropertyInfo) ((CPropertyInfo)member).AllowEditing = false;
        }

      PropertiesVgView_ = new CPropertiesVgView(ShowMethods_ ? vgProperties : vgFreeProperties, Object_, PropertiesInfo_, ShowType_, false);
      PropertiesVgView_.SelectedPropertyChanged += new CPropertiesVgView.SelectedPropertyChangedEventHandler(PropertiesVgView__SelectedPropertyChanged);
    }
    private void SetMethodsView()
    {
      // Method info is built once and cached, preferring the object's own IMethodsInfo over
      // reflection.
      if (MethodsInfo_ == null)
      {
        if (Object_ is IMethodsInfo)
        {
          IMethodsInfo MethodsInfo = Object_ as IMethodsInfo;
          MethodsInfo_ = MethodsInfo.MethodsInfo;
        }
        else
        {
          MemberInfoMethods_ = new CMemberInfoMethods();
          MethodsInfo_ = MemberInfoMethods_.CreateMethodsInfo(Object_.GetType());
        }
      }

      MethodsVgView_ = new CMethodsVgView(cmbMethods, vgParameters, lblParameterDescr, Object_, MethodsInfo_, ShowType_);
      // Building the context menu needs a CMemberInfoMethods. Any existing one is reused;
      // otherwise one is created, for example when both info collections came from the object
      // itself.
      if (MemberInfoMethods_ != null)
        this.ContextMenu = new ContextMenu(MemberInfoMethods_.CreateMenu(MenuTypes.Subcategories, Object, MethodsInfo_, ShowType_, ShowProperties_, ShowMethods_));
      else
      {
        MemberInfoMethods_ = new CMemberInfoMethods();
        this.ContextMenu = new ContextMenu(MemberInfoMethods_.CreateMenu(MenuTypes.Subcategories, Object, MethodsInfo_, ShowType_, ShowProperties_, ShowMethods_));
      }
    }
    #endregion
    #region Event Handlers
    #region Buttons
    private void btnRestore_Click(object sender, System.EventArgs e)
    {
      Restore();
    }

    private void btnApply_Click(object sender, System.EventArgs e)
    {
      Apply();      
    }
    private void btnOK_Click(object sender, System.EventArgs e)
    {
      // The dialog closes only when Apply succeeds, so an invalid object keeps it open with the
      // validation messages shown.
      if (Apply()) Close();
    }
    private void btnCancel_Click(object sender, System.EventArgs e)
    {
      // Cancel returns the object to the snapshot before closing.
      Restore();
      Close();
    }
    #endregion
    /// <summary>
    /// Update properties description (based on new properties selection)
    /// </summary>
    /// <param name="newProperty"> New property </param>
    void PropertiesVgView__SelectedPropertyChanged(CPropertyInfo newProperty)
    {
      // With no selection the prompt stays. A selected property with a null or empty description
      // shows "No description available." The label written depends on which layout is in use.
      string s = "Select a property to view its description.";
      if (newProperty != null) s = newProperty.Description;
      if (s == null || s == "") s = "No description available.";
      if (ShowMethods_) lblPropertiesDescription.Text = s;
      else lblFreeDescription.Text = s;
    }
    /// <summary>
    /// Rechecks whether OK may be pressed after an edit. The property view writes the edited value
    /// to the object in its own handler of this event, so the check is posted to run after it.
    /// </summary>
    private void vgProperties_RowChanged(object sender, DevExpress.XtraVerticalGrid.Events.RowChangedEventArgs e)
    {
      if (Object_ is IValidation)
        BeginInvoke(new MethodInvoker(delegate { btnOk.Enabled = ((IValidation)Object_).IsValid && !IsReadOnly; }));
    }
    /// <summary>
    /// Update properties description and methods to show (based on new methods selection)
    /// </summary>
    private void cmbMethods_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      string s = "Select a method to view its description.";
      // SelectedIndex is -1 when nothing is selected; otherwise the selected item's text is the
      // key into MethodsInfo_.
      if (cmbMethods.SelectedIndex >= 0)
      {
        s = MethodsInfo_[cmbMethods.SelectedItem as string].Description;
        if (s == null || s == "") s = "No description available.";
      }
      lblMethodDescr.Text = s;
    }
    /// <summary>
    /// Update parameters description (based on new parameters selection)
    /// </summary>
    private void vgParameters_FocusedRowChanged(object sender, DevExpress.XtraVerticalGrid.Events.FocusedRowChangedEventArgs e)
    {
      string s = "Select a parameter to view its description.";
      if (vgParameters.Rows.Count > 0)
      {
        // Only rows whose type id is 1 or 2 are looked up by their row Name; any other row leaves
        // the prompt text in place.
        if (e.Row.XtraRowTypeID == 1 || e.Row.XtraRowTypeID == 2)
        {
          s = MethodsVgView_.ParametersVgView.ParametersInfo[e.Row.Name].Description;
          if (s == null || s == "") s = "No description available.";
        }
      }
      lblParameterDescr.Text = s;
    }
    /// <summary>
    /// Execute selected method
    /// </summary>
    private void btnExecute_Click(object sender, System.EventArgs e)
    {
      Object Result;
      // Values and names are filled in the dictionary's enumeration order. The names go to
      // InvokeMember as named parameters, so arguments bind by parameter name rather than by
      // position.
      Object[] vec = new object[MethodsVgView_.ParametersVgView.ValuesVgView.Dictionary.Values.Count];
      string[] names = new string[MethodsVgView_.ParametersVgView.ValuesVgView.Dictionary.Values.Count];
      int i = 0;
      CMethodInfo MethodInfo;

      try
      {
        foreach (CValue value in MethodsVgView_.ParametersVgView.ValuesVgView.Dictionary.Values)
        {
          names[i] = value.Name;
          vec[i++] = value.Value;
        }
        
        // The selected item text keys the method info, and that info's Name is what InvokeMember
        // calls on the object.
        MethodInfo = MethodsInfo_.Dictionary[cmbMethods.SelectedItem as string] as CMethodInfo;
        Result = Object.GetType().InvokeMember(MethodInfo.Name, System.Reflection.BindingFlags.InvokeMethod, null, Object, vec, null, null, names);

        // The return value, which is null for a void method, opens in its own modal form with the
        // same Show flags.
        frmMethodResult frmResult = new frmMethodResult(Result, ShowType_, ShowProperties_, ShowMethods_);
        frmResult.ShowDialog();
      }
      catch (ArgumentNullException ex)
      {
        // ArgumentNullException has to be caught before ArgumentException because it derives from
        // it; ParamName names the offending argument.
        string s = "Null parameters values.\n\n";
        s += "Additional information: " + ex.ParamName;
        CGui.MessageBox(this, s);
      }
      catch (ArgumentException ex)
      {
        string s = "Incorrect parameters values.\n\n";
        s += "Additional information: " + ex.ParamName;
        CGui.MessageBox(this, s);
      }
      catch (System.Reflection.TargetInvocationException)
      {
        // TargetInvocationException means the invoked method itself threw. Its inner exception is
        // not shown to the user.
        string s = "Executing method error.";
        CGui.MessageBox(this, s);
      }
      catch (Exception ex)
      {
        CGui.MessageBox(this, ex.Message);
      }
    }
    #endregion
    /// <summary>
    /// Unsubscribe from events.
    /// </summary>
    protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
    {
      Unsubscribe();
    }
    /// <summary>
    /// Apply object (based in validation results), restore should be possible
    /// </summary>
    private bool Apply()
    {
      if (Object is IValidation)
      {
        IValidation Validation = Object as IValidation;
        if (!Validation.IsValid)
        {
          // Validate produces the full results list so the user sees why the object is invalid.
          // Returning false keeps OK from closing the dialog.
          CValidationResults results = Validation.Validate();
          CValidationResults.MessageBox(this, results);
          return false;
        }
      }

      if (Object is ICloneable && Object is BaseClasses.IReadable)
      {
        // Copies the edited object into the snapshot, making the current state the new restore
        // point. Objects without a snapshot were edited in place, so there is nothing to copy.
        BaseClasses.IReadable Readable = ObjectInitial as BaseClasses.IReadable;
        Readable.Read(Object);
        return true;
      }
      else return true;
    }
    private void Restore()
    {
      if (Object is ICloneable && Object is BaseClasses.IReadable)
      {
        // Reads the snapshot back into the object, then redraws the property grid so it shows the
        // restored values.
        BaseClasses.IReadable Readable = Object as BaseClasses.IReadable;
        Readable.Read(ObjectInitial);
        PropertiesVgView_.SetView(true);
      }
    }
    #region Subscriptions
    /// <summary>
    /// Subscribe for object events.
    /// </summary>
    private void Subscribe()
    {
      // Unsubscribe removes an equal new delegate. This works because delegates compare equal by
      // target and method.
      if (Object is IUpdatePropertiesInfo) ((IUpdatePropertiesInfo)Object).UpdatePropertiesInfo += new EventHandler(OnUpdatePropertiesInfo);
    }
    /// <summary>
    /// Unsubscribe from object events.
    /// </summary>
    private void Unsubscribe()
    {
      if (Object is IUpdatePropertiesInfo) ((IUpdatePropertiesInfo)Object).UpdatePropertiesInfo -= new EventHandler(OnUpdatePropertiesInfo);
    }
    /// <summary>
    /// Object update properties info event handler.
    /// </summary>
    /// <param name="sender"> Object </param>
    /// <param name="e"> Event arguments </param>
    private void OnUpdatePropertiesInfo(object sender, System.EventArgs e)
    {
      if (Object is IPropertiesInfo)
      {
        // Only the property view is rebuilt, not SetView, so the snapshot, buttons and method view
        // stay as they are.
        PropertiesInfo_ = ((IPropertiesInfo)Object).PropertiesInfo;
        if (ShowProperties_) SetPropertiesView();
      }
    }
    #endregion
  }
}
