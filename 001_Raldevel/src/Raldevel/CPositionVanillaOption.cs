/*
 * Position built from a vanilla option trade that keeps the option terms taken from the trade:
 * call or put, European or American, premium and expiry dates, strike, relative premium and their
 * currencies. It renders these terms as text and compares positions term by term. GetTrade turns
 * the position back into a new option trade, where the sign of Quantity chooses buy or sell.
 */
using System;
using System.Windows.Forms;


namespace Raldevel
{
    public class CPositionVanillaOption : CPositionTrade
    {
        /// <summary>
        /// The base constructor handles the common trade data, and the option-specific terms are
        /// read from the trade here.
        /// </summary>
        public CPositionVanillaOption(Raldevel.Trades.CTradeOption trade)
            : base(trade)
        {
            IsCall = trade.IsCall;
            IsEuropean = trade.IsEuropean;
            DatePremium = trade.DatePremium;
            DateExpiry = trade.DateExpiry;
            StrikeContract = trade.StrikeContract;
            CurrencyStrike = trade.CurrencyStrike;
            PremiumRelative = trade.PremiumRelative;
            CurrencyPremium = trade.CurrencyPremium;
        }

        public bool IsCall
        {
            get { return IsCall_; }
            set { IsCall_ = value; }
        }
        private bool IsCall_;

        public bool IsEuropean
        {
            get { return IsEuropean_; }
            set { IsEuropean_ = value; }
        }
        private bool IsEuropean_;

        public DateTime DatePremium
        {
            get { return DatePremium_; }
            set { DatePremium_ = value; }
        }
        private DateTime DatePremium_;

        public DateTime DateExpiry
        {
            get { return DateExpiry_; }
            set { DateExpiry_ = value; }
        }
        private DateTime DateExpiry_;

        public double StrikeContract
        {
            get { return StrikeContract_; }
            set { StrikeContract_ = value; }
        }
        private double StrikeContract_;

        public DbObjects.CCurrency CurrencyStrike
        {
            get { return CurrencyStrike_; }
            set { CurrencyStrike_ = value; }
        }
        private DbObjects.CCurrency CurrencyStrike_;

        public double PremiumRelative
        {
            get { return PremiumRelative_; }
            set { PremiumRelative_ = value; }
        }
        private double PremiumRelative_;

        public DbObjects.CCurrency CurrencyPremium
        {
            get { return CurrencyPremium_; }
            set { CurrencyPremium_ = value; }
        }
        private DbObjects.CCurrency CurrencyPremium_;

        public override string PositionTypeDescription
        {
            get { return "Vanilla Option"; }
        }

        public override string PositionParametersDescription
        {
            get
            {
                // Joins the parts with DescriptionDelimiter: call/put and style first, then the
                // two dates, then strike and premium only when they are nonzero. A currency name
                // is appended only when it differs from the asset's pricing currency, so a strike
                // of 1.2 in the pricing currency reads "Strike = 1.2".
                string ret = Raldevel.Trades.CTradeOption.enmCallPutStrings.GetString(IsCall);
                ret += DescriptionDelimiter + Raldevel.Trades.CTradeOption.enmAmericanEuropeanStrings.GetString(IsEuropean);

                ret += DescriptionDelimiter + "Premium Date = " + DatePremium.ToShortDateString();
                ret += DescriptionDelimiter + "Expiry Date = " + DateExpiry.ToShortDateString();

                if (StrikeContract != 0.0)
                {
                    ret += DescriptionDelimiter + "Strike = " + StrikeContract.ToString();
                    if (CurrencyStrike != Asset.CurrencyPricing)
                        ret += " " + CurrencyStrike.Name;
                }

                if (PremiumRelative != 0.0)
                {
                    ret += DescriptionDelimiter + "Premium = " + PremiumRelative.ToString();
                    if (CurrencyPremium != Asset.CurrencyPricing)
                        ret += " " + CurrencyPremium.Name;
                }
        
                return ret;
            }
        }

        /// <summary>
        /// True only when the other position is a vanilla option, base equality holds and every
        /// option term matches; doubles are compared exactly and currencies with ==.
        /// </summary>
        public override bool Equals(CPosition position, CPortfolioPositionsAggregateContext context)
        {
            CPositionVanillaOption positionVO = position as CPositionVanillaOption;

            bool isEqual =
                positionVO != null &&
                base.Equals(position, context) &&
                DatePremium == positionVO.DatePremium &&
                DateExpiry == positionVO.DateExpiry &&
                IsCall == positionVO.IsCall &&
                IsEuropean == positionVO.IsEuropean &&
                StrikeContract == positionVO.StrikeContract &&
                CurrencyStrike == positionVO.CurrencyStrike &&
                PremiumRelative == positionVO.PremiumRelative &&
                CurrencyPremium == positionVO.CurrencyPremium
                ;

            return isEqual;
        }

        public override Raldevel.Trades.CTrade GetTrade(CMarketArgumentsValues args)
        {
            Raldevel.Trades.CTradeOptionTypeInfo ti = Raldevel.Trades.CTradeOptionTypeInfo.Instance;
            // Starts from a fresh trade created by the option type info.
            Raldevel.Trades.CTradeOption trade = (Raldevel.Trades.CTradeOption)ti.CreateTrade();

            trade.Asset = Asset;
            // The sign becomes the side and the magnitude becomes the quantity: -5 gives a sell of
            // 5, and 0 gives a buy of 0.
            trade.IsBuy = Quantity >= 0.0;
            trade.Quantity = Math.Abs(Quantity);
            // The trade is dealt on the valuation date (a later premium date would leave it
            // unconcluded and worth nothing); value and delivery dates both fall on expiry.
            trade.DateTrade = args.Date;
            trade.IsCall = IsCall;
            trade.IsEuropean = IsEuropean;
            trade.DatePremium = DatePremium;
            trade.DateExpiry = DateExpiry;
            trade.DateValue = DateExpiry;
            trade.DateDelivery = DateExpiry;

            trade.StrikeContract = StrikeContract;
            trade.CurrencyStrike = CurrencyStrike;

            trade.PremiumRelative = PremiumRelative;
            trade.CurrencyPremium = CurrencyPremium;

            return trade;
        }

    }
}
