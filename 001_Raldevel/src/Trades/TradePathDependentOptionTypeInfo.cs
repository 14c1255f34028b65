/*
 * Describes path-dependent option trade types to the trades layer, with the Asian option as the
 * concrete type. The path-dependent level builds its own column list, sets default monitoring on
 * new trades, adds a database-price check to exercise, and tightens property rights on top of the
 * plain option rules. The Asian level is a single instance created on first access. It adds
 * averaging columns, creates Asian trades with price and arithmetic defaults, opens their own form
 * and ties the strike's editability to the average property. Rights are built by calling each base
 * level in turn and then overriding single properties.
 */
using System;
using Raldevel.Trades;
using Settings;
using DraroVel;
using System.Windows.Forms;

namespace Trades
{
    public class CTradePathDependentOptionTypeInfo : CTradeOptionTypeInfo
    {
        /// <summary>
        /// Does not run Setup; the concrete subclass's constructor does.
        /// </summary>
        protected CTradePathDependentOptionTypeInfo(Type type, string name) : base(type, name) { }
        /// <summary>
        /// Does not call base.Setup, so this column list replaces the plain option and generic
        /// columns instead of extending them. Quantity is declared as double here rather than int.
        /// </summary>
        public override void Setup()
        {
            Properties.Add(new CTradePropertyInfo("Id", "Trade ID", typeof(int)));
            Properties.Add(new CTradePropertyInfo("Description", "Trade Type", typeof(string)));
            Properties.Add(new CTradePropertyInfo("BuySellString", "Side", typeof(string)));
            Properties.Add(new CTradePropertyInfo("CallPutString", "Call | Put", typeof(string)));
            Properties.Add(new CTradePropertyInfo("ShownOptionType", "Option Type", typeof(string)));
            Properties.Add(new CTradePropertyInfo("Quantity", "Quantity", typeof(double)));
            Properties.Add(new CTradePropertyInfo("Asset.Name", "Asset", typeof(string)));
            Properties.Add(new CTradePropertyInfo("DateTrade", "Trade Date", typeof(DateTime)));
            Properties.Add(new CTradePropertyInfo("DateValue", "Value Date", typeof(DateTime)));
            Properties.Add(new CTradePropertyInfo("DateDelivery", "Delivery Date", typeof(DateTime)));
            Properties.Add(new CTradePropertyInfo("Book.Name", "Portfolio", typeof(string)));
            Properties.Add(new CTradePropertyInfo("Ctpt.Name", "Counterparty", typeof(string)));
            Properties.Add(new CTradePropertyInfo("Branch.Name", "Branch", typeof(string)));
            Properties.Add(new CTradePropertyInfo("Status", "Status", typeof(string)));
            Properties.Add(new CTradePropertyInfo("PremiumRelative", "Premium", typeof(double)));
            Properties.Add(new CTradePropertyInfo("PremiumTotal", "Premium Total", typeof(double)));
            
            Properties.Add(new CTradePropertyInfo("StrikeContract", "Price", typeof(double)));
            Properties.Add(new CTradePropertyInfo("StrikeContract", "Strike", typeof(double)));
            Properties.Add(new CTradePropertyInfo("DatePremium", "Premium Date", typeof(DateTime)));
            Properties.Add(new CTradePropertyInfo("DateExpiry", "Expiry Date", typeof(DateTime)));
            Properties.Add(new CTradePropertyInfo("ShownDateExercise", "Exercise Date", typeof(string)));
            Properties.Add(new CTradePropertyInfo("ShownCsPayment", "CS Payment", typeof(double)));
            Properties.Add(new CTradePropertyInfo("UseStandardMonitoringDates", "Use Standard Monitoring Dates", typeof(bool)));
            Properties.Add(new CTradePropertyInfo("FirstMonitoringDate", "First Monitoring Date ", typeof(DateTime)));
            Properties.Add(new CTradePropertyInfo("LastMonitoringDate", "Last Monitoring Date", typeof(DateTime)));
            Properties.Add(new CTradePropertyInfo("MonitoringFrequency", "Monitoring Frequency (Days)", typeof(int)));
        }
       
        /// <summary>
        /// Resets a new trade to default terms: no total premium, and standard monitoring from the
        /// trade date to the expiry date, both cut to the date part, with a frequency of 20 (its
        /// column is labelled in days). It reads DateTrade and DateExpiry, so those must already be
        /// set; CreateTrade below calls it after CTradesFactory.SetOptionTrade.
        /// </summary>
        public void SetPathDependentOption(CTradePathDependentOption trade)
        {
            trade.PremiumTotal = 0;
            trade.UseStandardMonitoringDates = true;
            trade.FirstMonitoringDate = trade.DateTrade.Date;
            trade.LastMonitoringDate = trade.DateExpiry.Date;
            trade.MonitoringFrequency = 20;
        }
        /// <summary>
        /// Uses the same ordered checks as the plain option, where the first failure wins, with two
        /// differences. There is no buy/sell check, so a sold path-dependent option can pass. A
        /// final check requires database prices on every monitoring date.
        /// </summary>
        public override bool CanPerformOperationExercise(CTrade trade, ref string description)
        {
            description = "";
            enmTradesStatuses status = trade.TradeStatus;
            CTradePathDependentOption option = trade as CTradePathDependentOption;
            if (option == null) description = "Only an option can be exercised.";else if (option.IsExercised()) description = "The option is already exercised."; else if (option.IsExpired(DateTime.Today)) description = string.Format("The option has already expired on {0}, it cannot be exercised.", option.DateExercise.Date); else if (status != enmTradesStatuses.Saved && status != enmTradesStatuses.Confirmed)
                description = "The option has an inappropriate status for exercise."; else if (option.IsEuropean && DateTime.Today != option.DateExpiry.Date)
                    description = "An european option can be exercised only on its expiry date.";else if (!option.DbContainPricesInAllMonitoringDates)description="Database should contain prices in all monitoring dates.";
            return description == "";
        }
 
        /// <summary>
        /// Takes the plain option rights, including the full lock for confirmed trades, and then
        /// locks status and IsEuropean. CsPayment is set after that lock and becomes editable
        /// exactly when the option is exercised, so this setting also applies to a confirmed trade.
        /// </summary>
        public override CPropertiesRights GetPropertiesRights(CTrade trade)
        {
            CPropertiesRights rights = base.GetPropertiesRights(trade);
            rights.Set(CTrade.enmTradeProperties.Status, false);
            rights.Set(CTradeOption.enmTradeOptionProperties.IsEuropean, false);
            if(trade is CTradePathDependentOption)
            {
                CTradePathDependentOption option=(CTradePathDependentOption)trade;
                rights.Set(CTrade.enmTradeProperties.CsPayment,option.IsExercised());
            }
            return rights;
        }
    }

    /// <summary>
    /// The single Asian option type. Instance creates it on first read, and its private constructor
    /// runs Setup so the columns are filled once.
    /// </summary>
    public class CTradeAsianOptionTypeInfo : CTradePathDependentOptionTypeInfo
    {
        private static CTradeAsianOptionTypeInfo Instance_;
        private CTradeAsianOptionTypeInfo() : base(typeof(CTradeAsianOption), "Asian Option") { Setup(); }
        public static CTradeAsianOptionTypeInfo Instance { get { if (Instance_ == null) Instance_ = new CTradeAsianOptionTypeInfo(); return Instance_; } }
        /// <summary>
        /// Adds the two averaging columns after the path-dependent ones.
        /// </summary>
        public override void Setup()
        {
            base.Setup();
            Properties.Add(new CTradePropertyInfo("AverageProperty", "Average Property", typeof(CTradeAsianOption.enmAverageProperty)));
            Properties.Add(new CTradePropertyInfo("AveragingType", "Averaging Type", typeof(CTradeAsianOption.enmAveragingType)));
        }
        /// <summary>
        /// Order matters here. The factory first fills the general option fields. Then come the
        /// path-dependent defaults, which read DateTrade and DateExpiry. Last, the averaging
        /// defaults are set to price and arithmetic.
        /// </summary>
        public override CTrade CreateTrade()
        {
            CTradeAsianOption trade = new CTradeAsianOption();
            CTradesFactory.Instance.SetOptionTrade(trade);
            SetPathDependentOption(trade);
            trade.AverageProperty = CTradeAsianOption.enmAverageProperty.Price;
            trade.AveragingType = CTradeAsianOption.enmAveragingType.Arithmetic;
            return trade;
        }
        /// <summary>
        /// Casts to CTradeAsianOption, so passing any other trade type throws InvalidCastException.
        /// </summary>
        public override Form CreateForm(CTrade trade)
        {
            Form form = new frmTradeAsianOption((CTradeAsianOption)trade);
            form.Icon = Raldevel.App.Icons.FromImageToIcon(Raldevel.App.Icons.Trades);
            return form;
        }
        /// <summary>
        /// On top of the path-dependent rights, the two averaging settings are editable only while
        /// the trade is not confirmed. A trade that is not an Asian option keeps the path-dependent
        /// rights unchanged.
        /// </summary>
        public override CPropertiesRights GetPropertiesRights(CTrade trade)
        {
            CPropertiesRights rights=base.GetPropertiesRights(trade);
            if (trade is CTradeAsianOption)
            {
                CTradeAsianOption option = (CTradeAsianOption)trade;
                bool unlocked = trade.TradeStatus != enmTradesStatuses.Confirmed;
                rights.Set(CTradeAsianOption.enmTradeAsianOptionProperties.AveragingType, unlocked);
                rights.Set(CTradeAsianOption.enmTradeAsianOptionProperties.AverageProperty, unlocked);
                // Strike is editable only when the average is taken over price and the trade is not
                // confirmed; otherwise it is locked.
                rights.Set(CTradeOption.enmTradeOptionProperties.StrikeContract, unlocked && option.AverageProperty== CTradeAsianOption.enmAverageProperty.Price);
            }
            return  rights;
        }
    }
}
