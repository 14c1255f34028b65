/*
 * Describes the binary option trade type for the rest of the application: a single shared instance
 * lists the trade properties shown as columns, creates new trades with default values, builds the
 * edit form, decides whether a trade may be exercised, and adjusts which properties carry rights.
 * The first read of Instance constructs the object, and the constructor runs Setup, so the column
 * list is filled once when that object is made. The other overrides take a trade and work only on
 * what is passed in.
 */
using System;


using System.Windows.Forms;

using DraroVel;

using static Raldevel.App;

using Raldevel.Trades;

/// <summary>
/// Summary description for CTradeBinaryOptionInfo
/// </summary>

namespace Trades
{
    /// <summary>
    /// Type descriptor for CTradeBinaryOption, shown under the caption "Binary Option" and built on
    /// the shared option type info.
    /// </summary>
    public class CTradeBinaryOptionTypeInfo : Raldevel.Trades.CTradeOptionTypeInfo
    {
        /// <summary>
        /// Singleton instance
        /// </summary>
        static CTradeBinaryOptionTypeInfo Instance_ = null;

        /// <summary>
        /// Initializes the new instance
        /// </summary>
        CTradeBinaryOptionTypeInfo() : base(typeof(CTradeBinaryOption), "Binary Option")
        {
            // Filling Properties here means the column list is ready as soon as Instance returns.
            Setup();
        }


        /// <summary>
        /// Gets the singleton instance
        /// </summary>
        public static CTradeBinaryOptionTypeInfo Instance
        {
            get
            {
                // Lazy creation: the first access builds the object, and every later access
                // returns that same object.
                if (Instance_ == null) Instance_ = new CTradeBinaryOptionTypeInfo();

                return Instance_;
            }
        }

        /// <summary>
        /// Setups the type
        /// </summary>
        public override void Setup()
        {
            // Each entry pairs a property path on the trade with a caption and a value type, and
            // columns appear in the order added. Dotted paths such as "Book.Name" read through a
            // related object.
            Properties.Add(new CTradePropertyInfo("Id"               , "Trade ID"       , typeof(int)));
            Properties.Add(new CTradePropertyInfo("Description"      , "Trade Type"     , typeof(string)));
            Properties.Add(new CTradePropertyInfo("BuySellString"    , "Side"           , typeof(string)));
            Properties.Add(new CTradePropertyInfo("CallPutString"    , "Call | Put"     , typeof(string)));
            Properties.Add(new CTradePropertyInfo("ShownOptionType"  , "Option Type"    , typeof(string)));
            Properties.Add(new CTradePropertyInfo("CashFlow"         , "Cash Flow"      , typeof(double),null,"Quantity"));
            Properties.Add(new CTradePropertyInfo("Asset.Name"       , "Asset"          , typeof(string)));
            Properties.Add(new CTradePropertyInfo("DateTrade"        , "Trade Date"     , typeof(DateTime)));
            Properties.Add(new CTradePropertyInfo("DateValue"        , "Value Date"     , typeof(DateTime)));
            Properties.Add(new CTradePropertyInfo("DateDelivery"     , "Delivery Date"  , typeof(DateTime)));
            Properties.Add(new CTradePropertyInfo("Book.Name"        , "Portfolio"      , typeof(string)));
            Properties.Add(new CTradePropertyInfo("Ctpt.Name"        , "Counterparty"   , typeof(string)));
            Properties.Add(new CTradePropertyInfo("Branch.Name"      , "Branch"         , typeof(string)));
            Properties.Add(new CTradePropertyInfo("Status"           , "Status"         , typeof(string)));
            Properties.Add(new CTradePropertyInfo("PremiumRelative"  , "Premium"        , typeof(double)));
            Properties.Add(new CTradePropertyInfo("PremiumTotal"     , "Premium Total"  , typeof(double)));
            Properties.Add(new CTradePropertyInfo("StrikeContract"   , "Price"          , typeof(double)));
            Properties.Add(new CTradePropertyInfo("StrikeContract"   , "Strike"         , typeof(double)));
            Properties.Add(new CTradePropertyInfo("ShownExercisePrice"   , "Exercise Price"   , typeof(double)));
            Properties.Add(new CTradePropertyInfo("ShownCsPayment"   , "CS Payment"   , typeof(double)));
            Properties.Add(new CTradePropertyInfo("DatePremium"      , "Premium Date"   , typeof(DateTime)));
            Properties.Add(new CTradePropertyInfo("DateExpiry"       , "Expiry Date"    , typeof(DateTime)));
            Properties.Add(new CTradePropertyInfo("ShownDateExercise", "Exercise Date"  , typeof(string)));
        }

        /// <summary>
        /// Creates the trade
        /// </summary>
        public override CTrade CreateTrade()
        {
            CTradeBinaryOption trade = new CTradeBinaryOption();

            // The factory runs before the defaults below, so any of these fields it sets are
            // overwritten by the values assigned afterwards.
            CTradesFactory.Instance.SetOptionTrade(trade);

            // The trade date keeps the current time of day, while the expiry starts from today's
            // midnight. A trade created on 15 January has an expiry of 15 July at 00:00.
            trade.DateTrade = DateTime.Now;
            trade.DateExpiry = DateTime.Today.AddMonths(6);

            // New binary options start as European, which makes the expiry check in
            // CanPerformOperationExercise apply to them.
            trade.IsEuropean = true;
            trade.CashFlow = 1;
            trade.PremiumTotal = 0;

            return trade;
        }

        /// <summary>
        /// Creates the form for specified trade
        /// </summary>
        public override Form CreateForm(CTrade trade)
        {
            Form form = new frmTradeBinaryOption((CTradeBinaryOption)trade);

            form.Icon = Icons.FromImageToIcon(Icons.Trades);

            return form;
        }

        /// <summary>
        /// Can specified trade has operation "exercise"
        /// </summary>
        public override Boolean CanPerformOperationExercise(CTrade trade, ref String description)
        {
            // Clearing description first lets an empty string mean "allowed". The checks run in
            // order and only the first failing one sets the message.
            description = "";
            // Status is read before the type check, so a null trade fails here rather than in the
            // option test.
            enmTradesStatuses  status = trade.TradeStatus;

            CTradeOption tradeOption = trade as CTradeOption;
            if (tradeOption==null) description = "Only an option can be exercised.";


            else if (tradeOption.IsExercised()) description = "The option is already exercised.";
            else if (status != enmTradesStatuses.Saved && status != enmTradesStatuses.Confirmed)
                description = "The option has an inappropriate status for exercise.";
            else if (tradeOption.IsEuropean && DateTime.Today < tradeOption.DateExpiry.Date)
                description = "An european option can be exercised only after its expiry date.";

            Boolean canPerformOperation = description == "";

            return canPerformOperation;
        }

        /// <summary>
        /// Gets the properties rights for the specified trade
        /// </summary>
        public override CPropertiesRights GetPropertiesRights(CTrade trade)
        {
            // Starts from the base option rights and overrides only the entries below. Every other
            // property keeps the base value.
            CPropertiesRights rights = base.GetPropertiesRights(trade);

            // Status, IsEuropean and CS payment are set to false for every trade, whatever its
            // state.
            rights.Set(CTrade.enmTradeProperties.Status, false);
            rights.Set(CTradeOption.enmTradeOptionProperties.IsEuropean, false);
            rights.Set(CTrade.enmTradeProperties.CsPayment, false);
            // The cash flow right is true unless the trade is Confirmed.
            rights.Set(CTradeBinaryOption.enmTradeBinaryOptionProperties.CashFlow, trade.TradeStatus != enmTradesStatuses.Confirmed);

            // The exercise price right is changed only for an actual binary option. For any other
            // trade it keeps the base value.
            if (trade is CTradeBinaryOption)
            {
                CTradeBinaryOption tradeBinaryOption = (CTradeBinaryOption)trade;
                // The right follows the exercise state: false before the option is exercised and
                // true after.
                rights.Set(CTradeBinaryOption.enmTradeBinaryOptionProperties.ExercisePrice, tradeBinaryOption.IsExercised());
            }


            return rights;
        }

    }
}
