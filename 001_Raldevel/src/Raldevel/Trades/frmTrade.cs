using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using DbObjects;
using DraroVel;
using DraroVel.Validation;

namespace Raldevel.Trades
{
	/// <summary>
	/// Entry form of forward and option trades (CTradeForward, CTradeOption), bound to the trade
	/// through a CTradeView. Opened as a dialog (the forward created by an option exercise) it shows
	/// OK and Close and leaves saving to the caller; otherwise it performs the trade operations
	/// through App.Db.TradesService.
	/// </summary>
	public class frmTrade : System.Windows.Forms.Form, DraroVel.IReadOnly
	{
		#region Fields

		private DevExpress.XtraEditors.ComboBoxEdit cmbIsBuy;
		private DevExpress.XtraEditors.ComboBoxEdit cmbIsCall;
		private DevExpress.XtraEditors.ComboBoxEdit cmbIsEuropean;
		private System.Windows.Forms.Label lblAsset;
		private System.Windows.Forms.Label lblCtpt;
		private System.Windows.Forms.Label lblBook;
		private DevExpress.XtraEditors.ComboBoxEdit cmbAsset;
		private DevExpress.XtraEditors.ComboBoxEdit cmbCtpt;
		private DevExpress.XtraEditors.ComboBoxEdit cmbBook;
		private System.Windows.Forms.Label lblBranch;
		private System.Windows.Forms.Label lblTrader;
		private System.Windows.Forms.Label lblCurrencyPrice;
		private DevExpress.XtraEditors.ComboBoxEdit cmbBranch;
		private DevExpress.XtraEditors.ComboBoxEdit cmbTrader;
		private DevExpress.XtraEditors.ComboBoxEdit cmbCurrencyPrice;
		private System.Windows.Forms.Label lblQuantity;
		private System.Windows.Forms.Label lblPriceContract;
		private System.Windows.Forms.Label lblPriceDirty;
		private System.Windows.Forms.Label lblAccrued;
		private DevExpress.XtraEditors.TextEdit txtQuantity;
		private DevExpress.XtraEditors.TextEdit txtPriceContract;
		private DevExpress.XtraEditors.TextEdit txtPriceDirty;
		private DevExpress.XtraEditors.TextEdit txtAccrued;
		private System.Windows.Forms.Label lblPremiumRelative;
		private System.Windows.Forms.Label lblPremiumTotal;
		private System.Windows.Forms.Label lblCurrencyPremium;
		private System.Windows.Forms.Label lblCurrencyPayment;
		private DevExpress.XtraEditors.TextEdit txtPremiumRelative;
		private DevExpress.XtraEditors.TextEdit txtPremiumTotal;
		private DevExpress.XtraEditors.ComboBoxEdit cmbCurrencyPremium;
		private DevExpress.XtraEditors.ComboBoxEdit cmbCurrencyPayment;
		private System.Windows.Forms.Label lblDateTrade;
		private DevExpress.XtraEditors.DateEdit txtDateTrade;
		private System.Windows.Forms.Label lblDateValue;
		private DevExpress.XtraEditors.DateEdit txtDateValue;
		private System.Windows.Forms.Label lblDateDelivery;
		private DevExpress.XtraEditors.DateEdit txtDateDelivery;
		private System.Windows.Forms.Label lblDateExpiry;
		private DevExpress.XtraEditors.DateEdit txtDateExpiry;
		private System.Windows.Forms.Label lblDatePremium;
		private DevExpress.XtraEditors.DateEdit txtDatePremium;
		private System.Windows.Forms.Label lblStatus;
		private DevExpress.XtraEditors.TextEdit txtStatus;
		private DevExpress.XtraEditors.CheckEdit chkIsCsTrade;
		private DevExpress.XtraEditors.CheckEdit chkWasCashSettled;
		private System.Windows.Forms.Label lblDateCsFixing;
		private DevExpress.XtraEditors.DateEdit txtDateCsFixing;
		private System.Windows.Forms.Label lblCsPayment;
		private DevExpress.XtraEditors.TextEdit txtCsPayment;
		private DevExpress.XtraEditors.SimpleButton btnSave;
		private DevExpress.XtraEditors.SimpleButton btnDraft;
		private DevExpress.XtraEditors.SimpleButton btnCancelTrade;
		private DevExpress.XtraEditors.SimpleButton btnUndo;
		private DevExpress.XtraEditors.SimpleButton btnConfirm;
		private DevExpress.XtraEditors.SimpleButton btnExercise;
		private DevExpress.XtraEditors.SimpleButton btnUndoExercise;
		private DevExpress.XtraEditors.SimpleButton btnObject;
		private DevExpress.XtraEditors.SimpleButton btnOk;
		private DevExpress.XtraEditors.SimpleButton btnClose;

		private CTrade Trade_;
		private CTradeView TradeForwardView_;
		private CDraroVel DraroVel_;
		private CFormHelper Helper_;
		private bool IsDialog_ = false;
		private bool IsReadOnly_ = false;

		private System.ComponentModel.IContainer components = null;

		#endregion

		#region Constructors

		/// <summary>
		/// isDialog: the form is a dialog whose OK returns DialogResult.OK for a valid trade.
		/// </summary>
		public frmTrade(CTrade trade, bool isDialog)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			IsDialog_ = isDialog;
			Trade_ = trade;
			Setup();
		}

		#endregion

		#region Properties

		public CTrade Trade
		{
			get { return Trade_; }
		}

		/// <summary>
		/// The view that binds the controls to the trade; its PropertiesRights can be replaced, as the
		/// option exercise does for its forward.
		/// </summary>
		public CTradeView TradeForwardView
		{
			get { return TradeForwardView_; }
		}

		public bool IsDialog
		{
			get { return IsDialog_; }
		}

		public bool IsReadOnly
		{
			get { return IsReadOnly_; }
			set
			{
				IsReadOnly_ = value;
				TradeForwardView_.IsReadOnly = value;
				SetView();
			}
		}

		private CFormHelper Helper
		{
			get
			{
				if (Helper_ == null)
					Helper_ = new CFormHelper(this);
				return Helper_;
			}
		}

		#endregion

		#region Setup

		/// <summary>
		/// Controls are keyed by the trade's property names; an option binds the price fields to its
		/// strike and shows its option terms, a forward hides them.
		/// </summary>
		private void Setup()
		{
			bool isOption = Trade is CTradeOption;
			string keyPriceContract = isOption ? CTradeOption.enmTradeOptionProperties.StrikeContract : CTradeForward.enmTradeForwardProperties.PriceContract;
			string keyPriceDirty = isOption ? CTradeOption.enmTradeOptionProperties.StrikeDirty : CTradeForward.enmTradeForwardProperties.PriceDirty;
			string keyAccrued = isOption ? "StrikeAccrued" : CTrade.enmTradeProperties.Accrued;
			string keyCurrencyPrice = isOption ? CTradeOption.enmTradeOptionProperties.CurrencyStrike : CTrade.enmTradeProperties.CurrencyPrice;

			DraroVel_ = new CDraroVel();
			DraroVel_.Add(CTrade.enmTradeProperties.IsBuy, new CComboBool(cmbIsBuy, "Buy", "Sell", true));
			DraroVel_.Add(CTrade.enmTradeProperties.Asset, CCombos.CreateComboAsset(cmbAsset, false, "", enmAssetTypes.Stock, enmAssetTypes.Bond, enmAssetTypes.CurrencyPair, enmAssetTypes.Index));
			DraroVel_.Add(CTrade.enmTradeProperties.Ctpt, CCombos.CreateComboCtpt(cmbCtpt, false, ""));
			DraroVel_.Add(CTrade.enmTradeProperties.Book, CCombos.CreateComboBook(cmbBook, false, ""));
			DraroVel_.Add(CTrade.enmTradeProperties.Branch, CCombos.CreateComboBranch(cmbBranch, false, ""));
			DraroVel_.Add(CTrade.enmTradeProperties.Trader, CCombos.CreateComboTrader(cmbTrader, false, ""));
			DraroVel_.Add(keyCurrencyPrice, CCombos.CreateComboCurrency(cmbCurrencyPrice, false, ""));
			DraroVel_.Add(CTrade.enmTradeProperties.CurrencyPayment, CCombos.CreateComboCurrency(cmbCurrencyPayment, false, ""));
			DraroVel_.Add(CTrade.enmTradeProperties.Quantity, new CZFieldNumber(txtQuantity, 100, false));
			DraroVel_.Add(keyPriceContract, new CZFieldNumber(txtPriceContract, 100, false));
			DraroVel_.Add(keyPriceDirty, new CZFieldNumber(txtPriceDirty, 100, false));
			DraroVel_.Add(keyAccrued, new CZFieldNumber(txtAccrued, 0, false));
			DraroVel_.Add(CTrade.enmTradeProperties.DateTrade, new CZFieldDate(txtDateTrade, DateTime.Today, false));
			DraroVel_.Add(CTrade.enmTradeProperties.DateValue, new CZFieldDate(txtDateValue, DateTime.Today, false));
			DraroVel_.Add(CTrade.enmTradeProperties.DateDelivery, new CZFieldDate(txtDateDelivery, DateTime.Today, false));
			DraroVel_.Add(CTrade.enmTradeProperties.Status, new CZFieldText(txtStatus));
			DraroVel_.Add(CTrade.enmTradeProperties.IsCsTrade, new CZCheckBox(chkIsCsTrade));
			DraroVel_.Add(CTrade.enmTradeProperties.WasCashSettled, new CZCheckBox(chkWasCashSettled));
			DraroVel_.Add(CTrade.enmTradeProperties.DateCsFixing, new CZFieldDate(txtDateCsFixing, DateTime.Today, false));
			DraroVel_.Add(CTrade.enmTradeProperties.CsPayment, new CZFieldNumber(txtCsPayment, 0, false));
			if (isOption)
			{
				DraroVel_.Add(CTradeOption.enmTradeOptionProperties.IsCall, new CComboBool(cmbIsCall, "Call", "Put", true));
				DraroVel_.Add(CTradeOption.enmTradeOptionProperties.IsEuropean, new CComboBool(cmbIsEuropean, "European", "American", true));
				DraroVel_.Add(CTradeOption.enmTradeOptionProperties.DateExpiry, new CZFieldDate(txtDateExpiry, DateTime.Today, false));
				DraroVel_.Add(CTradeOption.enmTradeOptionProperties.DatePremium, new CZFieldDate(txtDatePremium, DateTime.Today, false));
				DraroVel_.Add(CTradeOption.enmTradeOptionProperties.PremiumRelative, new CZFieldNumber(txtPremiumRelative, 100, false));
				DraroVel_.Add(CTradeOption.enmTradeOptionProperties.PremiumTotal, new CZFieldNumber(txtPremiumTotal, 100, false));
				DraroVel_.Add(CTradeOption.enmTradeOptionProperties.CurrencyPremium, CCombos.CreateComboCurrency(cmbCurrencyPremium, false, ""));
				lblPriceContract.Text = "Strike";
				lblCurrencyPrice.Text = "Strike Currency";
			}
			foreach (Control control in new Control[] {cmbIsCall, cmbIsEuropean, lblDateExpiry, txtDateExpiry, lblDatePremium, txtDatePremium,
				lblPremiumRelative, txtPremiumRelative, lblPremiumTotal, txtPremiumTotal, lblCurrencyPremium, cmbCurrencyPremium})
				control.Visible = isOption;

			// Edits go through the view: it writes the value into the trade, applies the dependent
			// defaults of its trade type and refreshes the controls.
			TradeForwardView_ = CTradeView.CreateTradeView(Trade, false);
			TradeForwardView_.lblDateCsFixing = lblDateCsFixing;
			TradeForwardView_.lblPriceDirty = lblPriceDirty;
			TradeForwardView_.lblAccrued = lblAccrued;
			TradeForwardView_.keyPriceContract = keyPriceContract;
			TradeForwardView_.keyPriceDirty = keyPriceDirty;
			TradeForwardView_.keyAccrued = keyAccrued;
			TradeForwardView_.DraroVel = DraroVel_;
			TradeForwardView_.AutoSetView = true;

			// A dialog has only OK and Close; the operations belong to the normal form.
			foreach (Control button in new Control[] {btnSave, btnDraft, btnCancelTrade, btnUndo, btnConfirm, btnExercise, btnUndoExercise})
				button.Visible = !IsDialog;
			btnObject.Visible = !IsDialog && CTradesSettings.Instance.AllowObjectFormInTradeForm;
			btnOk.Visible = IsDialog;

			Text = Trade.Description + (Trade.IsNew ? "" : " " + Trade.Id.ToString());
			SetView();
		}

		#endregion

		#region View

		private void SetView()
		{
			TradeForwardView_.SetView();
			SetViewOperationsRights();
		}

		/// <summary>
		/// As in the exotic trade forms: buttons follow the rights only when the setting is on or the
		/// form is read-only, and read-only disables every operation.
		/// </summary>
		private void SetViewOperationsRights()
		{
			if (CTradesSettings.Instance.EnableSetViewOperationsRights || IsReadOnly)
			{
				foreach (string operation in enmTradesOperations.GetOperations())
				{
					bool enabled = CTradeOperationsRights.Instance.CanPerformOperation(Trade, operation) && !IsReadOnly;
					Control button = GetOperationButton(operation);
					if (button != null)
						button.Enabled = enabled;
				}
			}
		}

		private Control GetOperationButton(string operation)
		{
			Control button = null;
			if (operation == enmTradesOperations.Save) button = btnSave;
			else if (operation == enmTradesOperations.Draft) button = btnDraft;
			else if (operation == enmTradesOperations.Cancel) button = btnCancelTrade;
			else if (operation == enmTradesOperations.Undo) button = btnUndo;
			else if (operation == enmTradesOperations.Confirm) button = btnConfirm;
			else if (operation == enmTradesOperations.Exercise) button = btnExercise;
			else if (operation == enmTradesOperations.UndoExercise) button = btnUndoExercise;
			return button;
		}

		/// <summary>
		/// Shows the validation results only when the trade is invalid.
		/// </summary>
		private bool ValidateTrade()
		{
			CValidationResults results = Trade.Validate();
			if (!results.IsValid)
			{
				Form form = new frmValidation(results.Dictionary, false, Trade.PropertiesInfo);
				CGui.SetModalForm(form);
				form.FormBorderStyle = FormBorderStyle.Sizable;
				form.ShowDialog();
			}
			return results.IsValid;
		}

		#endregion

		#region Operations

		private void btnSave_Click(object sender, EventArgs e)
		{
			Helper.ExecuteMethod(new ThreadStart(Save));
		}
		private void Save()
		{
			if (ValidateTrade())
			{
				App.Db.TradesService.Save(Trade);
				OperationEnded();
			}
		}

		private void btnDraft_Click(object sender, EventArgs e)
		{
			Helper.ExecuteMethod(new ThreadStart(Draft));
		}
		private void Draft()
		{
			App.Db.TradesService.Draft(Trade);
			OperationEnded();
		}

		private void btnCancelTrade_Click(object sender, EventArgs e)
		{
			Helper.ExecuteMethod(new ThreadStart(Cancel));
		}
		private void Cancel()
		{
			App.Db.TradesService.Cancel(Trade);
			OperationEnded();
		}

		private void btnUndo_Click(object sender, EventArgs e)
		{
			Helper.ExecuteMethod(new ThreadStart(Undo));
		}
		private void Undo()
		{
			App.Db.TradesService.UndoCancel(Trade);
			OperationEnded();
		}

		private void btnConfirm_Click(object sender, EventArgs e)
		{
			Helper.ExecuteMethod(new ThreadStart(Confirm));
		}
		private void Confirm()
		{
			if (ValidateTrade())
			{
				App.Db.TradesService.Confirm(Trade);
				OperationEnded();
			}
		}

		private void btnExercise_Click(object sender, EventArgs e)
		{
			Helper.ExecuteMethod(new ThreadStart(Exercise));
		}
		/// <summary>
		/// The trades service asks for the exercise forward in its own dialog and saves both trades.
		/// </summary>
		private void Exercise()
		{
			App.Db.TradesService.ExerciseOptionTrade(Trade);
			SetView();
		}

		private void btnUndoExercise_Click(object sender, EventArgs e)
		{
			Helper.ExecuteMethod(new ThreadStart(UndoExercise));
		}
		private void UndoExercise()
		{
			App.Db.TradesService.UndoExerciseOptionTrade(Trade);
			SetView();
		}

		private void btnObject_Click(object sender, EventArgs e)
		{
			Helper.ExecuteMethod(new ThreadStart(ShowObjectForm));
		}
		/// <summary>
		/// All the trade's properties in the object editor (CTradesSettings.AllowObjectFormInTradeForm).
		/// </summary>
		private void ShowObjectForm()
		{
			Form form = new Settings.frmObject(Trade, null, false, true, false);
			CGui.ShowDialog(form);
			SetView();
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			if (ValidateTrade())
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void OperationEnded()
		{
			SetView();
			if (CTradesSettings.Instance.CloseFormAfterOperation)
				Close();
		}

		#endregion

		#region Windows Form Designer generated code

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cmbIsBuy = new DevExpress.XtraEditors.ComboBoxEdit();
			this.cmbIsCall = new DevExpress.XtraEditors.ComboBoxEdit();
			this.cmbIsEuropean = new DevExpress.XtraEditors.ComboBoxEdit();
			this.lblAsset = new System.Windows.Forms.Label();
			this.lblCtpt = new System.Windows.Forms.Label();
			this.lblBook = new System.Windows.Forms.Label();
			this.cmbAsset = new DevExpress.XtraEditors.ComboBoxEdit();
			this.cmbCtpt = new DevExpress.XtraEditors.ComboBoxEdit();
			this.cmbBook = new DevExpress.XtraEditors.ComboBoxEdit();
			this.lblBranch = new System.Windows.Forms.Label();
			this.lblTrader = new System.Windows.Forms.Label();
			this.lblCurrencyPrice = new System.Windows.Forms.Label();
			this.cmbBranch = new DevExpress.XtraEditors.ComboBoxEdit();
			this.cmbTrader = new DevExpress.XtraEditors.ComboBoxEdit();
			this.cmbCurrencyPrice = new DevExpress.XtraEditors.ComboBoxEdit();
			this.lblQuantity = new System.Windows.Forms.Label();
			this.lblPriceContract = new System.Windows.Forms.Label();
			this.lblPriceDirty = new System.Windows.Forms.Label();
			this.lblAccrued = new System.Windows.Forms.Label();
			this.txtQuantity = new DevExpress.XtraEditors.TextEdit();
			this.txtPriceContract = new DevExpress.XtraEditors.TextEdit();
			this.txtPriceDirty = new DevExpress.XtraEditors.TextEdit();
			this.txtAccrued = new DevExpress.XtraEditors.TextEdit();
			this.lblPremiumRelative = new System.Windows.Forms.Label();
			this.lblPremiumTotal = new System.Windows.Forms.Label();
			this.lblCurrencyPremium = new System.Windows.Forms.Label();
			this.lblCurrencyPayment = new System.Windows.Forms.Label();
			this.txtPremiumRelative = new DevExpress.XtraEditors.TextEdit();
			this.txtPremiumTotal = new DevExpress.XtraEditors.TextEdit();
			this.cmbCurrencyPremium = new DevExpress.XtraEditors.ComboBoxEdit();
			this.cmbCurrencyPayment = new DevExpress.XtraEditors.ComboBoxEdit();
			this.lblDateTrade = new System.Windows.Forms.Label();
			this.txtDateTrade = new DevExpress.XtraEditors.DateEdit();
			this.lblDateValue = new System.Windows.Forms.Label();
			this.txtDateValue = new DevExpress.XtraEditors.DateEdit();
			this.lblDateDelivery = new System.Windows.Forms.Label();
			this.txtDateDelivery = new DevExpress.XtraEditors.DateEdit();
			this.lblDateExpiry = new System.Windows.Forms.Label();
			this.txtDateExpiry = new DevExpress.XtraEditors.DateEdit();
			this.lblDatePremium = new System.Windows.Forms.Label();
			this.txtDatePremium = new DevExpress.XtraEditors.DateEdit();
			this.lblStatus = new System.Windows.Forms.Label();
			this.txtStatus = new DevExpress.XtraEditors.TextEdit();
			this.chkIsCsTrade = new DevExpress.XtraEditors.CheckEdit();
			this.chkWasCashSettled = new DevExpress.XtraEditors.CheckEdit();
			this.lblDateCsFixing = new System.Windows.Forms.Label();
			this.txtDateCsFixing = new DevExpress.XtraEditors.DateEdit();
			this.lblCsPayment = new System.Windows.Forms.Label();
			this.txtCsPayment = new DevExpress.XtraEditors.TextEdit();
			this.btnSave = new DevExpress.XtraEditors.SimpleButton();
			this.btnDraft = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancelTrade = new DevExpress.XtraEditors.SimpleButton();
			this.btnUndo = new DevExpress.XtraEditors.SimpleButton();
			this.btnConfirm = new DevExpress.XtraEditors.SimpleButton();
			this.btnExercise = new DevExpress.XtraEditors.SimpleButton();
			this.btnUndoExercise = new DevExpress.XtraEditors.SimpleButton();
			this.btnObject = new DevExpress.XtraEditors.SimpleButton();
			this.btnOk = new DevExpress.XtraEditors.SimpleButton();
			this.btnClose = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.cmbIsBuy.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbIsCall.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbIsEuropean.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbAsset.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbCtpt.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbBook.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbBranch.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbTrader.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbCurrencyPrice.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtQuantity.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPriceContract.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPriceDirty.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtAccrued.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPremiumRelative.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPremiumTotal.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbCurrencyPremium.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbCurrencyPayment.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDateTrade.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDateValue.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDateDelivery.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDateExpiry.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDatePremium.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtStatus.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkIsCsTrade.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkWasCashSettled.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDateCsFixing.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtCsPayment.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// cmbIsBuy
			// 
			this.cmbIsBuy.Location = new System.Drawing.Point(12, 12);
			this.cmbIsBuy.Name = "cmbIsBuy";
			this.cmbIsBuy.Size = new System.Drawing.Size(104, 20);
			this.cmbIsBuy.TabIndex = 0;
			this.cmbIsBuy.EditValue = "IsBuy";
			// 
			// cmbIsCall
			// 
			this.cmbIsCall.Location = new System.Drawing.Point(124, 12);
			this.cmbIsCall.Name = "cmbIsCall";
			this.cmbIsCall.Size = new System.Drawing.Size(104, 20);
			this.cmbIsCall.TabIndex = 1;
			this.cmbIsCall.EditValue = "IsCall";
			// 
			// cmbIsEuropean
			// 
			this.cmbIsEuropean.Location = new System.Drawing.Point(236, 12);
			this.cmbIsEuropean.Name = "cmbIsEuropean";
			this.cmbIsEuropean.Size = new System.Drawing.Size(104, 20);
			this.cmbIsEuropean.TabIndex = 2;
			this.cmbIsEuropean.EditValue = "IsEuropean";
			// 
			// lblAsset
			// 
			this.lblAsset.Location = new System.Drawing.Point(12, 40);
			this.lblAsset.Name = "lblAsset";
			this.lblAsset.Size = new System.Drawing.Size(104, 20);
			this.lblAsset.TabIndex = 3;
			this.lblAsset.Text = "Asset";
			this.lblAsset.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblCtpt
			// 
			this.lblCtpt.Location = new System.Drawing.Point(124, 40);
			this.lblCtpt.Name = "lblCtpt";
			this.lblCtpt.Size = new System.Drawing.Size(104, 20);
			this.lblCtpt.TabIndex = 4;
			this.lblCtpt.Text = "Counterparty";
			this.lblCtpt.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblBook
			// 
			this.lblBook.Location = new System.Drawing.Point(236, 40);
			this.lblBook.Name = "lblBook";
			this.lblBook.Size = new System.Drawing.Size(104, 20);
			this.lblBook.TabIndex = 5;
			this.lblBook.Text = "Portfolio";
			this.lblBook.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cmbAsset
			// 
			this.cmbAsset.Location = new System.Drawing.Point(12, 64);
			this.cmbAsset.Name = "cmbAsset";
			this.cmbAsset.Size = new System.Drawing.Size(104, 20);
			this.cmbAsset.TabIndex = 6;
			this.cmbAsset.EditValue = "Asset";
			// 
			// cmbCtpt
			// 
			this.cmbCtpt.Location = new System.Drawing.Point(124, 64);
			this.cmbCtpt.Name = "cmbCtpt";
			this.cmbCtpt.Size = new System.Drawing.Size(104, 20);
			this.cmbCtpt.TabIndex = 7;
			this.cmbCtpt.EditValue = "Ctpt";
			// 
			// cmbBook
			// 
			this.cmbBook.Location = new System.Drawing.Point(236, 64);
			this.cmbBook.Name = "cmbBook";
			this.cmbBook.Size = new System.Drawing.Size(104, 20);
			this.cmbBook.TabIndex = 8;
			this.cmbBook.EditValue = "Portfolio";
			// 
			// lblBranch
			// 
			this.lblBranch.Location = new System.Drawing.Point(12, 92);
			this.lblBranch.Name = "lblBranch";
			this.lblBranch.Size = new System.Drawing.Size(104, 20);
			this.lblBranch.TabIndex = 9;
			this.lblBranch.Text = "Branch";
			this.lblBranch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblTrader
			// 
			this.lblTrader.Location = new System.Drawing.Point(124, 92);
			this.lblTrader.Name = "lblTrader";
			this.lblTrader.Size = new System.Drawing.Size(104, 20);
			this.lblTrader.TabIndex = 10;
			this.lblTrader.Text = "Trader";
			this.lblTrader.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblCurrencyPrice
			// 
			this.lblCurrencyPrice.Location = new System.Drawing.Point(236, 92);
			this.lblCurrencyPrice.Name = "lblCurrencyPrice";
			this.lblCurrencyPrice.Size = new System.Drawing.Size(104, 20);
			this.lblCurrencyPrice.TabIndex = 11;
			this.lblCurrencyPrice.Text = "Price Currency";
			this.lblCurrencyPrice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cmbBranch
			// 
			this.cmbBranch.Location = new System.Drawing.Point(12, 116);
			this.cmbBranch.Name = "cmbBranch";
			this.cmbBranch.Size = new System.Drawing.Size(104, 20);
			this.cmbBranch.TabIndex = 12;
			this.cmbBranch.EditValue = "Branch";
			// 
			// cmbTrader
			// 
			this.cmbTrader.Location = new System.Drawing.Point(124, 116);
			this.cmbTrader.Name = "cmbTrader";
			this.cmbTrader.Size = new System.Drawing.Size(104, 20);
			this.cmbTrader.TabIndex = 13;
			this.cmbTrader.EditValue = "Trader";
			// 
			// cmbCurrencyPrice
			// 
			this.cmbCurrencyPrice.Location = new System.Drawing.Point(236, 116);
			this.cmbCurrencyPrice.Name = "cmbCurrencyPrice";
			this.cmbCurrencyPrice.Size = new System.Drawing.Size(104, 20);
			this.cmbCurrencyPrice.TabIndex = 14;
			this.cmbCurrencyPrice.EditValue = "CurrencyPrice";
			// 
			// lblQuantity
			// 
			this.lblQuantity.Location = new System.Drawing.Point(12, 144);
			this.lblQuantity.Name = "lblQuantity";
			this.lblQuantity.Size = new System.Drawing.Size(104, 20);
			this.lblQuantity.TabIndex = 15;
			this.lblQuantity.Text = "Quantity";
			this.lblQuantity.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblPriceContract
			// 
			this.lblPriceContract.Location = new System.Drawing.Point(124, 144);
			this.lblPriceContract.Name = "lblPriceContract";
			this.lblPriceContract.Size = new System.Drawing.Size(104, 20);
			this.lblPriceContract.TabIndex = 16;
			this.lblPriceContract.Text = "Price";
			this.lblPriceContract.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblPriceDirty
			// 
			this.lblPriceDirty.Location = new System.Drawing.Point(236, 144);
			this.lblPriceDirty.Name = "lblPriceDirty";
			this.lblPriceDirty.Size = new System.Drawing.Size(104, 20);
			this.lblPriceDirty.TabIndex = 17;
			this.lblPriceDirty.Text = "Dirty Price";
			this.lblPriceDirty.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblAccrued
			// 
			this.lblAccrued.Location = new System.Drawing.Point(348, 144);
			this.lblAccrued.Name = "lblAccrued";
			this.lblAccrued.Size = new System.Drawing.Size(104, 20);
			this.lblAccrued.TabIndex = 18;
			this.lblAccrued.Text = "Accrued Interest";
			this.lblAccrued.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtQuantity
			// 
			this.txtQuantity.Location = new System.Drawing.Point(12, 168);
			this.txtQuantity.Name = "txtQuantity";
			this.txtQuantity.Size = new System.Drawing.Size(104, 20);
			this.txtQuantity.TabIndex = 19;
			this.txtQuantity.EditValue = "Quantity";
			// 
			// txtPriceContract
			// 
			this.txtPriceContract.Location = new System.Drawing.Point(124, 168);
			this.txtPriceContract.Name = "txtPriceContract";
			this.txtPriceContract.Size = new System.Drawing.Size(104, 20);
			this.txtPriceContract.TabIndex = 20;
			this.txtPriceContract.EditValue = "Price";
			// 
			// txtPriceDirty
			// 
			this.txtPriceDirty.Location = new System.Drawing.Point(236, 168);
			this.txtPriceDirty.Name = "txtPriceDirty";
			this.txtPriceDirty.Size = new System.Drawing.Size(104, 20);
			this.txtPriceDirty.TabIndex = 21;
			this.txtPriceDirty.EditValue = "PriceDirty";
			// 
			// txtAccrued
			// 
			this.txtAccrued.Location = new System.Drawing.Point(348, 168);
			this.txtAccrued.Name = "txtAccrued";
			this.txtAccrued.Size = new System.Drawing.Size(104, 20);
			this.txtAccrued.TabIndex = 22;
			this.txtAccrued.EditValue = "Accrued";
			// 
			// lblPremiumRelative
			// 
			this.lblPremiumRelative.Location = new System.Drawing.Point(12, 196);
			this.lblPremiumRelative.Name = "lblPremiumRelative";
			this.lblPremiumRelative.Size = new System.Drawing.Size(104, 20);
			this.lblPremiumRelative.TabIndex = 23;
			this.lblPremiumRelative.Text = "Premium";
			this.lblPremiumRelative.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblPremiumTotal
			// 
			this.lblPremiumTotal.Location = new System.Drawing.Point(124, 196);
			this.lblPremiumTotal.Name = "lblPremiumTotal";
			this.lblPremiumTotal.Size = new System.Drawing.Size(104, 20);
			this.lblPremiumTotal.TabIndex = 24;
			this.lblPremiumTotal.Text = "Premium Total";
			this.lblPremiumTotal.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblCurrencyPremium
			// 
			this.lblCurrencyPremium.Location = new System.Drawing.Point(236, 196);
			this.lblCurrencyPremium.Name = "lblCurrencyPremium";
			this.lblCurrencyPremium.Size = new System.Drawing.Size(104, 20);
			this.lblCurrencyPremium.TabIndex = 25;
			this.lblCurrencyPremium.Text = "Premium Currency";
			this.lblCurrencyPremium.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblCurrencyPayment
			// 
			this.lblCurrencyPayment.Location = new System.Drawing.Point(348, 196);
			this.lblCurrencyPayment.Name = "lblCurrencyPayment";
			this.lblCurrencyPayment.Size = new System.Drawing.Size(104, 20);
			this.lblCurrencyPayment.TabIndex = 26;
			this.lblCurrencyPayment.Text = "Payment Currency";
			this.lblCurrencyPayment.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtPremiumRelative
			// 
			this.txtPremiumRelative.Location = new System.Drawing.Point(12, 220);
			this.txtPremiumRelative.Name = "txtPremiumRelative";
			this.txtPremiumRelative.Size = new System.Drawing.Size(104, 20);
			this.txtPremiumRelative.TabIndex = 27;
			this.txtPremiumRelative.EditValue = "Premium";
			// 
			// txtPremiumTotal
			// 
			this.txtPremiumTotal.Location = new System.Drawing.Point(124, 220);
			this.txtPremiumTotal.Name = "txtPremiumTotal";
			this.txtPremiumTotal.Size = new System.Drawing.Size(104, 20);
			this.txtPremiumTotal.TabIndex = 28;
			this.txtPremiumTotal.EditValue = "PremiumTotal";
			// 
			// cmbCurrencyPremium
			// 
			this.cmbCurrencyPremium.Location = new System.Drawing.Point(236, 220);
			this.cmbCurrencyPremium.Name = "cmbCurrencyPremium";
			this.cmbCurrencyPremium.Size = new System.Drawing.Size(104, 20);
			this.cmbCurrencyPremium.TabIndex = 29;
			this.cmbCurrencyPremium.EditValue = "CurrencyPremium";
			// 
			// cmbCurrencyPayment
			// 
			this.cmbCurrencyPayment.Location = new System.Drawing.Point(348, 220);
			this.cmbCurrencyPayment.Name = "cmbCurrencyPayment";
			this.cmbCurrencyPayment.Size = new System.Drawing.Size(104, 20);
			this.cmbCurrencyPayment.TabIndex = 30;
			this.cmbCurrencyPayment.EditValue = "CurrencyPayment";
			// 
			// lblDateTrade
			// 
			this.lblDateTrade.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblDateTrade.Location = new System.Drawing.Point(476, 12);
			this.lblDateTrade.Name = "lblDateTrade";
			this.lblDateTrade.Size = new System.Drawing.Size(100, 20);
			this.lblDateTrade.TabIndex = 31;
			this.lblDateTrade.Text = "Trade Date";
			this.lblDateTrade.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtDateTrade
			// 
			this.txtDateTrade.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtDateTrade.Location = new System.Drawing.Point(584, 12);
			this.txtDateTrade.Name = "txtDateTrade";
			this.txtDateTrade.Size = new System.Drawing.Size(104, 20);
			this.txtDateTrade.TabIndex = 32;
			this.txtDateTrade.EditValue = new System.DateTime(2006, 7, 24, 0, 0, 0, 0);
			// 
			// lblDateValue
			// 
			this.lblDateValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblDateValue.Location = new System.Drawing.Point(476, 36);
			this.lblDateValue.Name = "lblDateValue";
			this.lblDateValue.Size = new System.Drawing.Size(100, 20);
			this.lblDateValue.TabIndex = 33;
			this.lblDateValue.Text = "Value Date";
			this.lblDateValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtDateValue
			// 
			this.txtDateValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtDateValue.Location = new System.Drawing.Point(584, 36);
			this.txtDateValue.Name = "txtDateValue";
			this.txtDateValue.Size = new System.Drawing.Size(104, 20);
			this.txtDateValue.TabIndex = 34;
			this.txtDateValue.EditValue = new System.DateTime(2006, 7, 24, 0, 0, 0, 0);
			// 
			// lblDateDelivery
			// 
			this.lblDateDelivery.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblDateDelivery.Location = new System.Drawing.Point(476, 60);
			this.lblDateDelivery.Name = "lblDateDelivery";
			this.lblDateDelivery.Size = new System.Drawing.Size(100, 20);
			this.lblDateDelivery.TabIndex = 35;
			this.lblDateDelivery.Text = "Delivery Date";
			this.lblDateDelivery.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtDateDelivery
			// 
			this.txtDateDelivery.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtDateDelivery.Location = new System.Drawing.Point(584, 60);
			this.txtDateDelivery.Name = "txtDateDelivery";
			this.txtDateDelivery.Size = new System.Drawing.Size(104, 20);
			this.txtDateDelivery.TabIndex = 36;
			this.txtDateDelivery.EditValue = new System.DateTime(2006, 7, 24, 0, 0, 0, 0);
			// 
			// lblDateExpiry
			// 
			this.lblDateExpiry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblDateExpiry.Location = new System.Drawing.Point(476, 84);
			this.lblDateExpiry.Name = "lblDateExpiry";
			this.lblDateExpiry.Size = new System.Drawing.Size(100, 20);
			this.lblDateExpiry.TabIndex = 37;
			this.lblDateExpiry.Text = "Expiry Date";
			this.lblDateExpiry.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtDateExpiry
			// 
			this.txtDateExpiry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtDateExpiry.Location = new System.Drawing.Point(584, 84);
			this.txtDateExpiry.Name = "txtDateExpiry";
			this.txtDateExpiry.Size = new System.Drawing.Size(104, 20);
			this.txtDateExpiry.TabIndex = 38;
			this.txtDateExpiry.EditValue = new System.DateTime(2006, 7, 24, 0, 0, 0, 0);
			// 
			// lblDatePremium
			// 
			this.lblDatePremium.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblDatePremium.Location = new System.Drawing.Point(476, 108);
			this.lblDatePremium.Name = "lblDatePremium";
			this.lblDatePremium.Size = new System.Drawing.Size(100, 20);
			this.lblDatePremium.TabIndex = 39;
			this.lblDatePremium.Text = "Premium Date";
			this.lblDatePremium.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtDatePremium
			// 
			this.txtDatePremium.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtDatePremium.Location = new System.Drawing.Point(584, 108);
			this.txtDatePremium.Name = "txtDatePremium";
			this.txtDatePremium.Size = new System.Drawing.Size(104, 20);
			this.txtDatePremium.TabIndex = 40;
			this.txtDatePremium.EditValue = new System.DateTime(2006, 7, 24, 0, 0, 0, 0);
			// 
			// lblStatus
			// 
			this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblStatus.Location = new System.Drawing.Point(476, 132);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(100, 20);
			this.lblStatus.TabIndex = 41;
			this.lblStatus.Text = "Status";
			this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtStatus
			// 
			this.txtStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtStatus.Location = new System.Drawing.Point(584, 132);
			this.txtStatus.Name = "txtStatus";
			this.txtStatus.Size = new System.Drawing.Size(104, 20);
			this.txtStatus.TabIndex = 42;
			this.txtStatus.EditValue = "Status";
			// 
			// chkIsCsTrade
			// 
			this.chkIsCsTrade.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.chkIsCsTrade.Location = new System.Drawing.Point(476, 164);
			this.chkIsCsTrade.Name = "chkIsCsTrade";
			this.chkIsCsTrade.Size = new System.Drawing.Size(208, 19);
			this.chkIsCsTrade.TabIndex = 43;
			this.chkIsCsTrade.Properties.Caption = "Is CS Trade";
			// 
			// chkWasCashSettled
			// 
			this.chkWasCashSettled.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.chkWasCashSettled.Location = new System.Drawing.Point(476, 188);
			this.chkWasCashSettled.Name = "chkWasCashSettled";
			this.chkWasCashSettled.Size = new System.Drawing.Size(208, 19);
			this.chkWasCashSettled.TabIndex = 44;
			this.chkWasCashSettled.Properties.Caption = "Was Cash Settled";
			// 
			// lblDateCsFixing
			// 
			this.lblDateCsFixing.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblDateCsFixing.Location = new System.Drawing.Point(476, 212);
			this.lblDateCsFixing.Name = "lblDateCsFixing";
			this.lblDateCsFixing.Size = new System.Drawing.Size(100, 20);
			this.lblDateCsFixing.TabIndex = 45;
			this.lblDateCsFixing.Text = "CS Fixing Date";
			this.lblDateCsFixing.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtDateCsFixing
			// 
			this.txtDateCsFixing.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtDateCsFixing.Location = new System.Drawing.Point(584, 212);
			this.txtDateCsFixing.Name = "txtDateCsFixing";
			this.txtDateCsFixing.Size = new System.Drawing.Size(104, 20);
			this.txtDateCsFixing.TabIndex = 46;
			this.txtDateCsFixing.EditValue = new System.DateTime(2006, 7, 24, 0, 0, 0, 0);
			// 
			// lblCsPayment
			// 
			this.lblCsPayment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblCsPayment.Location = new System.Drawing.Point(476, 236);
			this.lblCsPayment.Name = "lblCsPayment";
			this.lblCsPayment.Size = new System.Drawing.Size(100, 20);
			this.lblCsPayment.TabIndex = 47;
			this.lblCsPayment.Text = "CS Payment";
			this.lblCsPayment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtCsPayment
			// 
			this.txtCsPayment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtCsPayment.Location = new System.Drawing.Point(584, 236);
			this.txtCsPayment.Name = "txtCsPayment";
			this.txtCsPayment.Size = new System.Drawing.Size(104, 20);
			this.txtCsPayment.TabIndex = 48;
			this.txtCsPayment.EditValue = "CsPayment";
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(12, 276);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(75, 23);
			this.btnSave.TabIndex = 49;
			this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnSave.Text = "Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnDraft
			// 
			this.btnDraft.Location = new System.Drawing.Point(93, 276);
			this.btnDraft.Name = "btnDraft";
			this.btnDraft.Size = new System.Drawing.Size(75, 23);
			this.btnDraft.TabIndex = 50;
			this.btnDraft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnDraft.Text = "Draft";
			this.btnDraft.Click += new System.EventHandler(this.btnDraft_Click);
			// 
			// btnCancelTrade
			// 
			this.btnCancelTrade.Location = new System.Drawing.Point(174, 276);
			this.btnCancelTrade.Name = "btnCancelTrade";
			this.btnCancelTrade.Size = new System.Drawing.Size(75, 23);
			this.btnCancelTrade.TabIndex = 51;
			this.btnCancelTrade.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnCancelTrade.Text = "Cancel";
			this.btnCancelTrade.Click += new System.EventHandler(this.btnCancelTrade_Click);
			// 
			// btnUndo
			// 
			this.btnUndo.Location = new System.Drawing.Point(255, 276);
			this.btnUndo.Name = "btnUndo";
			this.btnUndo.Size = new System.Drawing.Size(75, 23);
			this.btnUndo.TabIndex = 52;
			this.btnUndo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnUndo.Text = "Undo";
			this.btnUndo.Click += new System.EventHandler(this.btnUndo_Click);
			// 
			// btnConfirm
			// 
			this.btnConfirm.Location = new System.Drawing.Point(336, 276);
			this.btnConfirm.Name = "btnConfirm";
			this.btnConfirm.Size = new System.Drawing.Size(75, 23);
			this.btnConfirm.TabIndex = 53;
			this.btnConfirm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnConfirm.Text = "Confirm";
			this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
			// 
			// btnExercise
			// 
			this.btnExercise.Location = new System.Drawing.Point(417, 276);
			this.btnExercise.Name = "btnExercise";
			this.btnExercise.Size = new System.Drawing.Size(75, 23);
			this.btnExercise.TabIndex = 54;
			this.btnExercise.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnExercise.Text = "Exercise";
			this.btnExercise.Click += new System.EventHandler(this.btnExercise_Click);
			// 
			// btnUndoExercise
			// 
			this.btnUndoExercise.Location = new System.Drawing.Point(498, 276);
			this.btnUndoExercise.Name = "btnUndoExercise";
			this.btnUndoExercise.Size = new System.Drawing.Size(85, 23);
			this.btnUndoExercise.TabIndex = 55;
			this.btnUndoExercise.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnUndoExercise.Text = "Undo Exercise";
			this.btnUndoExercise.Click += new System.EventHandler(this.btnUndoExercise_Click);
			// 
			// btnObject
			// 
			this.btnObject.Location = new System.Drawing.Point(589, 276);
			this.btnObject.Name = "btnObject";
			this.btnObject.Size = new System.Drawing.Size(75, 23);
			this.btnObject.TabIndex = 56;
			this.btnObject.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnObject.Text = "Properties";
			this.btnObject.Click += new System.EventHandler(this.btnObject_Click);
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(528, 276);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 57;
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(609, 276);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 58;
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// frmTrade
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(696, 311);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnObject);
			this.Controls.Add(this.btnUndoExercise);
			this.Controls.Add(this.btnExercise);
			this.Controls.Add(this.btnConfirm);
			this.Controls.Add(this.btnUndo);
			this.Controls.Add(this.btnCancelTrade);
			this.Controls.Add(this.btnDraft);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.txtCsPayment);
			this.Controls.Add(this.lblCsPayment);
			this.Controls.Add(this.txtDateCsFixing);
			this.Controls.Add(this.lblDateCsFixing);
			this.Controls.Add(this.chkWasCashSettled);
			this.Controls.Add(this.chkIsCsTrade);
			this.Controls.Add(this.txtStatus);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.txtDatePremium);
			this.Controls.Add(this.lblDatePremium);
			this.Controls.Add(this.txtDateExpiry);
			this.Controls.Add(this.lblDateExpiry);
			this.Controls.Add(this.txtDateDelivery);
			this.Controls.Add(this.lblDateDelivery);
			this.Controls.Add(this.txtDateValue);
			this.Controls.Add(this.lblDateValue);
			this.Controls.Add(this.txtDateTrade);
			this.Controls.Add(this.lblDateTrade);
			this.Controls.Add(this.cmbCurrencyPayment);
			this.Controls.Add(this.cmbCurrencyPremium);
			this.Controls.Add(this.txtPremiumTotal);
			this.Controls.Add(this.txtPremiumRelative);
			this.Controls.Add(this.lblCurrencyPayment);
			this.Controls.Add(this.lblCurrencyPremium);
			this.Controls.Add(this.lblPremiumTotal);
			this.Controls.Add(this.lblPremiumRelative);
			this.Controls.Add(this.txtAccrued);
			this.Controls.Add(this.txtPriceDirty);
			this.Controls.Add(this.txtPriceContract);
			this.Controls.Add(this.txtQuantity);
			this.Controls.Add(this.lblAccrued);
			this.Controls.Add(this.lblPriceDirty);
			this.Controls.Add(this.lblPriceContract);
			this.Controls.Add(this.lblQuantity);
			this.Controls.Add(this.cmbCurrencyPrice);
			this.Controls.Add(this.cmbTrader);
			this.Controls.Add(this.cmbBranch);
			this.Controls.Add(this.lblCurrencyPrice);
			this.Controls.Add(this.lblTrader);
			this.Controls.Add(this.lblBranch);
			this.Controls.Add(this.cmbBook);
			this.Controls.Add(this.cmbCtpt);
			this.Controls.Add(this.cmbAsset);
			this.Controls.Add(this.lblBook);
			this.Controls.Add(this.lblCtpt);
			this.Controls.Add(this.lblAsset);
			this.Controls.Add(this.cmbIsEuropean);
			this.Controls.Add(this.cmbIsCall);
			this.Controls.Add(this.cmbIsBuy);
			this.MinimumSize = new System.Drawing.Size(704, 345);
			this.Name = "frmTrade";
			this.Text = "Trade";
			((System.ComponentModel.ISupportInitialize)(this.cmbIsBuy.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbIsCall.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbIsEuropean.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbAsset.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbCtpt.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbBook.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbBranch.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbTrader.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbCurrencyPrice.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtQuantity.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPriceContract.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPriceDirty.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtAccrued.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPremiumRelative.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPremiumTotal.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbCurrencyPremium.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbCurrencyPayment.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDateTrade.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDateValue.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDateDelivery.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDateExpiry.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDatePremium.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtStatus.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkIsCsTrade.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkWasCashSettled.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDateCsFixing.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtCsPayment.Properties)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
