using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using BaseClasses;
using DraroVel;
using Raldevel;
using Raldevel.Trades;
using DraroVel.Validation;
namespace Trades
{
	public class frmTradeAsianOption : System.Windows.Forms.Form, IReadOnly
    {
        CTradeAsianOption Trade_ = null;
        Raldevel.Trades.CTradeOptionView TradeView_ = null;
        CPropertiesEditedByUser PropertiesEditedByUser_ = null;
        CMonitoringDatesView MonitoringDatesView_ = null;
        System.Collections.ArrayList OldMonitotingDates_ = null;

        private CDraroVel DraroVel_;

        CFormHelper Helper_ = null;

        private DevExpress.XtraEditors.SimpleButton btnUndoExercise;
        private DevExpress.XtraEditors.SimpleButton btnExercise;
        private DevExpress.XtraEditors.SimpleButton btnClose;
        private DevExpress.XtraEditors.SimpleButton btnUndo;
        private DevExpress.XtraEditors.SimpleButton btnCancelTrade;
        private DevExpress.XtraEditors.SimpleButton btnDraft;
        private DevExpress.XtraEditors.SimpleButton btnSave;
        private DevExpress.XtraEditors.DateEdit txtDateTrade;
        private DevExpress.XtraEditors.DateEdit txtDatePremium;
        private DevExpress.XtraEditors.DateEdit txtDateValue;
        private DevExpress.XtraEditors.DateEdit txtDateExpiry;
        private DevExpress.XtraEditors.TextEdit txtStatus;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label9;
        private DevExpress.XtraEditors.TextEdit txtCsPayment;
        private DevExpress.XtraEditors.TextEdit txtStrike;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private DevExpress.XtraEditors.TextEdit txtPremiumTotal;
        private DevExpress.XtraEditors.TextEdit txtQuantity;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private DevExpress.XtraEditors.ComboBoxEdit cmbCurrencyPremium;
        private DevExpress.XtraEditors.ComboBoxEdit cmbCurrencyPayment;
        private DevExpress.XtraEditors.ComboBoxEdit cmbCurrencyStrike;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label28;
        private DevExpress.XtraEditors.ComboBoxEdit cmbTrader;
        private DevExpress.XtraEditors.ComboBoxEdit cmbBranch;
        private DevExpress.XtraEditors.ComboBoxEdit cmbBook;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label label33;
        private DevExpress.XtraEditors.ComboBoxEdit cmbCtpt;
        private DevExpress.XtraEditors.ComboBoxEdit cmbAsset;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label16;
        private DevExpress.XtraEditors.ComboBoxEdit cmbIsCall;
        private DevExpress.XtraEditors.ComboBoxEdit cmbIsEuropean;
        private DevExpress.XtraEditors.ComboBoxEdit cmbIsBuy;
        private System.Windows.Forms.Label label4;
        private DevExpress.XtraEditors.ComboBoxEdit cmbAverageProperty;
        private System.Windows.Forms.Label label3;
        private DevExpress.XtraEditors.ComboBoxEdit cmbAveragingType;
        private DevExpress.XtraEditors.GroupControl groupMonitoringDates;
        private DevExpress.XtraEditors.CheckEdit chkUseStandardMonitoringDates;
        private DevExpress.XtraEditors.DateEdit txtFirstMonitoringDate;
        private DevExpress.XtraEditors.TextEdit txtMonitoringFrequency;
        private DevExpress.XtraEditors.DateEdit txtLastMonitoringDate;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label6;
        private C1.Win.C1FlexGrid.C1FlexGrid fgMonitotingDates;

        bool IsTradeSaved_ = false;

        bool IsReadOnly_ = false;
        private System.ComponentModel.IContainer components = null;

        public frmTradeAsianOption(CTradeAsianOption trade)
        {
            InitializeComponent();
            this.Setup();

            this.Trade = trade;
    
        }

        void Setup()
        {
            DraroVel_ = new CDraroVel();
            DraroVel_.Add(CTrade.enmTradeProperties.IsBuy, new CComboBool(cmbIsBuy, "Buy", "Sell", true));
            DraroVel_.Add(CTradeOption.enmTradeOptionProperties.IsEuropean, new CComboBool(cmbIsEuropean, "European", "American", true));
            DraroVel_.Add(CTradeOption.enmTradeOptionProperties.IsCall, new CComboBool(cmbIsCall, "Call", "Put", true));
            DraroVel_.Add(CTrade.enmTradeProperties.Asset, CCombos.CreateComboAsset(cmbAsset, false, "", DbObjects.enmAssetTypes.Stock, DbObjects.enmAssetTypes.Bond, DbObjects.enmAssetTypes.CurrencyPair, DbObjects.enmAssetTypes.Index));
            DraroVel_.Add(CTrade.enmTradeProperties.Ctpt, CCombos.CreateComboCtpt(cmbCtpt, false, ""));
            DraroVel_.Add(CTrade.enmTradeProperties.Book, CCombos.CreateComboBook(cmbBook, false, ""));
            DraroVel_.Add(CTrade.enmTradeProperties.Branch, CCombos.CreateComboBranch(cmbBranch, false, ""));
            DraroVel_.Add(CTrade.enmTradeProperties.Trader, CCombos.CreateComboTrader(cmbTrader, false, ""));
            DraroVel_.Add(CTradeOption.enmTradeOptionProperties.CurrencyStrike, CCombos.CreateComboCurrency(cmbCurrencyStrike, false, ""));
            DraroVel_.Add(CTrade.enmTradeProperties.CurrencyPayment, CCombos.CreateComboCurrency(cmbCurrencyPayment, false, ""));
            DraroVel_.Add(CTradeOption.enmTradeOptionProperties.CurrencyPremium, CCombos.CreateComboCurrency(cmbCurrencyPremium, false, ""));
            DraroVel_.Add(CTrade.enmTradeProperties.DateTrade, new CZFieldDate(txtDateTrade, DateTime.Today, false));
            DraroVel_.Add(CTradeOption.enmTradeOptionProperties.DateExpiry, new CZFieldDate(txtDateExpiry, DateTime.Today, false));
            DraroVel_.Add(CTrade.enmTradeProperties.DateValue, new CZFieldDate(txtDateValue, DateTime.Today, false));
            DraroVel_.Add(CTradeOption.enmTradeOptionProperties.DatePremium, new CZFieldDate(txtDatePremium, DateTime.Today, false));
            DraroVel_.Add(CTrade.enmTradeProperties.Status, new CZFieldText(txtStatus));
            DraroVel_.Add(CTrade.enmTradeProperties.Quantity, new CZFieldNumber(txtQuantity, 100, false));
            DraroVel_.Add(CTradeOption.enmTradeOptionProperties.PremiumRelative, new CZFieldNumber(txtPremiumTotal, 100, false));
            DraroVel_.Add(CTradeOption.enmTradeOptionProperties.StrikeContract, new CZFieldNumber(txtStrike, 100, false));
            // The CS payment field is built by a helper on the binary option form, so both forms
            // share its setup.
            DraroVel_.Add(CTrade.enmTradeProperties.CsPayment, frmTradeBinaryOption.NotExercisedFieldNumber(txtCsPayment));
            // The average property and averaging type lists are filled from every value of their
            // enums.
            DraroVel_.Add(CTradeAsianOption.enmTradeAsianOptionProperties.AverageProperty, new CCombo(cmbAverageProperty, Enum.GetValues(typeof(CTradeAsianOption.enmAverageProperty))));
            DraroVel_.Add(CTradeAsianOption.enmTradeAsianOptionProperties.AveragingType, new CCombo(cmbAveragingType, Enum.GetValues(typeof(CTradeAsianOption.enmAveragingType))));
            
            DraroVel_.Changed += new CDraroVel.ChangedEventHandler(DraroVel_Changed);

            TradeView_ = new CTradeOptionView();
            // The view is driven by hand through SetObject calls from this form, not by its own
            // refresh.
            TradeView_.AutoSetView = false;

            // Helper is created lazily here, so the form must exist before this call; Setup runs
            // after InitializeComponent for that reason.
            MonitoringDatesView_ = new CMonitoringDatesView(Helper,chkUseStandardMonitoringDates, txtFirstMonitoringDate,
                txtLastMonitoringDate, txtMonitoringFrequency, fgMonitotingDates);
        }

        /// <summary>
        /// Runs for every control change. It pushes the value into the trade, then redraws the
        /// whole form. A failed set is shown to the user rather than thrown, and SetView still runs
        /// so the controls show the trade's actual values again.
        /// </summary>
        void DraroVel_Changed(CZControl zControl, object key)
        {
              try
              {
                  SetObject(key);
              }
              catch (Exception ex)
              {
                  CGui.Exception(ex);
              }
            this.SetView();
            
        }

        /// <summary>
        /// The setter expects a non-null trade: it sorts and copies the custom monitoring dates and
        /// rebinds both views before redrawing.
        /// </summary>
        public CTradeAsianOption Trade
        {
            get { return Trade_; }
            set
            {
                Trade_ = value;
                TradeView_.Trade = value;
                // Clearing the linked premium properties stops the view from changing other premium
                // fields when one of them is edited; the controller is read once the trade is set,
                // so it is bound to it.
                TradeView_.PremiumPropertiesController.LinkedProperties.Clear();
                Trade_.CustomMonitoringDates.Sort();
                // Snapshot of the sorted custom monitoring dates taken when the trade is attached.
                // CloseForm writes it back into the trade when nothing was saved, so edits to the
                // monitoring dates are dropped on close. Taking it after Sort keeps the restored
                // list in sorted order.
                this.OldMonitotingDates_ = new ArrayList(Trade_.CustomMonitoringDates.CloneList());
                MonitoringDatesView_.Trade = value;
                this.SetView();
            }
        }

        /// <summary>
        /// Also passes the flag to the monitoring dates view, then redraws so rights and buttons
        /// follow it.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return IsReadOnly_;
            }
            set
            {
                IsReadOnly_ = value;
                MonitoringDatesView_.IsReadOnly = value;
                SetView();
            }
        }

        /// <summary>
        /// Writes one edited control value into the trade by property name. The Begin/End pair
        /// around the write lets PropertiesEditedByUser record which properties the user changed.
        /// TradeView_ is updated only after the trade holds the new value.
        /// </summary>
        private void SetObject(object key)
        {
            string propertyName = DraroVel_.GetPropertyName(key);
            object Value = DraroVel_.GetControlValue(key);

            this.PropertiesEditedByUser.BeginPropertyEdit(propertyName);
            Functions.SetPropertyValue(propertyName, Trade, Value);
            this.PropertiesEditedByUser.EndPropertyEdit(propertyName);

            this.TradeView_.SetObject(propertyName, Value);
        }
 
        void SetView()
        {
            this.DraroVel_.SetView(Trade);
            SetViewPropertiesRights();
            SetViewOperationsRights();
            MonitoringDatesView_.SetView();
        }

        void SetViewPropertiesRights()
        {
            string propertyName;
            CPropertyRight propertyRight;
            ArrayList draroVel = new ArrayList(DraroVel_.Dictionary.Values);
            foreach (CZControl zControl_ in draroVel)
            {
                propertyName = DraroVel_.GetPropertyName(zControl_);
                propertyRight = PropertiesRights.Get(propertyName);
                // Controls with no rights entry keep their current Enabled state.
                if (propertyRight != null)
                    zControl_.Control.Enabled = propertyRight.AllowEditing;
            }
        }

        void SetViewOperationsRights()
        {
            // Button states are applied only when the setting is on or the form is read-only.
            // Otherwise the buttons keep their designer state and every operation stays clickable.
            if (CTradesSettings.Instance.EnableSetViewOperationsRights ||IsReadOnly)
            {
                string[] operations = enmTradesOperations.GetOperations();
                string operation;
                bool enabled;
                Control control;
                foreach (string operation_ in operations)
                {
                    operation = operation_;
                    // Read-only always disables every operation button, even when the rights
                    // service allows the operation.
                    enabled = CTradeOperationsRights.Instance.CanPerformOperation(Trade, operation) &&!IsReadOnly ;
                    control = GetOperationButton(operation);
                    // Operations with no button on this form are skipped.
                    if (control != null)
                        control.Enabled = enabled;
                }
            }
        }

        Control GetOperationButton(string operation)
        {
            Control control = null;
     
            if (operation == enmTradesOperations.Cancel)
                control = this.btnCancelTrade;
       
            else if (operation == enmTradesOperations.Draft)
                control = this.btnDraft;
          
            else if (operation == enmTradesOperations.Undo)
                control = this.btnUndo;
     
            else if (operation == enmTradesOperations.Save)
                control = this.btnSave;
      
            else if (operation == enmTradesOperations.Exercise)
                control = this.btnExercise;
            
            else if (operation == enmTradesOperations.UndoExercise)
                control = this.btnUndoExercise;

            return control;
        }

        /// <summary>
        /// Created on first use. Setup reads it while building the monitoring dates view, before
        /// any other caller.
        /// </summary>
        CFormHelper Helper
        {
            get
            {
                if (Helper_ == null)
                    Helper_ = new CFormHelper(this);
                return Helper_;
            }
        }

        CPropertiesRights PropertiesRights
        {
            get
            {
                CPropertiesRights pr = CTradesPropertiesRights.Instance.GetPropertiesRights(Trade);
                // In read-only mode every property right is turned off, so SetViewPropertiesRights
                // disables every control, whatever the rights service allows.
                if(IsReadOnly)
                    pr.SetForAll(false);
                return pr;
                
            }
        }

        /// <summary>
        /// Created on first use for the trade current at that moment. It is not rebuilt when the
        /// Trade property is set again.
        /// </summary>
        CPropertiesEditedByUser PropertiesEditedByUser
        {
            get
            {
                if (PropertiesEditedByUser_ == null)
                    PropertiesEditedByUser_ = new CPropertiesEditedByUser(Trade);
                return PropertiesEditedByUser_;
            }
        }

        /// <summary>
        /// Shows the validation results in a modal window only when the trade is invalid. The
        /// caller uses the return value to decide whether to continue.
        /// </summary>
        private bool ValidateTrade()
        {
            CValidationResults validationResults = Trade.Validate();
            if(! validationResults.IsValid)
                ShowValidationForm(validationResults);
            return validationResults.IsValid;
        }

        private DialogResult ShowValidationForm(CValidationResults results)
        {
            // Passed to frmValidation as its useNames argument.
            const bool useNames = false;
            frmValidation form = new frmValidation(results.Dictionary, useNames,  Trade.PropertiesInfo);
            CGui.SetModalForm(form);
            form.FormBorderStyle = FormBorderStyle.Sizable;
            DialogResult dialogResult = form.ShowDialog();
            return dialogResult;
        }

        #region Operations

        private void btnSave_Click(object sender, System.EventArgs e)
        {
            Helper.ExecuteMethod(new ThreadStart(Save));
        }

        /// <summary>
        /// Nothing is sent to the trades service when validation fails, and the form stays open.
        /// </summary>
        private void Save()
        {
            if (ValidateTrade())
            {
                App.Db.TradesService.Save(this.Trade);
                OperationEnded();

            }
        }

        private void btnExercise_Click(object sender, System.EventArgs e)
        {
            Helper.ExecuteMethod(new ThreadStart(Exercise));
        }

        /// <summary>
        /// Only validation guards the exercise. It changes the trade in memory and redraws; nothing
        /// is saved to the database and the form does not close.
        /// </summary>
        private void Exercise()
        {
            if (ValidateTrade())
            {
                Trade.Exercise();
                SetView();
            }

        }

        private void btnUndoExercise_Click(object sender, System.EventArgs e)
        {
            Helper.ExecuteMethod(new ThreadStart(UndoExercise));
        }

        private void UndoExercise()
        {
            if (ValidateTrade())
            {
                Trade.UndoExercise();
                SetView();
            }

        }

        private void btnDraft_Click(object sender, System.EventArgs e)
        {
            Helper.ExecuteMethod(new ThreadStart(Draft));
        }

        /// <summary>
        /// Draft and Cancel are not validated, so an incomplete trade can still be drafted or
        /// cancelled.
        /// </summary>
        private void Draft()
        {
            App.Db.TradesService.Draft(this.Trade);
            OperationEnded();
        }

        private void btnCancelTrade_Click(object sender, System.EventArgs e)
        {
            Helper.ExecuteMethod(new ThreadStart(Cancel));
        }

        private void Cancel()
        {
            App.Db.TradesService.Cancel(this.Trade);
            OperationEnded();
        }

        private void btnUndo_Click(object sender, System.EventArgs e)
        {
            Helper.ExecuteMethod(new ThreadStart(Undo));
        }

        private void Undo()
        {
            // The Undo button maps to undoing a cancellation in the trades service.
            App.Db.TradesService.UndoCancel(this.Trade);
            OperationEnded();
        }


        private void btnClose_Click(object sender, System.EventArgs e)
        {
            Helper.ExecuteMethod(new ThreadStart(CloseForm));
        }

        private void CloseForm()
        {
            // IsTradeSaved_ is set by OperationEnded, that is after Save, Draft, Cancel or Undo.
            // Exercise and UndoExercise do not set it, so closing after them alone still restores
            // the old monitoring dates.
            if (!IsTradeSaved_)
                Trade.CustomMonitoringDates.ImportRange(this.OldMonitotingDates_);
            this.Close();
            // Lets pending window messages run right after Close.
            Application.DoEvents();
        }

        private void OperationEnded()
        {
            SetView();
            // The flag is set before CloseForm is called below, so closing right after an
            // operation keeps the dates the operation used instead of rolling them back.
            IsTradeSaved_ = true;
            if (CTradesSettings.Instance.CloseFormAfterOperation)
                CloseForm();
        }

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTradeAsianOption));
            this.btnUndoExercise = new DevExpress.XtraEditors.SimpleButton();
            this.btnExercise = new DevExpress.XtraEditors.SimpleButton();
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            this.btnUndo = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancelTrade = new DevExpress.XtraEditors.SimpleButton();
            this.btnDraft = new DevExpress.XtraEditors.SimpleButton();
            this.btnSave = new DevExpress.XtraEditors.SimpleButton();
            this.txtDateTrade = new DevExpress.XtraEditors.DateEdit();
            this.txtDatePremium = new DevExpress.XtraEditors.DateEdit();
            this.txtDateValue = new DevExpress.XtraEditors.DateEdit();
            this.txtDateExpiry = new DevExpress.XtraEditors.DateEdit();
            this.txtStatus = new DevExpress.XtraEditors.TextEdit();
            this.label36 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.txtCsPayment = new DevExpress.XtraEditors.TextEdit();
            this.txtStrike = new DevExpress.XtraEditors.TextEdit();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtPremiumTotal = new DevExpress.XtraEditors.TextEdit();
            this.txtQuantity = new DevExpress.XtraEditors.TextEdit();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.cmbCurrencyPremium = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbCurrencyPayment = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbCurrencyStrike = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label34 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.cmbTrader = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbBranch = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbBook = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label31 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.cmbCtpt = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbAsset = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label10 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.cmbIsCall = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbIsEuropean = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbIsBuy = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbAverageProperty = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbAveragingType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.groupMonitoringDates = new DevExpress.XtraEditors.GroupControl();
            this.fgMonitotingDates = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.label15 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtMonitoringFrequency = new DevExpress.XtraEditors.TextEdit();
            this.txtLastMonitoringDate = new DevExpress.XtraEditors.DateEdit();
            this.txtFirstMonitoringDate = new DevExpress.XtraEditors.DateEdit();
            this.chkUseStandardMonitoringDates = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDateTrade.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDatePremium.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDateValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDateExpiry.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStatus.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCsPayment.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStrike.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPremiumTotal.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtQuantity.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbCurrencyPremium.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbCurrencyPayment.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbCurrencyStrike.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTrader.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbBranch.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbBook.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbCtpt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbAsset.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbIsCall.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbIsEuropean.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbIsBuy.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbAverageProperty.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbAveragingType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupMonitoringDates)).BeginInit();
            this.groupMonitoringDates.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fgMonitotingDates)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMonitoringFrequency.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLastMonitoringDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFirstMonitoringDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseStandardMonitoringDates.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnUndoExercise
            // 
            this.btnUndoExercise.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnUndoExercise.Location = new System.Drawing.Point(168, 347);
            this.btnUndoExercise.Name = "btnUndoExercise";
            this.btnUndoExercise.Size = new System.Drawing.Size(85, 23);
            this.btnUndoExercise.TabIndex = 24;
            this.btnUndoExercise.Text = "Undo Exercise";
            this.btnUndoExercise.Click += new System.EventHandler(this.btnUndoExercise_Click);
            // 
            // btnExercise
            // 
            this.btnExercise.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnExercise.Location = new System.Drawing.Point(90, 347);
            this.btnExercise.Name = "btnExercise";
            this.btnExercise.Size = new System.Drawing.Size(72, 23);
            this.btnExercise.TabIndex = 23;
            this.btnExercise.Text = "Exercise";
            this.btnExercise.Click += new System.EventHandler(this.btnExercise_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(528, 347);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(72, 23);
            this.btnClose.TabIndex = 28;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnUndo
            // 
            this.btnUndo.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnUndo.Location = new System.Drawing.Point(415, 347);
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.Size = new System.Drawing.Size(72, 23);
            this.btnUndo.TabIndex = 27;
            this.btnUndo.Text = "Undo";
            this.btnUndo.Click += new System.EventHandler(this.btnUndo_Click);
            // 
            // btnCancelTrade
            // 
            this.btnCancelTrade.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnCancelTrade.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancelTrade.Location = new System.Drawing.Point(337, 347);
            this.btnCancelTrade.Name = "btnCancelTrade";
            this.btnCancelTrade.Size = new System.Drawing.Size(72, 23);
            this.btnCancelTrade.TabIndex = 26;
            this.btnCancelTrade.Text = "Cancel";
            this.btnCancelTrade.Click += new System.EventHandler(this.btnCancelTrade_Click);
            // 
            // btnDraft
            // 
            this.btnDraft.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnDraft.Location = new System.Drawing.Point(259, 347);
            this.btnDraft.Name = "btnDraft";
            this.btnDraft.Size = new System.Drawing.Size(72, 23);
            this.btnDraft.TabIndex = 25;
            this.btnDraft.Text = "Draft";
            this.btnDraft.Click += new System.EventHandler(this.btnDraft_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnSave.Location = new System.Drawing.Point(12, 347);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(72, 23);
            this.btnSave.TabIndex = 22;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // txtDateTrade
            // 
            this.txtDateTrade.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDateTrade.EditValue = new System.DateTime(2006, 7, 24, 0, 0, 0, 0);
            this.txtDateTrade.Location = new System.Drawing.Point(496, 12);
            this.txtDateTrade.Name = "txtDateTrade";
            this.txtDateTrade.Size = new System.Drawing.Size(104, 20);
            this.txtDateTrade.TabIndex = 17;
            // 
            // txtDatePremium
            // 
            this.txtDatePremium.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDatePremium.EditValue = new System.DateTime(2006, 7, 24, 0, 0, 0, 0);
            this.txtDatePremium.Location = new System.Drawing.Point(496, 84);
            this.txtDatePremium.Name = "txtDatePremium";
            this.txtDatePremium.Size = new System.Drawing.Size(104, 20);
            this.txtDatePremium.TabIndex = 20;
            // 
            // txtDateValue
            // 
            this.txtDateValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDateValue.EditValue = new System.DateTime(2006, 7, 24, 0, 0, 0, 0);
            this.txtDateValue.Location = new System.Drawing.Point(496, 60);
            this.txtDateValue.Name = "txtDateValue";
            this.txtDateValue.Size = new System.Drawing.Size(104, 20);
            this.txtDateValue.TabIndex = 19;
            // 
            // txtDateExpiry
            // 
            this.txtDateExpiry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDateExpiry.EditValue = new System.DateTime(2006, 7, 24, 0, 0, 0, 0);
            this.txtDateExpiry.Location = new System.Drawing.Point(496, 36);
            this.txtDateExpiry.Name = "txtDateExpiry";
            this.txtDateExpiry.Size = new System.Drawing.Size(104, 20);
            this.txtDateExpiry.TabIndex = 18;
            // 
            // txtStatus
            // 
            this.txtStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtStatus.EditValue = "Confirmed";
            this.txtStatus.Location = new System.Drawing.Point(496, 108);
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.Size = new System.Drawing.Size(104, 20);
            this.txtStatus.TabIndex = 21;
            // 
            // label36
            // 
            this.label36.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label36.Location = new System.Drawing.Point(384, 108);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(104, 20);
            this.label36.TabIndex = 159;
            this.label36.Text = "Status";
            this.label36.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label14
            // 
            this.label14.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label14.Location = new System.Drawing.Point(384, 84);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(104, 20);
            this.label14.TabIndex = 158;
            this.label14.Text = "Premium Date";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label13
            // 
            this.label13.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label13.Location = new System.Drawing.Point(384, 36);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(104, 20);
            this.label13.TabIndex = 157;
            this.label13.Text = "Expiry Date";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.Location = new System.Drawing.Point(384, 60);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(104, 20);
            this.label7.TabIndex = 156;
            this.label7.Text = "Value Date";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label9.Location = new System.Drawing.Point(384, 12);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(104, 20);
            this.label9.TabIndex = 154;
            this.label9.Text = "Trade Date";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCsPayment
            // 
            this.txtCsPayment.EditValue = "CsPayment";
            this.txtCsPayment.Location = new System.Drawing.Point(124, 252);
            this.txtCsPayment.Name = "txtCsPayment";
            this.txtCsPayment.Size = new System.Drawing.Size(104, 20);
            this.txtCsPayment.TabIndex = 14;
            // 
            // txtStrike
            // 
            this.txtStrike.EditValue = "Quantity";
            this.txtStrike.Location = new System.Drawing.Point(12, 252);
            this.txtStrike.Name = "txtStrike";
            this.txtStrike.Size = new System.Drawing.Size(104, 20);
            this.txtStrike.TabIndex = 13;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(124, 228);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 20);
            this.label1.TabIndex = 190;
            this.label1.Text = "CS Payment";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 228);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(104, 20);
            this.label2.TabIndex = 189;
            this.label2.Text = "Strike";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtPremiumTotal
            // 
            this.txtPremiumTotal.EditValue = "Premium";
            this.txtPremiumTotal.Location = new System.Drawing.Point(124, 204);
            this.txtPremiumTotal.Name = "txtPremiumTotal";
            this.txtPremiumTotal.Size = new System.Drawing.Size(104, 20);
            this.txtPremiumTotal.TabIndex = 12;
            // 
            // txtQuantity
            // 
            this.txtQuantity.EditValue = "Quantity";
            this.txtQuantity.Location = new System.Drawing.Point(12, 204);
            this.txtQuantity.Name = "txtQuantity";
            this.txtQuantity.Size = new System.Drawing.Size(104, 20);
            this.txtQuantity.TabIndex = 11;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(124, 179);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(104, 20);
            this.label11.TabIndex = 186;
            this.label11.Text = "Premium";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(12, 179);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(104, 20);
            this.label12.TabIndex = 185;
            this.label12.Text = "Quantity";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmbCurrencyPremium
            // 
            this.cmbCurrencyPremium.EditValue = "CurrencyPremium";
            this.cmbCurrencyPremium.Location = new System.Drawing.Point(124, 156);
            this.cmbCurrencyPremium.Name = "cmbCurrencyPremium";
            this.cmbCurrencyPremium.Size = new System.Drawing.Size(104, 20);
            this.cmbCurrencyPremium.TabIndex = 9;
            // 
            // cmbCurrencyPayment
            // 
            this.cmbCurrencyPayment.EditValue = "CurrencyPayment";
            this.cmbCurrencyPayment.Location = new System.Drawing.Point(12, 156);
            this.cmbCurrencyPayment.Name = "cmbCurrencyPayment";
            this.cmbCurrencyPayment.Size = new System.Drawing.Size(104, 20);
            this.cmbCurrencyPayment.TabIndex = 8;
            // 
            // cmbCurrencyStrike
            // 
            this.cmbCurrencyStrike.EditValue = "CurrencyStrike";
            this.cmbCurrencyStrike.Location = new System.Drawing.Point(236, 156);
            this.cmbCurrencyStrike.Name = "cmbCurrencyStrike";
            this.cmbCurrencyStrike.Size = new System.Drawing.Size(104, 20);
            this.cmbCurrencyStrike.TabIndex = 10;
            // 
            // label34
            // 
            this.label34.Location = new System.Drawing.Point(124, 132);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(104, 20);
            this.label34.TabIndex = 181;
            this.label34.Text = "Premium Currency";
            this.label34.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label27
            // 
            this.label27.Location = new System.Drawing.Point(12, 132);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(104, 20);
            this.label27.TabIndex = 180;
            this.label27.Text = "Payment Currency";
            this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label28
            // 
            this.label28.Location = new System.Drawing.Point(236, 132);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(104, 20);
            this.label28.TabIndex = 179;
            this.label28.Text = "Strike Currency";
            this.label28.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmbTrader
            // 
            this.cmbTrader.EditValue = "Trader";
            this.cmbTrader.Location = new System.Drawing.Point(236, 108);
            this.cmbTrader.Name = "cmbTrader";
            this.cmbTrader.Size = new System.Drawing.Size(104, 20);
            this.cmbTrader.TabIndex = 7;
            // 
            // cmbBranch
            // 
            this.cmbBranch.EditValue = "Branch";
            this.cmbBranch.Location = new System.Drawing.Point(124, 108);
            this.cmbBranch.Name = "cmbBranch";
            this.cmbBranch.Size = new System.Drawing.Size(104, 20);
            this.cmbBranch.TabIndex = 6;
            // 
            // cmbBook
            // 
            this.cmbBook.EditValue = "Portfolio";
            this.cmbBook.Location = new System.Drawing.Point(124, 60);
            this.cmbBook.Name = "cmbBook";
            this.cmbBook.Size = new System.Drawing.Size(104, 20);
            this.cmbBook.TabIndex = 4;
            // 
            // label31
            // 
            this.label31.Location = new System.Drawing.Point(236, 84);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(104, 20);
            this.label31.TabIndex = 175;
            this.label31.Text = "Trader";
            this.label31.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label32
            // 
            this.label32.Location = new System.Drawing.Point(124, 83);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(104, 20);
            this.label32.TabIndex = 174;
            this.label32.Text = "Branch";
            this.label32.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label33
            // 
            this.label33.Location = new System.Drawing.Point(124, 36);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(104, 20);
            this.label33.TabIndex = 173;
            this.label33.Text = "Portfolio";
            this.label33.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmbCtpt
            // 
            this.cmbCtpt.EditValue = "Ctpt";
            this.cmbCtpt.Location = new System.Drawing.Point(12, 108);
            this.cmbCtpt.Name = "cmbCtpt";
            this.cmbCtpt.Size = new System.Drawing.Size(104, 20);
            this.cmbCtpt.TabIndex = 5;
            // 
            // cmbAsset
            // 
            this.cmbAsset.EditValue = "Asset";
            this.cmbAsset.Location = new System.Drawing.Point(12, 60);
            this.cmbAsset.Name = "cmbAsset";
            this.cmbAsset.Size = new System.Drawing.Size(104, 20);
            this.cmbAsset.TabIndex = 3;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(12, 84);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(104, 20);
            this.label10.TabIndex = 170;
            this.label10.Text = "Counterparty";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(12, 36);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(104, 20);
            this.label16.TabIndex = 169;
            this.label16.Text = "Asset";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmbIsCall
            // 
            this.cmbIsCall.EditValue = "IsCall";
            this.cmbIsCall.Location = new System.Drawing.Point(236, 12);
            this.cmbIsCall.Name = "cmbIsCall";
            this.cmbIsCall.Size = new System.Drawing.Size(104, 20);
            this.cmbIsCall.TabIndex = 2;
            // 
            // cmbIsEuropean
            // 
            this.cmbIsEuropean.EditValue = "IsEuropean";
            this.cmbIsEuropean.Location = new System.Drawing.Point(124, 12);
            this.cmbIsEuropean.Name = "cmbIsEuropean";
            this.cmbIsEuropean.Size = new System.Drawing.Size(104, 20);
            this.cmbIsEuropean.TabIndex = 1;
            // 
            // cmbIsBuy
            // 
            this.cmbIsBuy.EditValue = "IsBuy";
            this.cmbIsBuy.Location = new System.Drawing.Point(12, 12);
            this.cmbIsBuy.Name = "cmbIsBuy";
            this.cmbIsBuy.Size = new System.Drawing.Size(104, 20);
            this.cmbIsBuy.TabIndex = 0;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(12, 276);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(104, 20);
            this.label4.TabIndex = 193;
            this.label4.Text = "Average Property";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmbAverageProperty
            // 
            this.cmbAverageProperty.EditValue = "AverageProperty";
            this.cmbAverageProperty.Location = new System.Drawing.Point(12, 300);
            this.cmbAverageProperty.Name = "cmbAverageProperty";
            this.cmbAverageProperty.Size = new System.Drawing.Size(104, 20);
            this.cmbAverageProperty.TabIndex = 15;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(124, 276);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(104, 20);
            this.label3.TabIndex = 194;
            this.label3.Text = "Averaging Type";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmbAveragingType
            // 
            this.cmbAveragingType.EditValue = "AveragingType";
            this.cmbAveragingType.Location = new System.Drawing.Point(124, 300);
            this.cmbAveragingType.Name = "cmbAveragingType";
            this.cmbAveragingType.Size = new System.Drawing.Size(104, 20);
            this.cmbAveragingType.TabIndex = 16;
            // 
            // groupMonitoringDates
            // 
            this.groupMonitoringDates.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupMonitoringDates.Controls.Add(this.fgMonitotingDates);
            this.groupMonitoringDates.Controls.Add(this.label15);
            this.groupMonitoringDates.Controls.Add(this.label6);
            this.groupMonitoringDates.Controls.Add(this.label5);
            this.groupMonitoringDates.Controls.Add(this.txtMonitoringFrequency);
            this.groupMonitoringDates.Controls.Add(this.txtLastMonitoringDate);
            this.groupMonitoringDates.Controls.Add(this.txtFirstMonitoringDate);
            this.groupMonitoringDates.Controls.Add(this.chkUseStandardMonitoringDates);
            this.groupMonitoringDates.Location = new System.Drawing.Point(236, 182);
            this.groupMonitoringDates.Name = "groupMonitoringDates";
            this.groupMonitoringDates.Size = new System.Drawing.Size(364, 138);
            this.groupMonitoringDates.TabIndex = 16;
            this.groupMonitoringDates.Text = "Monitoring Dates";
            // 
            // fgMonitotingDates
            // 
            this.fgMonitotingDates.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fgMonitotingDates.ColumnInfo = "10,1,0,0,0,85,Columns:";
            this.fgMonitotingDates.Location = new System.Drawing.Point(246, 23);
            this.fgMonitotingDates.Name = "fgMonitotingDates";
            this.fgMonitotingDates.Rows.DefaultSize = 17;
            this.fgMonitotingDates.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.fgMonitotingDates.Size = new System.Drawing.Size(113, 110);
            this.fgMonitotingDates.Styles = new C1.Win.C1FlexGrid.CellStyleCollection(resources.GetString("fgMonitotingDates.Styles"));
            this.fgMonitotingDates.TabIndex = 192;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(3, 93);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(152, 20);
            this.label15.TabIndex = 191;
            this.label15.Text = "Monitoring Frequency (Days)";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(35, 68);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(120, 20);
            this.label6.TabIndex = 190;
            this.label6.Text = "Last Monitoring Date";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(35, 45);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(120, 20);
            this.label5.TabIndex = 189;
            this.label5.Text = "First Monitoring Date";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMonitoringFrequency
            // 
            this.txtMonitoringFrequency.EditValue = "Frequency";
            this.txtMonitoringFrequency.Location = new System.Drawing.Point(161, 93);
            this.txtMonitoringFrequency.Name = "txtMonitoringFrequency";
            this.txtMonitoringFrequency.Size = new System.Drawing.Size(79, 20);
            this.txtMonitoringFrequency.TabIndex = 188;
            // 
            // txtLastMonitoringDate
            // 
            this.txtLastMonitoringDate.EditValue = new System.DateTime(2006, 7, 24, 0, 0, 0, 0);
            this.txtLastMonitoringDate.Location = new System.Drawing.Point(161, 69);
            this.txtLastMonitoringDate.Name = "txtLastMonitoringDate";
            this.txtLastMonitoringDate.Size = new System.Drawing.Size(79, 20);
            this.txtLastMonitoringDate.TabIndex = 167;
            // 
            // txtFirstMonitoringDate
            // 
            this.txtFirstMonitoringDate.EditValue = new System.DateTime(2006, 7, 24, 0, 0, 0, 0);
            this.txtFirstMonitoringDate.Location = new System.Drawing.Point(161, 45);
            this.txtFirstMonitoringDate.Name = "txtFirstMonitoringDate";
            this.txtFirstMonitoringDate.Size = new System.Drawing.Size(79, 20);
            this.txtFirstMonitoringDate.TabIndex = 166;
            // 
            // chkUseStandardMonitoringDates
            // 
            this.chkUseStandardMonitoringDates.Location = new System.Drawing.Point(65, 23);
            this.chkUseStandardMonitoringDates.Name = "chkUseStandardMonitoringDates";
            this.chkUseStandardMonitoringDates.Properties.Caption = "Use Standard Monitoring Dates";
            this.chkUseStandardMonitoringDates.Size = new System.Drawing.Size(175, 19);
            this.chkUseStandardMonitoringDates.TabIndex = 65;
            // 
            // frmTradeAsianOption
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(612, 382);
            this.Controls.Add(this.groupMonitoringDates);
            this.Controls.Add(this.cmbAveragingType);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cmbAverageProperty);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtCsPayment);
            this.Controls.Add(this.txtStrike);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtPremiumTotal);
            this.Controls.Add(this.txtQuantity);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.cmbCurrencyPremium);
            this.Controls.Add(this.cmbCurrencyPayment);
            this.Controls.Add(this.cmbCurrencyStrike);
            this.Controls.Add(this.label34);
            this.Controls.Add(this.label27);
            this.Controls.Add(this.label28);
            this.Controls.Add(this.cmbTrader);
            this.Controls.Add(this.cmbBranch);
            this.Controls.Add(this.cmbBook);
            this.Controls.Add(this.label31);
            this.Controls.Add(this.label32);
            this.Controls.Add(this.label33);
            this.Controls.Add(this.cmbCtpt);
            this.Controls.Add(this.cmbAsset);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.cmbIsCall);
            this.Controls.Add(this.cmbIsEuropean);
            this.Controls.Add(this.cmbIsBuy);
            this.Controls.Add(this.txtDateTrade);
            this.Controls.Add(this.txtDatePremium);
            this.Controls.Add(this.txtDateValue);
            this.Controls.Add(this.txtDateExpiry);
            this.Controls.Add(this.txtStatus);
            this.Controls.Add(this.label36);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.btnUndoExercise);
            this.Controls.Add(this.btnExercise);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnUndo);
            this.Controls.Add(this.btnCancelTrade);
            this.Controls.Add(this.btnDraft);
            this.Controls.Add(this.btnSave);
            this.MinimumSize = new System.Drawing.Size(620, 420);
            this.Name = "frmTradeAsianOption";
            this.Text = "Asian Option";
            ((System.ComponentModel.ISupportInitialize)(this.txtDateTrade.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDatePremium.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDateValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDateExpiry.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStatus.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCsPayment.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStrike.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPremiumTotal.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtQuantity.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbCurrencyPremium.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbCurrencyPayment.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbCurrencyStrike.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTrader.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbBranch.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbBook.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbCtpt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbAsset.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbIsCall.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbIsEuropean.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbIsBuy.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbAverageProperty.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbAveragingType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupMonitoringDates)).EndInit();
            this.groupMonitoringDates.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fgMonitotingDates)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMonitoringFrequency.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLastMonitoringDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFirstMonitoringDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseStandardMonitoringDates.Properties)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		#endregion
    }
}
