/*
 * Single shared description of the barrier option trade type. It registers CTradeBarrierOption
 * under the name "Barrier Option", adds the extra display properties, creates new trades with
 * default barrier values, opens the trade's editing form and decides which barrier fields may be
 * edited. The private constructor runs Setup, so the first read of Instance already returns the
 * full property list. Other code reaches this type through Instance, as CPositionBarrierOption
 * does when it builds a trade.
 */
using System;
using System.Windows.Forms;
using Raldevel;
using Raldevel.Trades;

namespace Trades
{
    public class CTradeBarrierOptionTypeInfo : CTradePathDependentOptionTypeInfo
    {
        #region Singelton

        private static CTradeBarrierOptionTypeInfo Instance_;

        private CTradeBarrierOptionTypeInfo()
            : base(typeof(CTradeBarrierOption), "Barrier Option")
        {
            Setup();
        }

        /// <summary>
        /// The new modifier hides the base class's Instance. Code that reads Instance through the
        /// base type gets the base class's property, not this one.
        /// </summary>
        public static new CTradeBarrierOptionTypeInfo Instance
        {
            get
            {
                if (Instance_ == null) Instance_ = new CTradeBarrierOptionTypeInfo();
                return Instance_;
            }
        }

        #endregion

        #region CTradeCalculatorInfo Members

        public override void Setup()
        {
            // Base properties come first, followed by five barrier-specific ones keyed by member
            // name. Knock type, direction and barrier style are bound to string members rather
            // than to the IsKnockIn or IsUp flags.
            base.Setup();

            Properties.Add(new CTradePropertyInfo("KnockTypeString", "Knock Type", typeof(string)));
            Properties.Add(new CTradePropertyInfo("UpDownString", "Up / Down", typeof(string)));
            Properties.Add(new CTradePropertyInfo("Barrier", "Barrier", typeof(double)));
            Properties.Add(new CTradePropertyInfo("Rebate", "Rebate", typeof(double)));
            Properties.Add(new CTradePropertyInfo("BarrierStyleString", "Barrier Style", typeof(string)));
        }

        /// <summary>
        /// Barrier and Rebate are read from Strike only after SetOptionTrade and
        /// SetPathDependentOption have run, so they take whatever strike those calls leave. For
        /// example, strike 100 gives a new up-and-in trade with barrier 100 and rebate 100.
        /// </summary>
        public override CTrade CreateTrade()
        {
            CTradeBarrierOption t = new CTradeBarrierOption();
            CTradesFactory.Instance.SetOptionTrade(t);
            SetPathDependentOption(t);
            t.IsKnockIn = true;
            t.IsUp = true;
            t.Barrier = t.Strike;
            t.Rebate = t.Strike;
            return t;
        }

        public override Form CreateForm(CTrade trade)
        {
            Form f = new frmTradeBarrierOption((CTradeBarrierOption)trade);
            f.Icon = Raldevel.App.Icons.FromImageToIcon(Raldevel.App.Icons.Trades);
            return f;
        }

        public override bool UseBorder
        {
            get
            {
                return true;
            }
        }

        public override DraroVel.CPropertiesRights GetPropertiesRights(CTrade trade)
        {
            // Starts from the rights decided by the base class and overrides only the five barrier
            // fields. All other fields keep the base decision.
            DraroVel.CPropertiesRights p = base.GetPropertiesRights(trade);
            // The European-barrier flag is shown read-only, while barrier, rebate, knock type and
            // direction stay editable until the trade is confirmed.
            bool unlocked = trade.TradeStatus != enmTradesStatuses.Confirmed;
            p.Set(CTradeBarrierOption.enmTradeBarrierOptionProperties.IsEuropeanBarrier, false);
            p.Set(CTradeBarrierOption.enmTradeBarrierOptionProperties.Barrier, unlocked);
            p.Set(CTradeBarrierOption.enmTradeBarrierOptionProperties.Rebate, unlocked);
            p.Set(CTradeBarrierOption.enmTradeBarrierOptionProperties.IsKnockIn, unlocked);
            p.Set(CTradeBarrierOption.enmTradeBarrierOptionProperties.IsUp, unlocked);
            return p;
        }

        #endregion
    }
}
