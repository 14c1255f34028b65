/*
 * Represents a binary option holding as a position. The constructor copies the trade's terms and
 * turns its cash flow and sign into a signed Quantity; GetTrade goes the other way and builds a
 * fresh trade from the stored terms. Equals lets positions with identical terms match under a
 * context, and the description properties produce the text shown for the position.
 */
using System;
using System.Text;
using DbObjects;
using BaseClasses;
using Raldevel.MarketData;
using Raldevel;

namespace Trades
{
    public class CPositionBinaryOption : CPositionTrade
    {
        private bool IsCall_;
        private DateTime DatePremium_;
        private DateTime DateExpiry_;
        private double PremiumRelative_;
        private CCurrency CurrencyPremium_;
        private double Strike_;
        private CCurrency CurrencyStrike_;
        private double ExercisePrice_;
        private double CsPayment_;
        private CCurrency CurrencyPayment_;

        public CPositionBinaryOption(CTradeBinaryOption trade) : base(trade) {
            // The signed quantity carries the direction: CashFlow 1000 with Sign -1 gives Quantity
            // -1000.
            Quantity = trade.CashFlow * trade.Sign;
            IsCall = trade.IsCall;
            DatePremium = trade.DatePremium;
            DateExpiry = trade.DateExpiry;
            PremiumRelative = trade.PremiumRelative;
            CurrencyPremium = trade.CurrencyPremium;
            Strike = trade.Strike;
            CurrencyStrike = trade.CurrencyStrike;
            ExercisePrice = trade.ExercisePrice;
            CsPayment = trade.CsPayment;
            CurrencyPayment = trade.CurrencyPayment;
        }

        public bool IsCall { get { return IsCall_; } set { IsCall_ = value; } }
        public DateTime DatePremium { get { return DatePremium_; } set { DatePremium_ = value; } }
        public DateTime DateExpiry { get { return DateExpiry_; } set { DateExpiry_ = value; } }
        public double PremiumRelative { get { return PremiumRelative_; } set { PremiumRelative_ = value; } }
        public CCurrency CurrencyPremium { get { return CurrencyPremium_; } set { CurrencyPremium_ = value; } }
        public double Strike { get { return Strike_; } set { Strike_ = value; } }
        public CCurrency CurrencyStrike { get { return CurrencyStrike_; } set { CurrencyStrike_ = value; } }
        public double ExercisePrice { get { return ExercisePrice_; } set { ExercisePrice_ = value; } }
        public double CsPayment { get { return CsPayment_; } set { CsPayment_ = value; } }
        public CCurrency CurrencyPayment { get { return CurrencyPayment_; } set { CurrencyPayment_ = value; } }

        public override string PositionTypeDescription { get { return "Binary Option"; } }

        public override string PositionParametersDescription
        {
            get
            {
                // Starts from the call/put text for IsCall; each following item is prefixed with
                // DescriptionDelimiter.
                string out_ = Raldevel.Trades.CTradeOption.enmCallPutStrings.GetString(IsCall);
                out_ += DescriptionDelimiter + "Premium Date = " + DatePremium.ToShortDateString();
                out_ += DescriptionDelimiter + "Expiry Date = " + DateExpiry.ToShortDateString();
                // The premium, exercise price and payment items are left out when their value is
                // zero.
                if (PremiumRelative != 0)
                {
                    out_ += DescriptionDelimiter + "Premium = " + PremiumRelative.ToString();
                    // A currency name is appended only when it differs from the asset's pricing
                    // currency.
                    if (CurrencyPremium != Asset.CurrencyPricing) out_ += " " + CurrencyPremium.Name;
                }
                out_ += DescriptionDelimiter + "Strike = " + Strike.ToString();
                if (CurrencyStrike != Asset.CurrencyPricing) out_ += " " + CurrencyStrike.Name;
                if (ExercisePrice != 0)
                {
                    out_ += DescriptionDelimiter + "Exercise Price = " + ExercisePrice.ToString();
                    // The exercise price and the payment both show CurrencyPayment.
                    if (CurrencyPayment != Asset.CurrencyPricing) out_ += " " + CurrencyPayment.Name;
                }
                if (CsPayment != 0)
                {
                    out_ += DescriptionDelimiter + "Exercise sPayment = " + CsPayment.ToString();
                    if (CurrencyPayment != Asset.CurrencyPricing) out_ += " " + CurrencyPayment.Name;
                }
                return out_;
            }
        }

        public override bool Equals(CPosition position, CPortfolioPositionsAggregateContext context)
        {
            // The type check comes first so the cast below cannot fail; the base comparison then
            // covers the shared position fields.
            if (!(position is CPositionBinaryOption)) return false;
            if (!base.Equals(position, context)) return false;
            CPositionBinaryOption posSo = (CPositionBinaryOption)position;
            // Doubles are compared exactly, so values that differ only by rounding, such as 0.1 +
            // 0.2 and 0.3, make the positions unequal.
            bool out_ =
                   IsCall == posSo.IsCall
                && DatePremium == posSo.DatePremium
                && DateExpiry == posSo.DateExpiry
                && PremiumRelative == posSo.PremiumRelative
                && CurrencyPremium == posSo.CurrencyPremium
                && Strike == posSo.Strike
                && CurrencyStrike == posSo.CurrencyStrike
                && ExercisePrice == posSo.ExercisePrice
                && CsPayment == posSo.CsPayment
                && CurrencyPayment == posSo.CurrencyPayment
                ;
            return out_;
        }

        public override Raldevel.Trades.CTrade GetTrade(CMarketArgumentsValues args)
        {
            // Starts from the defaults of a newly created trade and then overwrites each term.
            CTradeBinaryOption tradeBo = (CTradeBinaryOption)CTradeBinaryOptionTypeInfo.Instance.CreateTrade();
            tradeBo.Asset = Asset;
            // A zero quantity counts as a buy.
            tradeBo.IsBuy = Quantity >= 0;
            tradeBo.IsCall = IsCall;
            // The premium date also serves as the trade date.
            tradeBo.DateTrade = DatePremium;
            tradeBo.DatePremium = DatePremium;
            tradeBo.DateExpiry = DateExpiry;
            tradeBo.PremiumRelative = PremiumRelative;
            tradeBo.CurrencyPremium = CurrencyPremium;
            tradeBo.Strike = Strike;
            tradeBo.CurrencyStrike = CurrencyStrike;
            // Reverses the constructor: Quantity -1000 gives IsBuy false and CashFlow 1000.
            tradeBo.CashFlow = Math.Abs(Quantity);
            tradeBo.ExercisePrice = ExercisePrice;
            tradeBo.CsPayment = CsPayment;
            tradeBo.CurrencyPayment = CurrencyPayment;
            return tradeBo;
        }
    }
}
