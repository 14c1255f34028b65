/*
 * Describes the plain option trade type to the trades layer. It defines which columns a grid shows
 * for an option, how a new option trade and its editing form are made, when exercise and
 * undo-exercise are allowed, and which properties may be edited. A single instance is built on
 * first access to Instance, and its private constructor runs Setup so the column list is filled
 * once. Subclasses go through the protected constructor, which skips Setup, so they must call
 * Setup themselves or Properties stays empty.
 */
using System;
using System.Windows.Forms;
using DraroVel;

namespace Raldevel.Trades
{
    public class CTradeOptionTypeInfo:CTradeTypeInfo
    {
        /// <summary>
        /// Shared instance; it stays null until Instance is first read.
        /// </summary>
        private static CTradeOptionTypeInfo Instance_;
        private CTradeOptionTypeInfo():base(typeof(CTradeOption), "Option") { Setup(); }
        protected CTradeOptionTypeInfo(Type type, string name)
            : base(type, name)
        {
        }
        public static CTradeOptionTypeInfo Instance { get { if (Instance_ == null) Instance_ = new CTradeOptionTypeInfo();return Instance_; } }
        /// <summary>
        /// Runs the base Setup first, so the common trade columns come before the option-specific
        /// ones in Properties.
        /// </summary>
        public override void Setup()
        {
            base.Setup();
            Properties.Add(new CTradePropertyInfo("ShownStrikeContract", "Price", typeof(double)));
            Properties.Add(new CTradePropertyInfo("ShownStrikeDirty", "Dirty Price", typeof(double)));
            Properties.Add(new CTradePropertyInfo("ShownStrikeContract", "Strike", typeof(double)));
            Properties.Add(new CTradePropertyInfo("DatePremium", "Premium Date", typeof(DateTime)));
            Properties.Add(new CTradePropertyInfo("DateExpiry", "Expiry Date", typeof(DateTime)));
            Properties.Add(new CTradePropertyInfo("ShownDateExercise", "Exercise Date", typeof(string)));
            Properties.Add(new CTradePropertyInfo("ShownOptionType", "Option Type", typeof(string)));
            Properties.Add(new CTradePropertyInfo("CallPutString", "Call | Put", typeof(string)));
            Properties.Add(new CTradePropertyInfo("PremiumRelative", "Premium", typeof(double)));
            Properties.Add(new CTradePropertyInfo("PremiumTotal", "Premium Total", typeof(double)));
            Properties.Add(new CTradePropertyInfo("ShownLinkedTrade", "Linked Trade ID", typeof(string)));
        }
        /// <summary>
        /// Hands creation to the trades factory, so the new option gets whatever defaults that
        /// factory applies.
        /// </summary>
        public override CTrade CreateTrade()
        {
            return CTradesFactory.Instance.CreateOption();
        }
        public override Form CreateForm(CTrade trade)
        {
            Form form = new frmTrade(trade, false);
            return form;
        }
        /// <summary>
        /// The checks run in a fixed order and only the first failing one sets description; an
        /// empty description means exercise is allowed. For example, a sold option that has already
        /// expired reports the sell message, because the side is checked before expiry. A European
        /// option must also be exercised on exactly its expiry date to pass.
        /// </summary>
        public override bool CanPerformOperationExercise(CTrade trade, ref string description)
        {
            description = "";
            enmTradesStatuses status = trade.TradeStatus;
            CTradeOption option = trade as CTradeOption;
            if (option == null) description = "Only an option can be exercised.";
            else if (option.IsExercised()) description = "The option is already exercised."; else if (!option.IsBuy) description = "An option to sell can't be exercised."; else if(option.IsExpired(DateTime.Today))description= string.Format("The option has already expired on {0}, it cannot be exercised.",option.DateExercise.Date);else if(status!=enmTradesStatuses.Saved && status!=enmTradesStatuses.Confirmed)
                description= "The option has an inappropriate status for exercise."; else if(option.IsEuropean && DateTime.Today!=option.DateExpiry.Date)
                    description= "An european option can be exercised only on its expiry date.";
            return description == "";
        }
        /// <summary>
        /// Leaves description unchanged. Undo is allowed only for an option that is already
        /// exercised and whose trade is not canceled.
        /// </summary>
        public override bool CanPerformOperationUndoExercise(CTrade trade, ref string description)
        {
            CTradeOption option = trade as CTradeOption;
            return option != null && option.IsExercised() && !(option.TradeStatus == enmTradesStatuses.Canceled);
        }
        /// <summary>
        /// Starts with every option property editable. It then locks status, payment, payment
        /// currency and premium currency, and drops the three cash-settlement names. For a
        /// confirmed trade every right is turned off last, so that lock overrides all the earlier
        /// settings.
        /// </summary>
        public override CPropertiesRights GetPropertiesRights(CTrade trade)
        {
            CPropertiesRights rights = new CPropertiesRights();
            string[] cOptionProperties = CTradeOption.enmTradeOptionProperties.GetValues();
            rights.Add(cOptionProperties, true);
            rights.Set(CTrade.enmTradeProperties.Status, false);
            rights.Set(CTrade.enmTradeProperties.Payment, false);
            rights.Set(CTrade.enmTradeProperties.CurrencyPayment, false);
            rights.Set(CTradeOption.enmTradeOptionProperties.CurrencyPremium, false);
            rights.RemoveRange("DateCsFixing", "IsCsTrade", "WasCashSettled");
            if (trade.TradeStatus == enmTradesStatuses.Confirmed)
            {
                rights.GeneralDescription = "The trade is confirmed. None of its proeprties can be edited.";
                rights.SetForAll(false);
            }
            return rights;
        }
    }
}
