/*
 * Edits a CTrade through keyed controls of a CDraroVel. On each Changed event it writes the
 * control's value into the mapped trade property. A new bond delivery date then recalculates
 * accrued interest, and a new asset resets pricing currency and contract price. SetView then
 * refreshes all controls. SetView also hides bond-only and cash-settled controls when the trade
 * does not need them, and enables controls by property rights, all forced off by IsReadOnly. It
 * reads the label and key properties, so they need values before it runs.
 */
using System;
using System.Windows.Forms;
using DraroVel;
using DbObjects;

namespace Raldevel.Trades
{
	/// <summary>
	/// Binds a CTrade to a set of DraroVel. A control edit is written into the trade, then the
	/// whole view is refreshed.
	/// </summary>
	public class CTradeView
	{
		/// <summary>
		/// On by default, so assigning Trade redraws at once; with it off, the caller must call
		/// SetView.
		/// </summary>
		private bool AutoSetView_ = true;
		private CTrade Trade_;
		private CDraroVel DraroVel_;
		private CPropertiesRights PropertiesRights_;
		private CPropertiesEditedByUser PropertiesEditedByUser_;
		/// <summary>
		/// Subclasses overwrite this in their constructors to report their own trade class.
		/// </summary>
		protected Type TradeType_ = typeof(CTrade);

		
		private bool IsReadOnly_ = false;

		public CTradeView() 
		{
		}

		public CTrade Trade
		{
			get
			{
				return Trade_;
			}

			set
			{
				Trade_ = value;
				if (AutoSetView) SetView();
			}
		}

		public CDraroVel DraroVel
		{
			get
			{
				if (DraroVel_ == null)
				{
					// Assigned through the property setter so the lazily made instance is
					// subscribed to Changed.
					DraroVel = new CDraroVel();
				}
				return DraroVel_;
			}

			set
			{
				// The old instance is unsubscribed first so it can no longer push edits into this
				// view.
				UnSubscribe();
				DraroVel_ = value;
				Subscribe();
			}
		}

        #region Subscribe

		private void Subscribe()
		{
			if (DraroVel_ != null) DraroVel_.Changed += new CDraroVel.ChangedEventHandler(DraroVel_Changed);
		}

		private void UnSubscribe()
		{
			// Removal with a new delegate works because delegates compare equal by target and
			// method.
			if (DraroVel_ != null) DraroVel_.Changed -= new CDraroVel.ChangedEventHandler(DraroVel_Changed);
		}

		private void DraroVel_Changed(CZControl zControl, object key) 
		{
			// A failed write is reported, and SetView still runs so the controls show the trade's
			// actual values instead of the rejected input.
			try
			{
				SetObject(key);
			}
			catch (Exception error)
			{
				CGui.Exception(error);
			}
			SetView();
		}
        #endregion Subscribe

		protected void SetObject(object key) 
		{	
			string propertyName = DraroVel.GetPropertyName(key);
			object newValue = DraroVel.GetControlValue(key);
			SetObject(propertyName, newValue);
		}

		protected void SetObjectPropertyValue(string propertyName, object newValue)
		{
			BaseClasses.Functions.SetPropertyValue(propertyName,Trade,newValue);
		}

		public virtual void SetObject(string propertyName, object newValue)
		{
			// The Begin/End pair marks the property as user-edited; CTradeForwardView uses this to
			// keep dates the user typed.
			PropertiesEditedByUser.BeginPropertyEdit(propertyName);
			SetObjectPropertyValue(propertyName,newValue);
			PropertiesEditedByUser.EndPropertyEdit(propertyName);
			if (propertyName == CTrade.enmTradeProperties.DateDelivery && Trade.Asset is CBond) SetAccruedInterest();
			if (propertyName == CTrade.enmTradeProperties.Asset) Trade.CurrencyPrice = Trade.Asset.CurrencyPricing;
			if (propertyName == CTrade.enmTradeProperties.Asset) 
			{
				// Any asset change overwrites the contract price with the cached current price or
				// FX rate for the new asset.
				double price = App.Db.MarketService.CurrentMarketDataCache.GetCurrentPriceOrFxRate(Trade.Asset);
				Trade.PriceContract = price;
			}
		}

		private void SetAccruedInterest()
		{
			double accrued = CCalculationsBonds.Instance.AccruedInterest((CBond)Trade.Asset, Trade.DateDelivery);
			Trade.Accrued = accrued;
		}

		public bool AutoSetView
		{
			get
			{
				return AutoSetView_;
			}
			set
			{
				AutoSetView_ = value;
			}
		}

		public void SetView()
		{
			SetViewBondControls();

			DraroVel.SetView(Trade);
			
			SetViewCashSettledControls();
			SetViewPropertiesRights();
		}

		public void SetViewCashSettledControls()
		{
			Control controlTrade = GetControl(CTrade.enmTradeProperties.IsCsTrade);
			Control controlWasCash = GetControl(CTrade.enmTradeProperties.WasCashSettled);
			Control controlDateCsFixing = GetControl(CTrade.enmTradeProperties.DateCsFixing);
			bool visible;
			// The chained assignments give all four controls the same visibility: Trade.IsCsTrade.
			lblDateCsFixing.Visible = visible = Trade.IsCsTrade;
			controlDateCsFixing.Visible = visible = visible;
			controlWasCash.Visible = visible = visible;
			controlTrade.Visible = visible;
		}

		private void SetViewBondControls()
		{
			bool isBond = Trade.AssetType == enmAssetTypes.Bond;
            
			// Bond trades show the dirty-price and accrued controls and their labels; all other
			// trades hide them.
			SetViewBondControls(isBond, new Control[] {GetControl(keyPriceDirty), lblPriceDirty, GetControl(keyAccrued), lblAccrued},
				DraroVel,  new object[] {keyPriceContract, keyPriceDirty } );

		}

		/// <summary>
		/// Only changes visibility; draroVel and zFieldsKeys are not read here.
		/// </summary>
		private void SetViewBondControls(bool isBond, Control[] bondControls, CDraroVel draroVel, object[] zFieldsKeys)
		{
			foreach (Control control in bondControls) control.Visible = isBond;
		}

		private void SetPercentFormat(bool percentFormat, CDraroVel draroVel, params object[] zFieldsKeys)
		{
			foreach (object key in zFieldsKeys) SetPercentFormat(percentFormat,draroVel,key);
		}

		private void SetPercentFormat(bool percentFormat, CDraroVel draroVel, object zFieldKey)
		{
			CZField zField = (CZField)draroVel[zFieldKey];
			if (zField != null)
			{
				zField.Dispose();
			}
			if (percentFormat) zField = new CZFieldPercent(zField.Control);
			else zField = new CZFieldNumber(zField.Control);
			draroVel.Dictionary.Remove(zFieldKey);
			draroVel.Add(zFieldKey, zField);
		}

		public Control GetControl(object zControlKey)
		{
			Control control = DraroVel[zControlKey].Control;
			return control;
		}
		
		public CPropertiesRights PropertiesRights
		{
			get
			{
				// With no rights assigned, they are fetched again on every read.
				CPropertiesRights rights = PropertiesRights_;
				if (PropertiesRights_ == null)
				{
					rights = CTradesPropertiesRights.Instance.GetPropertiesRights(Trade);
				}
				// SetForAll(false) changes the returned object itself, which is the stored one
				// when rights were assigned.
				if (IsReadOnly) rights.SetForAll(false);
				return rights;
			}
			set
			{
				PropertiesRights_ = value;
				SetViewPropertiesRights();
			}
		}

		public void SetViewPropertiesRights()
		{
			// Values are copied to an ArrayList before the loop; controls whose property has no
			// rights entry keep their current Enabled state.
			foreach (CZControl zControl in new System.Collections.ArrayList(this.DraroVel.Dictionary.Values))
			{
				string propertyName = this.DraroVel.GetPropertyName(zControl);
				CPropertyRight  propertyRight = PropertiesRights.Get(propertyName);
				if (propertyRight != null) zControl.Control.Enabled = propertyRight.AllowEditing;
			}
		}
		

		#region Properties
		private System.Windows.Forms.Label lblDateCsFixing_;
		public System.Windows.Forms.Label lblDateCsFixing
		{
			get
			{
				return lblDateCsFixing_;
			}
			set
			{
				lblDateCsFixing_ = value;
			}
		}

		private System.Windows.Forms.Label lblPriceDirty_;
		public System.Windows.Forms.Label lblPriceDirty
		{
			get
			{
				return lblPriceDirty_;
			}
			set
			{
				lblPriceDirty_ = value;
			}
		}

		private System.Windows.Forms.Label lblAccrued_;
		public System.Windows.Forms.Label lblAccrued
		{
			get
			{
				return lblAccrued_;
			}
			set
			{
				lblAccrued_ = value;
			}
		}

		

		private object keyPriceDirty_;
		public object keyPriceDirty
		{
			get
			{
				return keyPriceDirty_;
			}
			set
			{
				keyPriceDirty_ = value;
			}
		}

		private object keyPriceContract_;
		public object keyPriceContract
		{
			get
			{
				return keyPriceContract_;
			}
			set
			{
				keyPriceContract_ = value;
			}
		}

		private object keyAccrued_;
		public object keyAccrued
		{
			get
			{
				return keyAccrued_;
			}
			set
			{
				keyAccrued_ = value;
			}
		}
		#endregion


		protected CPropertiesEditedByUser PropertiesEditedByUser
		{
			get
			{
				// Built for the trade present at first use; a later Trade assignment keeps this
				// same tracker.
				if (PropertiesEditedByUser_ == null) PropertiesEditedByUser_ = new CPropertiesEditedByUser(Trade);
				return PropertiesEditedByUser_;
			}
		}

		public virtual Type TradeType
		{
			get
			{
				return TradeType_;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return IsReadOnly_;
			}
			set
			{
				IsReadOnly_ = value;
			}
		}

		public static CTradeView CreateTradeView(CTrade trade, bool autoSetView)
		{
			CTradeView tradeView;
			// Every trade that is not a CTradeForward, including null, gets the option view.
			if (trade is CTradeForward) tradeView = new CTradeForwardView();
			else tradeView = new CTradeOptionView();

			// AutoSetView is set before Trade so the Trade setter already honours it.
			tradeView.AutoSetView = autoSetView;
			tradeView.Trade = trade;
			return tradeView;
		}
 
	}

	public class CTradeForwardView : Raldevel.Trades.CTradeView
	{
		public CTradeForwardView() : base()
		{
			TradeType_ = typeof(CTradeForward);
		}

		public override void SetObject(string propertyName, object newValue)
		{
			base.SetObject(propertyName, newValue);
			// Delivery and value dates follow trade date plus the asset's DaysToSpot unless the
			// user set them; e.g. a trade date of the 10th with DaysToSpot 2 gives the 12th, in
			// calendar days.
			if (propertyName == CTrade.enmTradeProperties.DateTrade) 
			{
				if (!PropertiesEditedByUser.WasPropertyEditedByUser(CTrade.enmTradeProperties.DateDelivery))
				{
					Trade.DateDelivery = Trade.DateTrade.AddDays(Trade.Asset.DaysToSpot);
				}
				if (!PropertiesEditedByUser.WasPropertyEditedByUser(CTrade.enmTradeProperties.DateValue))
				{
					Trade.DateValue = Trade.DateTrade.AddDays(Trade.Asset.DaysToSpot);
				}
			}
		}
	}

}
