/*
 * Describes the lookback option trade type through one shared instance. It adds the StrikeType
 * property to the inherited path-dependent option properties and creates new trades with option
 * and path-dependent defaults and a Fixed strike type. It also opens the editing form and sets
 * which properties may be edited.
 */
using System;
using DbCollection;
using Trades;
using DbObjects;
using Raldevel.MarketData;
using DraroVel;
using Raldevel.Trades;

namespace Trades
{
    public class CTradeLookbackOptionTypeInfo : CTradePathDependentOptionTypeInfo
    {
        private static CTradeLookbackOptionTypeInfo Instance_;
        /// <summary>
        /// The constructor is private, so Instance is the only way to get the object; Setup runs
        /// once here.
        /// </summary>
        private CTradeLookbackOptionTypeInfo() : base(typeof(CTradeLookbackOption), "Lookback Option") { Setup(); }

        public static CTradeLookbackOptionTypeInfo Instance
        {
            get
            {
                if (Instance_ == null) Instance_ = new CTradeLookbackOptionTypeInfo();
                return Instance_;
            }
        }

        public override void Setup()
        {
            // Base properties are registered first, then StrikeType is appended.
            base.Setup();
            Properties.Add(new CTradePropertyInfo("StrikeType", "Strike Type", typeof(CTradeLookbackOption.enmStrikeType)));
        }

        public override CTrade CreateTrade()
        {
            CTradeLookbackOption trade = new CTradeLookbackOption();
            // Order matters: generic option defaults come first, then path-dependent defaults, and
            // StrikeType is set last so no earlier step overrides it.
            CTradesFactory.Instance.SetOptionTrade(trade);
            SetPathDependentOption(trade);
            trade.StrikeType = CTradeLookbackOption.enmStrikeType.Fixed;
            return trade;
        }

        public override System.Windows.Forms.Form CreateForm(CTrade trade)
        {
            System.Windows.Forms.Form frm = new frmTradeLookbackOption((CTradeLookbackOption)trade);
            frm.Icon = Raldevel.App.Icons.FromImageToIcon(Raldevel.App.Icons.Trades);
            return frm;
        }

        public override CPropertiesRights GetPropertiesRights(CTrade trade)
        {
            CPropertiesRights rights = base.GetPropertiesRights(trade);
            // Other trade types get the base rights unchanged.
            if (trade is CTradeLookbackOption)
            {
                CTradeLookbackOption lookbackOption = (CTradeLookbackOption)trade;
                // Confirmed trades lock StrikeType; any other status leaves it editable.
                bool unlocked = trade.TradeStatus != enmTradesStatuses.Confirmed;
                rights.Set(CTradeLookbackOption.enmTradeLookbackOptionProperties.StrikeType, unlocked);
                // The strike contract can be edited only when the strike type is Fixed and the trade is
                // not confirmed.
                rights.Set(CTradeOption.enmTradeOptionProperties.StrikeContract, unlocked && lookbackOption.StrikeType == CTradeLookbackOption.enmStrikeType.Fixed);
            }
            return rights;
        }
    }
}
