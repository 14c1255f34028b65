/*
 * Edits a single binary-option trade in a fixed-size window. Setup pairs each editor control with
 * a trade property key inside DraroVel_. When the user changes a control, the Changed handler
 * writes the value into the trade by property name and mirrors it into TradeView_. SetView then
 * redraws the controls from the trade and reapplies property and operation rights. The buttons run
 * save, draft, cancel, undo-cancel, exercise and undo-exercise through the form helper, and the
 * service-backed operations finish in OperationEnded, which refreshes the form and may close it.
 */
namespace Trades {
    using System;
    using System.ComponentModel;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Threading;
    using DevExpress.XtraEditors;
    using DraroVel;

    /// <summary>
    /// Editor form for one CTradeBinaryOption. Each control is bound to a trade property through
    /// DraroVel_, and the enabled state of fields and buttons comes from property and operation
    /// rights.
    /// </summary>
    public class frmTradeBinaryOption: Form , IReadOnly {
        #region AvoidingBroken
        private SimpleButton btnClose;
        private SimpleButton btnUndo;
        private SimpleButton btnCancelTrade;
        private SimpleButton btnDraft;
        private SimpleButton btnSave;
        private SimpleButton btnExercise;
        private ComboBoxEdit cmbIsCall;
        private ComboBoxEdit cmbIsEuropean;
        private ComboBoxEdit cmbIsBuy;
        private DateEdit txtDateTrade;
        private DateEdit txtDatePremium;
        private DateEdit txtDateValue;
        private DateEdit txtDateExpiry;
        private TextEdit txtStatus;
        private Label label36;
        private Label label14;
        private Label label13;
        private Label label7;
        private Label label9;
        private ComboBoxEdit cmbCtpt;
        private ComboBoxEdit cmbAsset;
        private Label label10;
        private Label label16;
        private ComboBoxEdit cmbTrader;
        private ComboBoxEdit cmbBranch;
        private ComboBoxEdit cmbBook;
        private Label label31;
        private Label label32;
        private Label label33;
        private ComboBoxEdit cmbCurrencyPremium;
        private ComboBoxEdit cmbCurrencyPayment;
        private ComboBoxEdit cmbCurrencyStrike;
        private Label label34;
        private Label label27;
        private Label label28;
        private TextEdit txtPremiumTotal;
        private TextEdit txtCashFlow;
        private Label label11;
        private Label label12;
        private TextEdit txtExercisePrice;
        private TextEdit txtStrike;
        private Label label1;
        private Label label2;
        private SimpleButton btnUndoExercise;
        private TextEdit txtCsPayment;
        private Label label3;
        /// <summary>
        /// Backing field for the Trade property; every read in this form goes through Trade, so
        /// this field and TradeView_.Trade always hold the same object after the setter runs.
        /// </summary>
        private CTradeBinaryOption Trade_;
        #endregion
        /// <summary>
        /// Receives each edited value after it has been written to the trade, and has its premium
        /// linked properties cleared whenever a trade is assigned.
        /// </summary>
        private Raldevel.Trades.CTradeOptionView TradeView_;
        /// <summary>
        /// Built on first use from whatever Trade holds at that moment, then kept for the form's
        /// lifetime.
        /// </summary>
        private CPropertiesEditedByUser PropertiesEditedByUser_;
        /// <summary>
        /// Maps property keys to wrapped controls, turns property keys or controls back into
        /// property names, and raises Changed when the user edits a registered control.
        /// </summary>
        private CDraroVel DraroVel_;
        private CFormHelper Helper_;

        #region Dispose
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer layout only; Setup wraps these controls. CancelButton is btnClose, so Esc takes
        /// the same path as clicking Close, and equal minimum and maximum sizes keep the window at
        /// 580x325.
        /// </summary>
        private void InitializeComponent() {
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            this.btnUndo = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancelTrade = new DevExpress.XtraEditors.SimpleButton();
            this.btnDraft = new DevExpress.XtraEditors.SimpleButton();
            this.btnSave = new DevExpress.XtraEditors.SimpleButton();
            this.btnExercise = new DevExpress.XtraEditors.SimpleButton();
            this.cmbIsCall = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbIsEuropean = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbIsBuy = new DevExpress.XtraEditors.ComboBoxEdit();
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
            this.cmbCtpt = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbAsset = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label10 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.cmbTrader = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbBranch = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbBook = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label31 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.cmbCurrencyPremium = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbCurrencyPayment = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbCurrencyStrike = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label34 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.txtPremiumTotal = new DevExpress.XtraEditors.TextEdit();
            this.txtCashFlow = new DevExpress.XtraEditors.TextEdit();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.txtExercisePrice = new DevExpress.XtraEditors.TextEdit();
            this.txtStrike = new DevExpress.XtraEditors.TextEdit();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnUndoExercise = new DevExpress.XtraEditors.SimpleButton();
            this.txtCsPayment = new DevExpress.XtraEditors.TextEdit();
            this.label3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.cmbIsCall.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbIsEuropean.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbIsBuy.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDateTrade.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDatePremium.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDateValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDateExpiry.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStatus.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbCtpt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbAsset.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTrader.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbBranch.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbBook.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbCurrencyPremium.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbCurrencyPayment.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbCurrencyStrike.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPremiumTotal.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCashFlow.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtExercisePrice.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStrike.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCsPayment.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(493, 252);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(72, 23);
            this.btnClose.TabIndex = 27;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnUndo
            // 
            this.btnUndo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnUndo.Location = new System.Drawing.Point(415, 252);
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.Size = new System.Drawing.Size(72, 23);
            this.btnUndo.TabIndex = 26;
            this.btnUndo.Text = "Undo";
            this.btnUndo.Click += new System.EventHandler(this.btnUndo_Click);
            // 
            // btnCancelTrade
            // 
            this.btnCancelTrade.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancelTrade.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancelTrade.Location = new System.Drawing.Point(337, 252);
            this.btnCancelTrade.Name = "btnCancelTrade";
            this.btnCancelTrade.Size = new System.Drawing.Size(72, 23);
            this.btnCancelTrade.TabIndex = 25;
            this.btnCancelTrade.Text = "Cancel";
            this.btnCancelTrade.Click += new System.EventHandler(this.btnCancelTrade_Click);
            // 
            // btnDraft
            // 
            this.btnDraft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDraft.Location = new System.Drawing.Point(259, 252);
            this.btnDraft.Name = "btnDraft";
            this.btnDraft.Size = new System.Drawing.Size(72, 23);
            this.btnDraft.TabIndex = 24;
            this.btnDraft.Text = "Draft";
            this.btnDraft.Click += new System.EventHandler(this.btnDraft_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSave.Location = new System.Drawing.Point(12, 252);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(72, 23);
            this.btnSave.TabIndex = 21;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnExercise
            // 
            this.btnExercise.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnExercise.Location = new System.Drawing.Point(90, 252);
            this.btnExercise.Name = "btnExercise";
            this.btnExercise.Size = new System.Drawing.Size(72, 23);
            this.btnExercise.TabIndex = 22;
            this.btnExercise.Text = "Exercise";
            this.btnExercise.Click += new System.EventHandler(this.btnExercise_Click);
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
            // txtDateTrade
            // 
            this.txtDateTrade.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDateTrade.EditValue = new System.DateTime(2006, 7, 24, 0, 0, 0, 0);
            this.txtDateTrade.Location = new System.Drawing.Point(461, 10);
            this.txtDateTrade.Name = "txtDateTrade";
            this.txtDateTrade.Size = new System.Drawing.Size(104, 20);
            this.txtDateTrade.TabIndex = 16;
            // 
            // txtDatePremium
            // 
            this.txtDatePremium.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDatePremium.EditValue = new System.DateTime(2006, 7, 24, 0, 0, 0, 0);
            this.txtDatePremium.Location = new System.Drawing.Point(461, 84);
            this.txtDatePremium.Name = "txtDatePremium";
            this.txtDatePremium.Size = new System.Drawing.Size(104, 20);
            this.txtDatePremium.TabIndex = 19;
            // 
            // txtDateValue
            // 
            this.txtDateValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDateValue.EditValue = new System.DateTime(2006, 7, 24, 0, 0, 0, 0);
            this.txtDateValue.Location = new System.Drawing.Point(461, 60);
            this.txtDateValue.Name = "txtDateValue";
            this.txtDateValue.Size = new System.Drawing.Size(104, 20);
            this.txtDateValue.TabIndex = 18;
            // 
            // txtDateExpiry
            // 
            this.txtDateExpiry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDateExpiry.EditValue = new System.DateTime(2006, 7, 24, 0, 0, 0, 0);
            this.txtDateExpiry.Location = new System.Drawing.Point(461, 34);
            this.txtDateExpiry.Name = "txtDateExpiry";
            this.txtDateExpiry.Size = new System.Drawing.Size(104, 20);
            this.txtDateExpiry.TabIndex = 17;
            // 
            // txtStatus
            // 
            this.txtStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtStatus.EditValue = "Confirmed";
            this.txtStatus.Location = new System.Drawing.Point(461, 108);
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.Size = new System.Drawing.Size(104, 20);
            this.txtStatus.TabIndex = 20;
            // 
            // label36
            // 
            this.label36.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label36.Location = new System.Drawing.Point(349, 108);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(104, 20);
            this.label36.TabIndex = 115;
            this.label36.Text = "Status";
            this.label36.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label14
            // 
            this.label14.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label14.Location = new System.Drawing.Point(349, 84);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(104, 20);
            this.label14.TabIndex = 114;
            this.label14.Text = "Premium Date";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label13
            // 
            this.label13.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label13.Location = new System.Drawing.Point(349, 34);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(104, 20);
            this.label13.TabIndex = 113;
            this.label13.Text = "Expiry Date";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.Location = new System.Drawing.Point(349, 60);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(104, 20);
            this.label7.TabIndex = 112;
            this.label7.Text = "Value Date";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label9.Location = new System.Drawing.Point(349, 10);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(104, 20);
            this.label9.TabIndex = 110;
            this.label9.Text = "Trade Date";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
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
            this.label10.TabIndex = 123;
            this.label10.Text = "Counterparty";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(12, 36);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(104, 20);
            this.label16.TabIndex = 122;
            this.label16.Text = "Asset";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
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
            this.label31.TabIndex = 128;
            this.label31.Text = "Trader";
            this.label31.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label32
            // 
            this.label32.Location = new System.Drawing.Point(124, 84);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(104, 20);
            this.label32.TabIndex = 127;
            this.label32.Text = "Branch";
            this.label32.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label33
            // 
            this.label33.Location = new System.Drawing.Point(124, 36);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(104, 20);
            this.label33.TabIndex = 126;
            this.label33.Text = "Portfolio";
            this.label33.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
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
            this.label34.TabIndex = 134;
            this.label34.Text = "Premium Currency";
            this.label34.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label27
            // 
            this.label27.Location = new System.Drawing.Point(12, 132);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(104, 20);
            this.label27.TabIndex = 133;
            this.label27.Text = "Payment Currency";
            this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label28
            // 
            this.label28.Location = new System.Drawing.Point(236, 132);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(104, 20);
            this.label28.TabIndex = 132;
            this.label28.Text = "Strike Currency";
            this.label28.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtPremiumTotal
            // 
            this.txtPremiumTotal.EditValue = "Premium";
            this.txtPremiumTotal.Location = new System.Drawing.Point(124, 203);
            this.txtPremiumTotal.Name = "txtPremiumTotal";
            this.txtPremiumTotal.Size = new System.Drawing.Size(104, 20);
            this.txtPremiumTotal.TabIndex = 12;
            // 
            // txtCashFlow
            // 
            this.txtCashFlow.EditValue = "CashFlow";
            this.txtCashFlow.Location = new System.Drawing.Point(12, 203);
            this.txtCashFlow.Name = "txtCashFlow";
            this.txtCashFlow.Size = new System.Drawing.Size(104, 20);
            this.txtCashFlow.TabIndex = 11;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(124, 179);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(104, 20);
            this.label11.TabIndex = 139;
            this.label11.Text = "Premium";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(12, 179);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(104, 20);
            this.label12.TabIndex = 138;
            this.label12.Text = "Cash Flow";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtExercisePrice
            // 
            this.txtExercisePrice.EditValue = "ExercisePrice";
            this.txtExercisePrice.Location = new System.Drawing.Point(351, 203);
            this.txtExercisePrice.Name = "txtExercisePrice";
            this.txtExercisePrice.Size = new System.Drawing.Size(104, 20);
            this.txtExercisePrice.TabIndex = 14;
            // 
            // txtStrike
            // 
            this.txtStrike.EditValue = "Quantity";
            this.txtStrike.Location = new System.Drawing.Point(236, 203);
            this.txtStrike.Name = "txtStrike";
            this.txtStrike.Size = new System.Drawing.Size(104, 20);
            this.txtStrike.TabIndex = 13;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(348, 179);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 20);
            this.label1.TabIndex = 143;
            this.label1.Text = "Exercise Price";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(236, 179);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(104, 20);
            this.label2.TabIndex = 142;
            this.label2.Text = "Strike";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnUndoExercise
            // 
            this.btnUndoExercise.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnUndoExercise.Location = new System.Drawing.Point(168, 252);
            this.btnUndoExercise.Name = "btnUndoExercise";
            this.btnUndoExercise.Size = new System.Drawing.Size(85, 23);
            this.btnUndoExercise.TabIndex = 23;
            this.btnUndoExercise.Text = "Undo Exercise";
            this.btnUndoExercise.Click += new System.EventHandler(this.btnUndoExercise_Click);
            // 
            // txtCsPayment
            // 
            this.txtCsPayment.EditValue = "CsPayment";
            this.txtCsPayment.Location = new System.Drawing.Point(461, 203);
            this.txtCsPayment.Name = "txtCsPayment";
            this.txtCsPayment.Size = new System.Drawing.Size(104, 20);
            this.txtCsPayment.TabIndex = 15;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(458, 179);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(104, 20);
            this.label3.TabIndex = 145;
            this.label3.Text = "CS Payment";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // frmTradeBinaryOption
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(572, 287);
            this.Controls.Add(this.txtCsPayment);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnUndoExercise);
            this.Controls.Add(this.txtExercisePrice);
            this.Controls.Add(this.txtStrike);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtPremiumTotal);
            this.Controls.Add(this.txtCashFlow);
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
            this.Controls.Add(this.cmbIsCall);
            this.Controls.Add(this.cmbIsEuropean);
            this.Controls.Add(this.cmbIsBuy);
            this.Controls.Add(this.btnExercise);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnUndo);
            this.Controls.Add(this.btnCancelTrade);
            this.Controls.Add(this.btnDraft);
            this.Controls.Add(this.btnSave);
            this.MaximumSize = new System.Drawing.Size(580, 325);
            this.MinimumSize = new System.Drawing.Size(580, 325);
            this.Name = "frmTradeBinaryOption";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Binary Option";
            ((System.ComponentModel.ISupportInitialize)(this.cmbIsCall.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbIsEuropean.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbIsBuy.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDateTrade.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDatePremium.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDateValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDateExpiry.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStatus.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbCtpt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbAsset.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTrader.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbBranch.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbBook.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbCurrencyPremium.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbCurrencyPayment.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbCurrencyStrike.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPremiumTotal.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCashFlow.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtExercisePrice.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStrike.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCsPayment.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Starts false, so until a caller sets IsReadOnly, enabled states come only from the
        /// rights services.
        /// </summary>
        private bool IsReadOnly_ = false;

        // *** INIT ***
        public frmTradeBinaryOption(CTradeBinaryOption trade) {
            // Must run before Setup, because Setup wraps the control instances created here and
            // would otherwise receive null fields.
            InitializeComponent();
            Setup();
            // Set the trade last. The setter uses TradeView_ and DraroVel_, which Setup creates.
            Trade = trade;
        }
        private void Setup() {

            // *** CDraroVel

            DraroVel_ = new CDraroVel();

            // Each bool combo gets one display text per boolean value; the trailing argument is
            // passed through unchanged to CComboBool.
            DraroVel_.Add(Raldevel.Trades.CTrade.enmTradeProperties.IsBuy, new CComboBool(cmbIsBuy, "Buy", "Sell", true));
            DraroVel_.Add(Raldevel.Trades.CTradeOption.enmTradeOptionProperties.IsEuropean, new CComboBool(cmbIsEuropean, "European", "American", true));
            DraroVel_.Add(Raldevel.Trades.CTradeOption.enmTradeOptionProperties.IsCall, new CComboBool(cmbIsCall, "Call", "Put", true));

            // The asset list is limited to stock, bond, currency-pair and index assets.
            DraroVel_.Add(Raldevel.Trades.CTrade.enmTradeProperties.Asset,
                CCombos.CreateComboAsset(cmbAsset, false, "", DbObjects.enmAssetTypes.Stock, DbObjects.enmAssetTypes.Bond, DbObjects.enmAssetTypes.CurrencyPair,
                DbObjects.enmAssetTypes.Index));

            DraroVel_.Add(Raldevel.Trades.CTrade.enmTradeProperties.Ctpt, CCombos.CreateComboCtpt(cmbCtpt, false, ""));
            DraroVel_.Add(Raldevel.Trades.CTrade.enmTradeProperties.Book, CCombos.CreateComboBook(cmbBook, false, ""));
            DraroVel_.Add(Raldevel.Trades.CTrade.enmTradeProperties.Branch, CCombos.CreateComboBranch(cmbBranch, false, ""));
            DraroVel_.Add(Raldevel.Trades.CTrade.enmTradeProperties.Trader, CCombos.CreateComboTrader(cmbTrader, false, ""));

            DraroVel_.Add(Raldevel.Trades.CTradeOption.enmTradeOptionProperties.CurrencyStrike, CCombos.CreateComboCurrency(cmbCurrencyStrike, false, ""));
            DraroVel_.Add(Raldevel.Trades.CTrade.enmTradeProperties.CurrencyPayment, CCombos.CreateComboCurrency(cmbCurrencyPayment, false, ""));
            DraroVel_.Add(Raldevel.Trades.CTradeOption.enmTradeOptionProperties.CurrencyPremium, CCombos.CreateComboCurrency(cmbCurrencyPremium, false, ""));

            // Each date field is created with today's date as its default.
            DraroVel_.Add(Raldevel.Trades.CTrade.enmTradeProperties.DateTrade, new CZFieldDate(txtDateTrade, DateTime.Today, false));
            DraroVel_.Add(Raldevel.Trades.CTradeOption.enmTradeOptionProperties.DateExpiry, new CZFieldDate(txtDateExpiry, DateTime.Today, false));
            DraroVel_.Add(Raldevel.Trades.CTrade.enmTradeProperties.DateValue, new CZFieldDate(txtDateValue, DateTime.Today, false));
            DraroVel_.Add(Raldevel.Trades.CTradeOption.enmTradeOptionProperties.DatePremium, new CZFieldDate(txtDatePremium, DateTime.Today, false));
            DraroVel_.Add(Raldevel.Trades.CTrade.enmTradeProperties.Status, new CZFieldText(txtStatus));

            DraroVel_.Add(CTradeBinaryOption.enmTradeBinaryOptionProperties.CashFlow, new CZFieldNumber(txtCashFlow, 100, false));
            // txtPremiumTotal is bound to PremiumRelative and shows it as a percentage, while
            // txtStrike below is bound to StrikeContract.
            DraroVel_.Add(Raldevel.Trades.CTradeOption.enmTradeOptionProperties.PremiumRelative, new CZFieldPercent(txtPremiumTotal, 100, false));
            DraroVel_.Add(Raldevel.Trades.CTradeOption.enmTradeOptionProperties.StrikeContract, new CZFieldNumber(txtStrike, 100, false));
            // The exercise price and the CS payment share the zero-as-text format from
            // NotExercisedFieldNumber.
            DraroVel_.Add(CTradeBinaryOption.enmTradeBinaryOptionProperties.ExercisePrice,
                NotExercisedFieldNumber(txtExercisePrice));
            DraroVel_.Add(Raldevel.Trades.CTrade.enmTradeProperties.CsPayment,
                NotExercisedFieldNumber(txtCsPayment));

            // Subscribed only after every control is registered, so building the combos and fields
            // cannot trigger SetObject.
            DraroVel_.Changed += new CDraroVel.ChangedEventHandler(DraroVel_Changed);

            // TradeView_

            TradeView_ = new Raldevel.Trades.CTradeOptionView();
            // Stops the view from refreshing itself; this form drives refreshes through SetView.
            TradeView_.AutoSetView = false;
        }
        /// <summary>
        /// SetView runs even when SetObject throws, so after an error is shown the controls are
        /// still redrawn from the trade's current values.
        /// </summary>
        private void DraroVel_Changed(CZControl zControl, object key) {
            try {
                SetObject(key);
            } catch (Exception ex) {
                CGui.Exception(ex);
            }
            SetView();
        }
        /// <summary>
        /// The format follows .NET custom numeric sections (positive;negative;zero). For example,
        /// 1234.5 shows as 1,234.50, -1234.5 as (1,234.50), and 0 as the text Not Exercised.
        /// </summary>
        public static CZFieldNumber NotExercisedFieldNumber(TextEdit txt) {
            CZFieldNumber f = new CZFieldNumber(txt, 100, false);
            f.FormatFormatted.FormatString = "#,##0.00;(#,##0.00);Not Exercised";
            return f;
        }
        // *** PROPIEDADES ***
        public CTradeBinaryOption Trade {
            get { return Trade_; }
            // Assigning a trade does not rebuild DraroVel_ or PropertiesEditedByUser_; it only
            // repoints the view and redraws.
            set {
                Trade_ = value;
                TradeView_.Trade = value;
                TradeView_.PremiumPropertiesController.LinkedProperties.Clear(); // Para que no entre en ciclo infinito
                SetView();
            }
        }
        /// <summary>
        /// Indica que los controles deben setarse en read only deshabilitando la posibilidad de 
        /// cambiar los parámetros de las opciones
        /// </summary>
        public bool IsReadOnly {
            get { return IsReadOnly_; }
            // Setting the flag redraws at once, so property rights and operation buttons reflect
            // the new mode without waiting for another edit.
            set {
                IsReadOnly_ = value;
                SetView();
            }
        }
        /// <summary>
        /// The edit is bracketed by Begin/EndPropertyEdit so that the write done through reflection
        /// is recorded as a user edit; the same control value then goes to TradeView_ only after
        /// the trade holds it.
        /// </summary>
        private void SetObject(object key) {
            string propertyName = DraroVel_.GetPropertyName(key);
            object value = DraroVel_.GetControlValue(key);
            PropertiesEditedByUser.BeginPropertyEdit(propertyName);
            BaseClasses.Functions.SetPropertyValue(propertyName, Trade, value);
            PropertiesEditedByUser.EndPropertyEdit(propertyName);
            TradeView_.SetObject(propertyName, value);
        }
        // *** SET VIEW ***
        private void SetView() {
            // The order matters: values are drawn first, then property rights override each
            // control's Enabled state, and finally the operation buttons are enabled or disabled.
            DraroVel_.SetView(Trade);
            SetViewPropertiesRights();
            SetViewOperationsRights();
        }
        private void SetViewPropertiesRights() {
            // Iterates over a copy of the dictionary values, so any change to the dictionary
            // during the loop does not break the enumeration.
            foreach (CZControl zControl in new ArrayList(DraroVel_.Dictionary.Values)) {
                string propertyName = DraroVel_.GetPropertyName(zControl);
                CPropertyRight rights = PropertiesRights.Get(propertyName);
                // With no right recorded for a property, the control keeps whatever Enabled state
                // it already had.
                if (rights != null)
                    zControl.Control.Enabled = rights.AllowEditing;
            }
        }
        private void SetViewOperationsRights() {
            // When the setting is off and the form is editable, the buttons keep their current
            // state. In read-only mode every mapped button is disabled, whatever
            // CanPerformOperation returns.
            if (Raldevel.Trades.CTradesSettings.Instance.EnableSetViewOperationsRights || IsReadOnly) {
                string[] operations = Raldevel.Trades.enmTradesOperations.GetOperations();
                foreach (string operation in operations) {
                    bool enable = Raldevel.Trades.CTradeOperationsRights.Instance.CanPerformOperation(Trade, operation) && !IsReadOnly;
                    Control c = GetOperationButton(operation);
                    // Operations without a mapped button return null and are skipped; btnClose is
                    // never mapped, so it stays enabled.
                    if (c != null) c.Enabled = enable;
                }
            }
        }
        /// <summary>
        /// Maps the six known operation ids to their buttons; the Undo operation belongs to
        /// btnUndo, whose handler calls UndoCancel.
        /// </summary>
        private Control GetOperationButton(string operation) {
            Control result = null;
            if (operation == Raldevel.Trades.enmTradesOperations.Cancel) result = btnCancelTrade;
            else if (operation == Raldevel.Trades.enmTradesOperations.Draft) result = btnDraft;
            else if (operation == Raldevel.Trades.enmTradesOperations.Undo) result = btnUndo;
            else if (operation == Raldevel.Trades.enmTradesOperations.Save) result = btnSave;
            else if (operation == Raldevel.Trades.enmTradesOperations.Exercise) result = btnExercise;
            else if (operation == Raldevel.Trades.enmTradesOperations.UndoExercise) result = btnUndoExercise;

            return result;
        }
        // *** HELPERS ***
        private CFormHelper Helper {
            get {
                if (Helper_ == null) Helper_ = new CFormHelper(this);
                return Helper_;
            }
        }
        private CPropertiesRights PropertiesRights {
            get {
                // Fetched again on each access, so the rights follow the trade's current state;
                // read-only mode forces every property to non-editable.
                CPropertiesRights result = Raldevel.Trades.CTradesPropertiesRights.Instance.GetPropertiesRights(Trade);
                if (IsReadOnly) result.SetForAll(false);
                return result;
            }
        }
        private CPropertiesEditedByUser PropertiesEditedByUser {
            get {
                if (PropertiesEditedByUser_ == null) PropertiesEditedByUser_ = new CPropertiesEditedByUser(Trade);
                return PropertiesEditedByUser_;
            }
        }
        private bool ValidateTrade() {
            // Callers run their operation only when this returns true; the validation dialog
            // appears only for invalid trades.
            DraroVel.Validation.CValidationResults results = Trade.Validate();
            if (!results.IsValid) ShowValidationForm(results);
            return results.IsValid;
        }
        private DialogResult ShowValidationForm(DraroVel.Validation.CValidationResults results) {
            // Opens the trade's validation results in a modal, resizable dialog and waits for the
            // user to close it.
            DraroVel.Validation.frmValidation validationForm = new DraroVel.Validation.frmValidation(results.Dictionary, false, Trade.PropertiesInfo);
            CGui.SetModalForm(validationForm);
            validationForm.FormBorderStyle = FormBorderStyle.Sizable;
            DialogResult result = validationForm.ShowDialog();
            return result;
        }
        #region Operaciones
        private void btnSave_Click(object sender, System.EventArgs e) {
            Helper.ExecuteMethod(new ThreadStart(Save));
        }
        private void Save() {
            // The trade is saved only after it passes validation; OperationEnded then refreshes
            // the form and may close it.
            if (ValidateTrade()) {
                Raldevel.App.Db.TradesService.Save(Trade);
                OperationEnded();
            }
        }
        private void btnExercise_Click(object sender, System.EventArgs e) {
            Helper.ExecuteMethod(new ThreadStart(Exercise));
        }
        private void Exercise() {
            if (ValidateTrade()) {
                // Exercise changes only the in-memory trade, with no service call and no
                // OperationEnded, so the form stays open and SetView shows the new values and
                // rights.
                Trade.Exercise();
                SetView();
            }
        }
        private void btnUndoExercise_Click(object sender, System.EventArgs e) {
            Helper.ExecuteMethod(new ThreadStart(UndoExercise));
        }
        private void UndoExercise() {
            if (ValidateTrade()) {
                // Reverses the exercise in memory, then redraws the form the same way Exercise
                // does.
                Trade.UndoExercise();
                SetView();
            }
        }
        
        private void btnDraft_Click(object sender, System.EventArgs e) {
            Helper.ExecuteMethod(new ThreadStart(Draft));
        }
        private void Draft() {
            // Draft and Cancel go to the service without calling ValidateTrade.
            Raldevel.App.Db.TradesService.Draft(Trade);
            OperationEnded();
        }
        
        private void btnCancelTrade_Click(object sender, System.EventArgs e) {
            Helper.ExecuteMethod(new ThreadStart(Cancel));
        }
        private void Cancel() {
            Raldevel.App.Db.TradesService.Cancel(Trade);
            OperationEnded();
        }
        private void btnUndo_Click(object sender, System.EventArgs e) {
            Helper.ExecuteMethod(new ThreadStart(Undo));
        }
        private void Undo() {
            // The Undo button undoes a cancel through the service.
            Raldevel.App.Db.TradesService.UndoCancel(Trade);
            OperationEnded();
        }
        private void btnClose_Click(object sender, EventArgs e) {
            Helper.ExecuteMethod(new ThreadStart(CloseForm));
        }
        private void CloseForm() {
            // DoEvents processes pending window messages right after Close, before control returns
            // to the caller.
            Close();
            Application.DoEvents();
        }
        private void OperationEnded() {
            SetView();
            // When the setting is off, the form stays open showing the trade's state after the
            // operation.
            if (Raldevel.Trades.CTradesSettings.Instance.CloseFormAfterOperation) CloseForm();
        }
        #endregion
    }
}
