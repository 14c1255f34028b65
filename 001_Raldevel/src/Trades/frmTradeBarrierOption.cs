/*
 * Edits one barrier option trade in a window. Each editor is registered in DraroVel_ under a trade
 * property key; an edit writes that property into the trade, and then every editor is redrawn from
 * the trade. Assigning Trade passes the trade to the option view and the monitoring-dates view,
 * and keeps a sorted copy of its custom monitoring dates so they can be restored if the form
 * closes before any operation completes. Buttons run their operations through the form helper;
 * after Save, Draft, Cancel or Undo the form is redrawn, marked saved and may close.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

using DbObjects;
using Raldevel;
using Raldevel.Trades;
using DraroVel;


namespace Trades
{
	public class frmTradeBarrierOption : System.Windows.Forms.Form, DraroVel.IReadOnly
	{
		#region Fields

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
		private DevExpress.XtraEditors.GroupControl groupMonitoringDates;
		private DevExpress.XtraEditors.CheckEdit chkUseStandardMonitoringDates;
		private DevExpress.XtraEditors.DateEdit txtFirstMonitoringDate;
		private DevExpress.XtraEditors.TextEdit txtMonitoringFrequency;
		private DevExpress.XtraEditors.DateEdit txtLastMonitoringDate;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label6;
		private C1.Win.C1FlexGrid.C1FlexGrid fgMonitotingDates;

		private DevExpress.XtraEditors.TextEdit txtBarrier;
		private System.Windows.Forms.Label label3;
		private DevExpress.XtraEditors.TextEdit txtRebate;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label17;
		private DevExpress.XtraEditors.ComboBoxEdit cmbIsKnockIn;
		private DevExpress.XtraEditors.ComboBoxEdit cmbIsEuropeanBarrier;
        private System.Windows.Forms.Label label8;
        private DevExpress.XtraEditors.ComboBoxEdit cmbIsUp;
        private System.Windows.Forms.Label label18;

		/// <summary>
		/// The trade being edited; every view and rights lookup reads it through the Trade
		/// property.
		/// </summary>
		private CTradeBarrierOption Trade_;

		private CTradeOptionView TradeView_;

		private CPropertiesEditedByUser PropertiesEditedByUser_;

		private CMonitoringDatesView MonitoringDatesView_;

		/// <summary>
		/// Copy of the custom monitoring dates, taken when Trade is assigned, imported back into
		/// the trade by CloseForm when no operation completed.
		/// </summary>
		private ArrayList OldMonitotingDates_;


		/// <summary>
		/// Maps each trade property key to the wrapper around its editor; it gives the property
		/// name and control value for a key and redraws all editors from a trade.
		/// </summary>
		private CDraroVel DraroVel_;
		private CFormHelper Helper_;

		private System.ComponentModel.IContainer components = null;

		#endregion

		#region Methods

		/// <summary>
		/// Disposes the container of designer components and then lets the base form release the
		/// controls.
		/// </summary>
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTradeBarrierOption));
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
            this.groupMonitoringDates = new DevExpress.XtraEditors.GroupControl();
            this.fgMonitotingDates = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.label15 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtMonitoringFrequency = new DevExpress.XtraEditors.TextEdit();
            this.txtLastMonitoringDate = new DevExpress.XtraEditors.DateEdit();
            this.txtFirstMonitoringDate = new DevExpress.XtraEditors.DateEdit();
            this.chkUseStandardMonitoringDates = new DevExpress.XtraEditors.CheckEdit();
            this.txtBarrier = new DevExpress.XtraEditors.TextEdit();
            this.label3 = new System.Windows.Forms.Label();
            this.txtRebate = new DevExpress.XtraEditors.TextEdit();
            this.label4 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.cmbIsKnockIn = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbIsEuropeanBarrier = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label8 = new System.Windows.Forms.Label();
            this.cmbIsUp = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label18 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(txtDateTrade.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(txtDatePremium.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(txtDateValue.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(txtDateExpiry.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(txtStatus.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(txtCsPayment.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(txtStrike.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(txtPremiumTotal.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(txtQuantity.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(cmbCurrencyPremium.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(cmbCurrencyPayment.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(cmbCurrencyStrike.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(cmbTrader.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(cmbBranch.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(cmbBook.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(cmbCtpt.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(cmbAsset.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(cmbIsCall.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(cmbIsEuropean.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(cmbIsBuy.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupMonitoringDates)).BeginInit();
			this.groupMonitoringDates.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fgMonitotingDates)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtMonitoringFrequency.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtLastMonitoringDate.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtFirstMonitoringDate.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkUseStandardMonitoringDates.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtBarrier.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtRebate.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbIsKnockIn.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbIsEuropeanBarrier.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbIsUp.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// btnUndoExercise
			// 
			this.btnUndoExercise.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnUndoExercise.Location = new System.Drawing.Point(168, 347);
			this.btnUndoExercise.Name = "btnUndoExercise";
			this.btnUndoExercise.Size = new System.Drawing.Size(85, 23);
			this.btnUndoExercise.TabIndex = 28;
			this.btnUndoExercise.Text = "Undo Exercise";
			this.btnUndoExercise.Click += new System.EventHandler(this.btnUndoExercise_Click);
			// 
			// btnExercise
			// 
			this.btnExercise.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnExercise.Location = new System.Drawing.Point(90, 347);
			this.btnExercise.Name = "btnExercise";
			this.btnExercise.Size = new System.Drawing.Size(72, 23);
			this.btnExercise.TabIndex = 27;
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
			this.btnClose.TabIndex = 32;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnUndo
			// 
			this.btnUndo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnUndo.Location = new System.Drawing.Point(415, 347);
			this.btnUndo.Name = "btnUndo";
			this.btnUndo.Size = new System.Drawing.Size(72, 23);
			this.btnUndo.TabIndex = 31;
			this.btnUndo.Text = "Undo";
			this.btnUndo.Click += new System.EventHandler(this.btnUndo_Click);
			// 
			// btnCancelTrade
			// 
			this.btnCancelTrade.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnCancelTrade.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancelTrade.Location = new System.Drawing.Point(337, 347);
			this.btnCancelTrade.Name = "btnCancelTrade";
			this.btnCancelTrade.Size = new System.Drawing.Size(72, 23);
			this.btnCancelTrade.TabIndex = 30;
			this.btnCancelTrade.Text = "Cancel";
			this.btnCancelTrade.Click += new System.EventHandler(this.btnCancelTrade_Click);
			// 
			// btnDraft
			// 
			this.btnDraft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnDraft.Location = new System.Drawing.Point(259, 347);
			this.btnDraft.Name = "btnDraft";
			this.btnDraft.Size = new System.Drawing.Size(72, 23);
			this.btnDraft.TabIndex = 29;
			this.btnDraft.Text = "Draft";
			this.btnDraft.Click += new System.EventHandler(this.btnDraft_Click);
			// 
			// btnSave
			// 
			this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnSave.Location = new System.Drawing.Point(12, 347);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(72, 23);
			this.btnSave.TabIndex = 26;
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
			this.txtDateTrade.TabIndex = 20;
			// 
			// txtDatePremium
			// 
			this.txtDatePremium.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtDatePremium.EditValue = new System.DateTime(2006, 7, 24, 0, 0, 0, 0);
			this.txtDatePremium.Location = new System.Drawing.Point(496, 86);
			this.txtDatePremium.Name = "txtDatePremium";
			this.txtDatePremium.Size = new System.Drawing.Size(104, 20);
			this.txtDatePremium.TabIndex = 23;
			// 
			// txtDateValue
			// 
			this.txtDateValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtDateValue.EditValue = new System.DateTime(2006, 7, 24, 0, 0, 0, 0);
			this.txtDateValue.Location = new System.Drawing.Point(496, 62);
			this.txtDateValue.Name = "txtDateValue";
			this.txtDateValue.Size = new System.Drawing.Size(104, 20);
			this.txtDateValue.TabIndex = 22;
			// 
			// txtDateExpiry
			// 
			this.txtDateExpiry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtDateExpiry.EditValue = new System.DateTime(2006, 7, 24, 0, 0, 0, 0);
			this.txtDateExpiry.Location = new System.Drawing.Point(496, 36);
			this.txtDateExpiry.Name = "txtDateExpiry";
			this.txtDateExpiry.Size = new System.Drawing.Size(104, 20);
			this.txtDateExpiry.TabIndex = 21;
			// 
			// txtStatus
			// 
			this.txtStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtStatus.EditValue = "Confirmed";
			this.txtStatus.Location = new System.Drawing.Point(496, 110);
			this.txtStatus.Name = "txtStatus";
			this.txtStatus.Size = new System.Drawing.Size(104, 20);
			this.txtStatus.TabIndex = 24;
			// 
			// label36
			// 
			this.label36.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label36.Location = new System.Drawing.Point(384, 110);
			this.label36.Name = "label36";
			this.label36.Size = new System.Drawing.Size(104, 20);
			this.label36.TabIndex = 159;
			this.label36.Text = "Status";
			this.label36.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label14
			// 
			this.label14.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label14.Location = new System.Drawing.Point(384, 86);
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
			this.label7.Location = new System.Drawing.Point(384, 62);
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
			this.txtCsPayment.TabIndex = 17;
			// 
			// txtStrike
			// 
			this.txtStrike.EditValue = "Quantity";
			this.txtStrike.Location = new System.Drawing.Point(12, 252);
			this.txtStrike.Name = "txtStrike";
			this.txtStrike.Size = new System.Drawing.Size(104, 20);
			this.txtStrike.TabIndex = 16;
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
			this.txtPremiumTotal.TabIndex = 15;
			// 
			// txtQuantity
			// 
			this.txtQuantity.EditValue = "Quantity";
			this.txtQuantity.Location = new System.Drawing.Point(12, 204);
			this.txtQuantity.Name = "txtQuantity";
			this.txtQuantity.Size = new System.Drawing.Size(104, 20);
			this.txtQuantity.TabIndex = 14;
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
			this.cmbCurrencyPremium.TabIndex = 10;
			// 
			// cmbCurrencyPayment
			// 
			this.cmbCurrencyPayment.EditValue = "CurrencyPayment";
			this.cmbCurrencyPayment.Location = new System.Drawing.Point(12, 156);
			this.cmbCurrencyPayment.Name = "cmbCurrencyPayment";
			this.cmbCurrencyPayment.Size = new System.Drawing.Size(104, 20);
			this.cmbCurrencyPayment.TabIndex = 9;
			// 
			// cmbCurrencyStrike
			// 
			this.cmbCurrencyStrike.EditValue = "CurrencyStrike";
			this.cmbCurrencyStrike.Location = new System.Drawing.Point(236, 156);
			this.cmbCurrencyStrike.Name = "cmbCurrencyStrike";
			this.cmbCurrencyStrike.Size = new System.Drawing.Size(104, 20);
			this.cmbCurrencyStrike.TabIndex = 11;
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
			this.cmbTrader.TabIndex = 8;
			// 
			// cmbBranch
			// 
			this.cmbBranch.EditValue = "Branch";
			this.cmbBranch.Location = new System.Drawing.Point(124, 108);
			this.cmbBranch.Name = "cmbBranch";
			this.cmbBranch.Size = new System.Drawing.Size(104, 20);
			this.cmbBranch.TabIndex = 7;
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
			this.cmbCtpt.TabIndex = 6;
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
			this.groupMonitoringDates.TabIndex = 25;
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
			this.fgMonitotingDates.TabIndex = 4;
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
			this.txtMonitoringFrequency.TabIndex = 3;
			// 
			// txtLastMonitoringDate
			// 
			this.txtLastMonitoringDate.EditValue = new System.DateTime(2006, 7, 24, 0, 0, 0, 0);
			this.txtLastMonitoringDate.Location = new System.Drawing.Point(161, 69);
			this.txtLastMonitoringDate.Name = "txtLastMonitoringDate";
			this.txtLastMonitoringDate.Size = new System.Drawing.Size(79, 20);
			this.txtLastMonitoringDate.TabIndex = 2;
			// 
			// txtFirstMonitoringDate
			// 
			this.txtFirstMonitoringDate.EditValue = new System.DateTime(2006, 7, 24, 0, 0, 0, 0);
			this.txtFirstMonitoringDate.Location = new System.Drawing.Point(161, 45);
			this.txtFirstMonitoringDate.Name = "txtFirstMonitoringDate";
			this.txtFirstMonitoringDate.Size = new System.Drawing.Size(79, 20);
			this.txtFirstMonitoringDate.TabIndex = 1;
			// 
			// chkUseStandardMonitoringDates
			// 
			this.chkUseStandardMonitoringDates.Location = new System.Drawing.Point(65, 23);
			this.chkUseStandardMonitoringDates.Name = "chkUseStandardMonitoringDates";
			this.chkUseStandardMonitoringDates.Properties.Caption = "Use Standard Monitoring Dates";
			this.chkUseStandardMonitoringDates.Size = new System.Drawing.Size(175, 19);
			this.chkUseStandardMonitoringDates.TabIndex = 0;
			// 
			// txtBarrier
			// 
			this.txtBarrier.EditValue = "Barrier";
			this.txtBarrier.Location = new System.Drawing.Point(12, 300);
			this.txtBarrier.Name = "txtBarrier";
			this.txtBarrier.Size = new System.Drawing.Size(104, 20);
			this.txtBarrier.TabIndex = 18;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(12, 276);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(104, 20);
			this.label3.TabIndex = 198;
			this.label3.Text = "Barrier";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtRebate
			// 
			this.txtRebate.EditValue = "Rebate";
			this.txtRebate.Location = new System.Drawing.Point(124, 300);
			this.txtRebate.Name = "txtRebate";
			this.txtRebate.Size = new System.Drawing.Size(104, 20);
			this.txtRebate.TabIndex = 19;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(124, 276);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(104, 20);
			this.label4.TabIndex = 200;
			this.label4.Text = "Rebate";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label17
			// 
			this.label17.Location = new System.Drawing.Point(346, 132);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(104, 20);
			this.label17.TabIndex = 202;
			this.label17.Text = "Knock Type";
			this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cmbIsKnockIn
			// 
			this.cmbIsKnockIn.EditValue = "IsKnockIn";
			this.cmbIsKnockIn.Location = new System.Drawing.Point(346, 156);
			this.cmbIsKnockIn.Name = "cmbIsKnockIn";
			this.cmbIsKnockIn.Size = new System.Drawing.Size(104, 20);
			this.cmbIsKnockIn.TabIndex = 12;
			// 
			// cmbIsEuropeanBarrier
			// 
			this.cmbIsEuropeanBarrier.EditValue = "IsEuropeanBarrier";
			this.cmbIsEuropeanBarrier.Location = new System.Drawing.Point(236, 60);
			this.cmbIsEuropeanBarrier.Name = "cmbIsEuropeanBarrier";
			this.cmbIsEuropeanBarrier.Size = new System.Drawing.Size(104, 20);
			this.cmbIsEuropeanBarrier.TabIndex = 5;
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(236, 36);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(104, 20);
			this.label8.TabIndex = 204;
			this.label8.Text = "Barrier Style";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cmbIsUp
			// 
			this.cmbIsUp.EditValue = "IsUp";
			this.cmbIsUp.Location = new System.Drawing.Point(456, 156);
			this.cmbIsUp.Name = "cmbIsUp";
			this.cmbIsUp.Size = new System.Drawing.Size(104, 20);
			this.cmbIsUp.TabIndex = 13;
			// 
			// label18
			// 
			this.label18.Location = new System.Drawing.Point(456, 132);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(104, 20);
			this.label18.TabIndex = 206;
			this.label18.Text = "Up / Down";
			this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// frmTradeBarrierOption
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(612, 382);
			this.Controls.Add(this.cmbIsUp);
			this.Controls.Add(this.label18);
			this.Controls.Add(this.cmbIsEuropeanBarrier);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.cmbIsKnockIn);
			this.Controls.Add(this.label17);
			this.Controls.Add(this.txtRebate);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.txtBarrier);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.groupMonitoringDates);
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
			this.Name = "frmTradeBarrierOption";
			this.Text = "Barrier Option";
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
			((System.ComponentModel.ISupportInitialize)(this.groupMonitoringDates)).EndInit();
			this.groupMonitoringDates.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.fgMonitotingDates)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtMonitoringFrequency.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtLastMonitoringDate.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtFirstMonitoringDate.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkUseStandardMonitoringDates.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtBarrier.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtRebate.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbIsKnockIn.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbIsEuropeanBarrier.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbIsUp.Properties)).EndInit();
			this.ResumeLayout(false);

        }

		#endregion

		#region Constructors

		/// <summary>
		/// The order matters: controls must exist before Setup wraps them, and Setup must create
		/// TradeView_ and MonitoringDatesView_ before the Trade setter uses them.
		/// </summary>
		public frmTradeBarrierOption(CTradeBarrierOption trade)
		{

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			Setup();

			Trade = trade;

		}

		private void Setup()
		{
			//Controls
			{
				DraroVel_ = new CDraroVel();
				DraroVel_.Add(
					CTrade.enmTradeProperties.IsBuy,
					new CComboBool(cmbIsBuy, "Buy", "Sell", true)
					);
				DraroVel_.Add(
					CTradeOption.enmTradeOptionProperties.IsEuropean,
					new CComboBool(cmbIsEuropean, "European", "American", true)
					);
				DraroVel_.Add(
					CTradeOption.enmTradeOptionProperties.IsCall,
					new CComboBool(cmbIsCall, "Call", "Put", true)
					);

				// The asset combo is limited to the four asset types listed here.
				DraroVel_.Add(
					CTrade.enmTradeProperties.Asset,
					CCombos.CreateComboAsset(cmbAsset, false, "", enmAssetTypes.Stock, enmAssetTypes.Bond, enmAssetTypes.CurrencyPair, enmAssetTypes.Index)
					);
				DraroVel_.Add(
					CTrade.enmTradeProperties.Ctpt,
					CCombos.CreateComboCtpt(cmbCtpt, false, "")
					);
				DraroVel_.Add(
					CTrade.enmTradeProperties.Book,
					CCombos.CreateComboBook(cmbBook, false, "")
					);
				DraroVel_.Add(
					CTrade.enmTradeProperties.Branch,
					CCombos.CreateComboBranch(cmbBranch, false, "")
					);
				DraroVel_.Add(
					CTrade.enmTradeProperties.Trader,
					CCombos.CreateComboTrader(cmbTrader, false, "")
					);
				DraroVel_.Add(
					CTradeOption.enmTradeOptionProperties.CurrencyStrike,
					CCombos.CreateComboCurrency(cmbCurrencyStrike, false, "")
					);
				DraroVel_.Add(
					CTrade.enmTradeProperties.CurrencyPayment,
					CCombos.CreateComboCurrency(cmbCurrencyPayment, false, "")
					);
				DraroVel_.Add(
					CTradeOption.enmTradeOptionProperties.CurrencyPremium,
					CCombos.CreateComboCurrency(cmbCurrencyPremium, false, "")
					);

				DraroVel_.Add(
					CTrade.enmTradeProperties.DateTrade,
					new CZFieldDate(txtDateTrade, DateTime.Today, false)
					);
				DraroVel_.Add(
					CTradeOption.enmTradeOptionProperties.DateExpiry,
					new CZFieldDate(txtDateExpiry, DateTime.Today, false)
					);
				DraroVel_.Add(
					CTrade.enmTradeProperties.DateValue,
					new CZFieldDate(txtDateValue, DateTime.Today, false)
					);
				DraroVel_.Add(
					CTradeOption.enmTradeOptionProperties.DatePremium,
					new CZFieldDate(txtDatePremium, DateTime.Today, false)
					);
				DraroVel_.Add(
					CTrade.enmTradeProperties.Status,
					new CZFieldText(txtStatus)
					);

				DraroVel_.Add(
					CTrade.enmTradeProperties.Quantity,
					new CZFieldNumber(txtQuantity, 100, false)
					);
				DraroVel_.Add(
					CTradeOption.enmTradeOptionProperties.PremiumRelative,
					new CZFieldNumber(txtPremiumTotal, 100, false)
					);
				DraroVel_.Add(
					CTradeOption.enmTradeOptionProperties.StrikeContract,
					new CZFieldNumber(txtStrike, 100, false)
					);
				// The payment field comes from a static helper on frmTradeBinaryOption, so both
				// forms build it the same way.
				DraroVel_.Add(
					CTrade.enmTradeProperties.CsPayment,
					frmTradeBinaryOption.NotExercisedFieldNumber(txtCsPayment)
					);
				DraroVel_.Add(
					CTradeBarrierOption.enmTradeBarrierOptionProperties.IsKnockIn,
					new CComboBool(cmbIsKnockIn, "Knock In", "Knock Out", true)
					);
				DraroVel_.Add(
					CTradeBarrierOption.enmTradeBarrierOptionProperties.IsUp,
					new CComboBool(cmbIsUp, "Up", "Down", true)
					);
				DraroVel_.Add(
					CTradeBarrierOption.enmTradeBarrierOptionProperties.Barrier,
					new CZFieldNumber(txtBarrier, 100, false)
					);
				DraroVel_.Add(
					CTradeBarrierOption.enmTradeBarrierOptionProperties.Rebate,
					new CZFieldNumber(txtRebate, 100, false)
					);
				DraroVel_.Add(
					CTradeBarrierOption.enmTradeBarrierOptionProperties.IsEuropeanBarrier,
					new CComboBool(cmbIsEuropeanBarrier, "European", "American", true)
					);

				// Subscribed only after every editor is registered.
				DraroVel_.Changed +=new CDraroVel.ChangedEventHandler(DraroVel_Changed);
			}

			//TradeView
			{
				TradeView_ = new CTradeOptionView();
				TradeView_.AutoSetView = false;
			}
			
			//MonitoringDatesView
			{
				// Monitoring-date editors get their own view with its own editor map, built on the
				// lazily created form helper.
				MonitoringDatesView_ = new CMonitoringDatesView(
					Helper, 
					chkUseStandardMonitoringDates,
					txtFirstMonitoringDate,
					txtLastMonitoringDate,
					txtMonitoringFrequency,
					fgMonitotingDates
					);
				// Edits in the monitoring-date editors only trigger a redraw here; nothing is
				// written to the trade from this form.
				MonitoringDatesView_.DraroVel.Changed += new CDraroVel.ChangedEventHandler(MonitoringDatesViewDraroVel_Changed);
			}
			
		}

		/// <summary>
		/// If writing the property throws, the exception is shown, and SetView still runs so the
		/// editors show what the trade holds after the failed write.
		/// </summary>
		private void DraroVel_Changed(CZControl zControl, object key)
		{
			try
			{
				SetObject(key);
			}
			catch(Exception e)
			{
				CGui.Exception(e);
			}
			SetView();
		}
		private void MonitoringDatesViewDraroVel_Changed(CZControl zControl, object key)
		{
			SetView();
		}

		public CTradeBarrierOption Trade
		{
			get{return Trade_;}
			// The value must not be null, since its monitoring dates are sorted right away. Trade_
			// is stored first because the later steps and SetView read Trade.
			set
			{
				Trade_ = value;

				TradeView_.Trade = value;
				// Premium-linked properties are cleared on every assignment of a trade.
				TradeView_.PremiumPropertiesController.LinkedProperties.Clear();

				// The dates are sorted before the copy, so the restore in CloseForm brings back
				// the sorted list.
				Trade_.CustomMonitoringDates.Sort();
				OldMonitotingDates_ = new ArrayList(Trade_.CustomMonitoringDates.CloneList());

				MonitoringDatesView_.Trade = value;

				SetView();
			}
		}

		/// <summary>
		/// Set only by OperationEnded; while it is false, closing restores the monitoring-date
		/// copy.
		/// </summary>
		private bool IsTradeSaved_ = false;

		private bool IsReadOnly_ = false;
		public bool IsReadOnly
		{
			get{return IsReadOnly_;}
			set
			{
				// The monitoring-dates view gets the same read-only flag; SetView then applies it
				// to the editors and buttons.
				IsReadOnly_ = value;

				MonitoringDatesView_.IsReadOnly = value;

				SetView();
			}
		}

		/// <summary>
		/// Turns an edit into a trade change: the key gives the property name and the editor value,
		/// the value is written between Begin and EndPropertyEdit so it is recorded as a user edit,
		/// and the option view gets the same change.
		/// </summary>
		private void SetObject(object key)
		{
			string propertyName = DraroVel_.GetPropertyName(key);
			object newValue = DraroVel_.GetControlValue(key);

			PropertiesEditedByUser.BeginPropertyEdit(propertyName);BaseClasses.Functions.SetPropertyValue(propertyName, Trade, newValue); PropertiesEditedByUser.EndPropertyEdit(propertyName);
			TradeView_.SetObject(propertyName, newValue);
		}
		
		/// <summary>
		/// Values are written to the editors first, and rights are applied afterwards, so enabling
		/// and disabling acts on controls that already show current data.
		/// </summary>
		private void SetView()
		{
			DraroVel_.SetView(Trade);

			SetViewPropertiesRights();
			SetViewOperationsRights();

			MonitoringDatesView_.SetView();
		}

		/// <summary>
		/// PropertiesRights is read again for each editor, so each lookup reflects the current
		/// trade and read-only flag. An editor whose property has no right entry keeps its current
		/// Enabled state.
		/// </summary>
		private void SetViewPropertiesRights()
		{
			foreach(CZControl zControl in new ArrayList(DraroVel_.Dictionary.Values))
			{
				string propertyName = DraroVel_.GetPropertyName(zControl);
				CPropertyRight right = PropertiesRights.Get(propertyName);
				if(right!=null)zControl.Control.Enabled = right.AllowEditing;
			}
		}

		private void SetViewOperationsRights()
		{
			// Buttons are touched only when the setting is on or the form is read-only; in
			// read-only mode allow is false for every operation, so each mapped button is
			// disabled.
			if(CTradesSettings.Instance.EnableSetViewOperationsRights || IsReadOnly)
			{
				string[] operations = enmTradesOperations.GetOperations();

				foreach(string operation in operations)
				{
					bool allow = CTradeOperationsRights.Instance.CanPerformOperation(Trade, operation)&&!IsReadOnly;
					Control button = GetOperationButton(operation);
					if(button!=null)
					{
						button.Enabled = allow;
					}
				}
			}			
		}

		/// <summary>
		/// Maps an operation name to its button; any other operation gives null, which the caller
		/// skips.
		/// </summary>
		private Control GetOperationButton(string operation)
		{
			Control button=null;

			if(operation == enmTradesOperations.Cancel)
			{
				button = btnCancelTrade;
			}
			else if(operation == enmTradesOperations.Draft)
			{
				button = btnDraft;
			}
			else if(operation == enmTradesOperations.Undo)
			{
				button = btnUndo;
			}
			else if(operation == enmTradesOperations.Save)
			{
				button = btnSave;
			}	
			else if(operation == enmTradesOperations.Exercise)
			{
				button = btnExercise;
			}	
			else if(operation == enmTradesOperations.UndoExercise)
			{
				button = btnUndoExercise;
			}		

			return button;

		}

		private CFormHelper Helper
		{
			get
			{
				// Created on first use and bound to this form.
				if(Helper_ == null)
					Helper_ = new CFormHelper(this);
				return Helper_;
			}
		}

		private CPropertiesRights PropertiesRights
		{
			get
			{
				// Fetched again on each access; in read-only mode SetForAll(false) is called on
				// the result before it is returned.
				CPropertiesRights rights = CTradesPropertiesRights.Instance.GetPropertiesRights(Trade);
				if(IsReadOnly)
					rights.SetForAll(false);

				return rights;
			}
		}

		private CPropertiesEditedByUser PropertiesEditedByUser
		{
			get
			{
				// Created for whichever trade is current at first use and kept for later edits.
				if(PropertiesEditedByUser_ == null)
					PropertiesEditedByUser_ = new CPropertiesEditedByUser(Trade);

				return PropertiesEditedByUser_;
			}
		}

		/// <summary>
		/// Returns the trade's own validity; the dialog is shown only when the trade is invalid,
		/// and its result is not used.
		/// </summary>
		private bool ValidateTrade()
		{
			DraroVel.Validation.CValidationResults results = Trade.Validate();
			
			if(!results.IsValid)
				ShowValidationForm(results);

			return results.IsValid;
		}

		private DialogResult ShowValidationForm(DraroVel.Validation.CValidationResults results)
		{
			// The validation dialog is modal, and its border is sizable so long result lists can
			// be read.
			Form form = new DraroVel.Validation.frmValidation(results.Dictionary, false, Trade.PropertiesInfo);
			CGui.SetModalForm(form);
			form.FormBorderStyle = FormBorderStyle.Sizable;
			DialogResult result = form.ShowDialog();
			return result;
		}

		#endregion


		#region Operations
		/// <summary>
		/// Every button handler runs its operation through Helper.ExecuteMethod, not directly.
		/// </summary>
		private void btnSave_Click(object sender, EventArgs e)
		{
			Helper.ExecuteMethod(new System.Threading.ThreadStart(Save));
		}
		private void Save()
		{
			// Invalid trades are not sent to the trades service; the validation dialog is the only
			// outcome.
			if(ValidateTrade())
			{
				Raldevel.App.Db.TradesService.Save(Trade);
				OperationEnded();
			}
		}

		private void btnExercise_Click(object sender, EventArgs e)
		{
			Helper.ExecuteMethod(new System.Threading.ThreadStart(Exercise));
		}
		/// <summary>
		/// Exercise changes only the trade in memory and redraws; it does not call OperationEnded,
		/// so the form stays open and the saved flag is not set.
		/// </summary>
		private void Exercise()
		{
			if(ValidateTrade())
			{
				Trade.Exercise();
				SetView();
			}
		}

		private void btnUndoExercise_Click(object sender, EventArgs e)
		{
			Helper.ExecuteMethod(new System.Threading.ThreadStart(UndoExercise));
		}
		private void UndoExercise()
		{
			if(ValidateTrade())
			{
				Trade.UndoExercise();
				SetView();
			}
		}

		private void btnDraft_Click(object sender, EventArgs e)
		{
			Helper.ExecuteMethod(new System.Threading.ThreadStart(Draft));
		}
		/// <summary>
		/// Draft, Cancel and Undo go to the trades service without validation.
		/// </summary>
		private void Draft()
		{
			Raldevel.App.Db.TradesService.Draft(Trade);
			OperationEnded();
		}

		private void btnCancelTrade_Click(object sender, EventArgs e)
		{
			Helper.ExecuteMethod(new System.Threading.ThreadStart(Cancel));
		}
		private void Cancel()
		{
			Raldevel.App.Db.TradesService.Cancel(Trade);
			OperationEnded();
		}

		private void btnUndo_Click(object sender, EventArgs e)
		{
			Helper.ExecuteMethod(new System.Threading.ThreadStart(Undo));
		}
		private void Undo()
		{
			// The Undo button calls UndoCancel on the trades service.
			Raldevel.App.Db.TradesService.UndoCancel(Trade);
			OperationEnded();
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			Helper.ExecuteMethod(new System.Threading.ThreadStart(CloseForm));
		}
		private void CloseForm()
		{
			// With no completed operation, the dates copied when Trade was assigned are imported
			// back into the trade before the window closes.
			if(!IsTradeSaved_)
				Trade.CustomMonitoringDates.ImportRange(OldMonitotingDates_);
			Close();
			// Processes pending window messages right after Close.
			System.Windows.Forms.Application.DoEvents();
		}

		private void OperationEnded()
		{
			// The view is redrawn first so buttons match the new trade state. The flag is set
			// before CloseForm, so a completed operation keeps its monitoring dates instead of
			// importing the old copy.
			SetView();
			IsTradeSaved_ = true;
			if(CTradesSettings.Instance.CloseFormAfterOperation)
				CloseForm();
		}
		#endregion

	}
}
