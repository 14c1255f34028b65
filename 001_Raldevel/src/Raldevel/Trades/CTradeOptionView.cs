/*
 * An editing view for option trades that reacts to each property change. The base view stores the
 * new value first. A premium controller, built on first use, is then told which property changed.
 * After that, dependent dates and the implied volatility are filled in, but only where the user
 * has not edited them. A new trade date moves the premium date by the asset's days to spot. A new
 * expiry moves the delivery and value dates the same way. Setting the asset on a new trade loads
 * the current volatility from the market data cache.
 */
using DraroVel;

namespace Raldevel.Trades
{
	/// <summary>
	/// Summary description for CTradeOptionView.
	/// </summary>
	public class CTradeOptionView : CTradeView
	{
        /// <summary>
        /// Created on the first read of PremiumPropertiesController and bound to the trade the view
        /// holds at that moment.
        /// </summary>
        private CLinkedPropertiesController PremiumPropertiesController_;
        public CTradeOptionView()
		{
            this.TradeType_ = typeof(CTradeOption);
		}
        public CLinkedPropertiesController PremiumPropertiesController
        {
            get
            {
                if (PremiumPropertiesController_ == null)
                {
                    // The four premium properties are linked, so the controller can recompute the
                    // others when one of them changes.
                    PremiumPropertiesController_ = new CLinkedPropertiesController(this.Trade,
                        new System.Collections.Generic.List<string>(
                        new string[] {CTradeOption.enmTradeOptionProperties.PremiumRelative,
                        CTradeOption.enmTradeOptionProperties.PremiumTotal,
                        CTradeOption.enmTradeOptionProperties.PremiumPercent,
                        CTradeOption.enmTradeOptionProperties.PremiumImpliedVolatility}));
                    // PremiumPercent is the property the controller treats as fixed within the
                    // linked set.
                    PremiumPropertiesController_.FixedPropertyName = CTradeOption.enmTradeOptionProperties.PremiumPercent;
                }
                return PremiumPropertiesController_;
            }
        }
        public CTradeOption TradeOption
        {
            get { return (CTradeOption)this.Trade; }
        }
        public override void SetObject(string propertyName, object newValue)
        {
            // The base call runs first, so the controller and the date rules below read the value
            // that was just stored.
            base.SetObject(propertyName, newValue);
            PremiumPropertiesController.PropertyChanged(propertyName);

            //Set premium date taking into account the days to spot
            if (propertyName == CTrade.enmTradeProperties.DateTrade)
            {
                if (!this.PropertiesEditedByUser.WasPropertyEditedByUser(CTradeOption.enmTradeOptionProperties.DatePremium))
                {
                    // Example: a trade date of the 10th with DaysToSpot 2 gives a premium date of
                    // the 12th.
                    TradeOption.DatePremium = TradeOption.DateTrade.AddDays(TradeOption.Asset.DaysToSpot);
                }
            }
            if (propertyName == CTradeOption.enmTradeOptionProperties.DateExpiry)
            {
                if (!this.PropertiesEditedByUser.WasPropertyEditedByUser(CTrade.enmTradeProperties.DateDelivery))
                {
                    TradeOption.DateDelivery = TradeOption.DateExpiry.AddDays(TradeOption.Asset.DaysToSpot);
                }
                if (!this.PropertiesEditedByUser.WasPropertyEditedByUser(CTrade.enmTradeProperties.DateValue))
                {
                    TradeOption.DateValue = TradeOption.DateExpiry.AddDays(TradeOption.Asset.DaysToSpot);
                }
            }
            //Set the volatiltiy when the asset is set but new trade
            if(propertyName==CTrade.enmTradeProperties.Asset)
            {
                // The market volatility is loaded only for a trade not yet saved, and only when
                // the user has touched neither the strike nor the implied volatility.
                if (TradeOption.IsNew && (!this.PropertiesEditedByUser.WasPropertyEditedByUser(CTradeOption.enmTradeOptionProperties.StrikeContract)) &&
                    (!this.PropertiesEditedByUser.WasPropertyEditedByUser(CTradeOption.enmTradeOptionProperties.PremiumImpliedVolatility)))
                {
                    double vol = App.Db.MarketService.CurrentMarketDataCache.GetCurrentVolatility(this.Trade.Asset);
                    TradeOption.PremiumImpliedVolatility = vol;
                    // The controller is notified here because the volatility was assigned straight
                    // on the trade, not through SetObject.
                    this.PremiumPropertiesController.PropertyChanged(CTradeOption.enmTradeOptionProperties.PremiumImpliedVolatility);
                }
            }
        }
	}
}
