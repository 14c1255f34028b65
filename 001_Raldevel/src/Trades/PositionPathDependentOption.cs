/*
 * Holds portfolio positions for path-dependent options as snapshots of a trade's option terms, so
 * they can be described, compared for aggregation and turned back into trades. The abstract base
 * copies the shared terms and monitoring dates from a CTradePathDependentOption and builds a text
 * of its parameters. It compares all terms in Equals and writes them back onto a trade in
 * SetPathDependentOption. The Asian subclass adds the averaging settings and builds a fresh Asian
 * trade through its type info in GetTrade. Subclass Equals and description call the base first and
 * then add their own fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Raldevel;
using Raldevel.Trades;
using DbCollection;
using DbObjects;
using BaseClasses;

namespace Trades
{
    public abstract class CPositionPathDependentOption:CPositionTrade
    {
        /// <summary>
        /// Terms are copied from the trade at construction; the public setters let them be changed
        /// afterwards.
        /// </summary>
        private bool IsCall_;
        private DateTime DatePremium_;
        private DateTime DateExpiry_;
        private double PremiumRelative_;
        private CCurrency CurrencyPremium_;
        private double Strike_;
        private CCurrency CurrencyStrike_;
        private double CsPayment_;
        private CCurrency CurrencyPayment_;
        private List<DateTime> MonitoringDates_;

        public CPositionPathDependentOption(CTradePathDependentOption trade)
            : base(trade)
        {
            IsCall = trade.IsCall;
            DatePremium = trade.DatePremium;
            DateExpiry = trade.DateExpiry;
            PremiumRelative = trade.PremiumRelative;
            CurrencyPremium = trade.CurrencyPremium;
            Strike = trade.Strike;
            CurrencyStrike = trade.CurrencyStrike;
            CsPayment = trade.CsPayment;
            CurrencyPayment = trade.CurrencyPayment;

            // A new list is built from the trade's sorted dates, so the position holds its own
            // list. Later changes to the trade's collection do not reach it.
            MonitoringDates = new List<DateTime>(trade.SortedMonitoringDates);
        }
        public bool IsCall { get { return IsCall_; } set { IsCall_ = value; } }
        public DateTime DatePremium { get { return DatePremium_; } set { DatePremium_ = value; } }
        public DateTime DateExpiry { get { return DateExpiry_; } set { DateExpiry_ = value; } }
        public double PremiumRelative { get { return PremiumRelative_; } set { PremiumRelative_ = value; } }
        public CCurrency CurrencyPremium { get { return CurrencyPremium_; } set { CurrencyPremium_ = value; } }
        public double Strike { get { return Strike_; } set { Strike_ = value; } }
        public CCurrency CurrencyStrike { get { return CurrencyStrike_; } set { CurrencyStrike_ = value; } }
        public double CsPayment { get { return CsPayment_; } set { CsPayment_ = value; } }
        public CCurrency CurrencyPayment { get { return CurrencyPayment_; } set { CurrencyPayment_ = value; } }
        /// <summary>
        /// Never null: an empty list is created on read whenever the field is null, including after
        /// null is assigned.
        /// </summary>
        public List<DateTime> MonitoringDates { get { if (MonitoringDates_ == null) MonitoringDates_ = new List<DateTime>();return MonitoringDates_; } set { MonitoringDates_ = value; } }
        /// <summary>
        /// Builds the parameter text in this order: call/put word, the two dates, premium only when
        /// nonzero, strike, exercise payment only when nonzero, then every monitoring date. A
        /// currency name is appended only when it differs from the asset's pricing currency. For
        /// example, a strike of 100 in the pricing currency reads "Strike = 100", while a strike in
        /// another currency gets that currency's name appended.
        /// </summary>
        public override string PositionParametersDescription
        {
            get
            {
                string descr = CTradeOption.enmCallPutStrings.GetString(IsCall);
                descr += DescriptionDelimiter+ "Premium Date = " + DatePremium.ToShortDateString();
                descr += DescriptionDelimiter + "Expiry Date = " + DateExpiry.ToShortDateString();
                if (PremiumRelative != 0)
                {
                    descr += DescriptionDelimiter + "Premium = " + PremiumRelative.ToString();
                    if (CurrencyPremium != Asset.CurrencyPricing)descr += " " + CurrencyPremium.Name;
                }
                descr += DescriptionDelimiter + "Strike = " + Strike.ToString();
                if (CurrencyStrike != Asset.CurrencyPricing) descr += " " + CurrencyStrike.Name;
                if (CsPayment != 0)
                {
                    descr += DescriptionDelimiter + "Exercise Payment = " + CsPayment.ToString();
                    if (CurrencyPayment != Asset.CurrencyPricing) descr += " " + CurrencyPayment.Name;
                }
                descr += DescriptionDelimiter +"Monitoring Dates =";
                foreach (DateTime date in MonitoringDates) descr += " " + date.ToShortDateString();
                return descr;
            }
        }
        /// <summary>
        /// Two positions are equal only when the base comparison holds and every copied term
        /// matches. The monitoring-date lists are compared with
        /// Functions.AreCollectionsExactlyEqual.
        /// </summary>
        public override bool Equals(CPosition position, CPortfolioPositionsAggregateContext context)
        {
            CPositionPathDependentOption cpos = position as CPositionPathDependentOption;
            if (cpos == null || !base.Equals(position, context)) return false;
            if (IsCall != cpos.IsCall || DatePremium != cpos.DatePremium || DateExpiry != cpos.DateExpiry || PremiumRelative != cpos.PremiumRelative
                || CurrencyPremium != cpos.CurrencyPremium || Strike != cpos.Strike || CurrencyStrike != cpos.CurrencyStrike || CsPayment != cpos.CsPayment
                || CurrencyPayment != cpos.CurrencyPayment || !Functions.AreCollectionsExactlyEqual(MonitoringDates, cpos.MonitoringDates)) return false;
            return true;
        }
        /// <summary>
        /// Writes the position back onto a trade. The sign of Quantity picks the side and its
        /// absolute value becomes the trade quantity, so -5 gives a sell of 5 and 0 gives a buy of
        /// 0. The trade date is set to the premium date.
        /// </summary>
        protected void SetPathDependentOption(CTradePathDependentOption trade)
        {
            trade.Asset = Asset;
            trade.IsBuy = Quantity >= 0;
            trade.Quantity = Math.Abs(Quantity);
            trade.DateTrade = DatePremium;
            trade.IsCall = IsCall;
            trade.DatePremium = DatePremium;
            trade.DateExpiry = DateExpiry;
            trade.PremiumRelative = PremiumRelative;
            trade.CurrencyPremium = CurrencyPremium;
            trade.Strike = Strike;
            trade.CurrencyStrike = CurrencyStrike;
            trade.CsPayment = CsPayment;
            trade.CurrencyPayment = CurrencyPayment;
            // Standard dates are turned off and the custom list is cleared before it is refilled.
            // This way the trade carries exactly the position's dates and none left over from its
            // defaults.
            trade.UseStandardMonitoringDates = false;
            trade.CustomMonitoringDates.Clear();
            foreach (DateTime date in MonitoringDates) trade.CustomMonitoringDates.Add(new CXpoDateTime(date));
        }
    }

    /// <summary>
    /// Asian option position; it adds what the average is taken over and how it is averaged.
    /// </summary>
    public class CPositionAsianOption:CPositionPathDependentOption
    {
        private CTradeAsianOption.enmAverageProperty AverageProperty_;
        private CTradeAsianOption.enmAveragingType AveragingType_;

        public CPositionAsianOption(CTradeAsianOption trade):base(trade)
        {
            AverageProperty = trade.AverageProperty;
            AveragingType = trade.AveragingType;
        }
        public CTradeAsianOption.enmAverageProperty AverageProperty { get { return AverageProperty_; } set { AverageProperty_ = value; } }
        public CTradeAsianOption.enmAveragingType AveragingType { get { return AveragingType_; } set { AveragingType_ = value; } }
        public override string PositionTypeDescription { get { return "Asian Option"; } }
        public override string PositionParametersDescription 
        {
            get
            {
                string descr = base.PositionParametersDescription;
                // The averaging type only appears in the text when the average is taken over
                // price, though Equals compares it in every case.
                descr += DescriptionDelimiter + CReflectionFunctions.Instance.GetEnumDisplayName(AverageProperty);
                if (AverageProperty==CTradeAsianOption.enmAverageProperty.Price)
                    descr += DescriptionDelimiter + CReflectionFunctions.Instance.GetEnumDisplayName(AveragingType);
                return descr;
            }
        }
        public override bool Equals(CPosition position, CPortfolioPositionsAggregateContext context)
        {
            CPositionAsianOption cpos = position as CPositionAsianOption;
            if (cpos == null || !base.Equals(position, context) || AverageProperty != cpos.AverageProperty || AveragingType != cpos.AveragingType) return false;
            return true;
        }
        /// <summary>
        /// Starts from a trade made by the Asian type info, which sets its defaults. It then
        /// overwrites the shared terms and the averaging settings with the position's values.
        /// </summary>
        public override CTrade GetTrade(CMarketArgumentsValues args)
        {
            CTradeAsianOption trade = (CTradeAsianOption)CTradeAsianOptionTypeInfo.Instance.CreateTrade();
            SetPathDependentOption(trade);
            trade.AverageProperty = AverageProperty;
            trade.AveragingType = AveragingType;
            return trade;
        }
    }
}
