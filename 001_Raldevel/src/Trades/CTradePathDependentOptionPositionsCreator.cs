/*
 * Splits a path-dependent option trade into positions as of the date in args. Nothing is produced
 * before the trade date. From the premium date on, a currency position for the premium is added.
 * After expiry, a currency position for the settlement takes the option's place. Until then, an
 * option position of the matching Asian, barrier or lookback kind is added, with PremiumRelative
 * cleared once the premium date has passed.
 */
using System;
using System.Collections.Generic;
using Raldevel;
using Raldevel.Trades;

namespace Trades
{
    public class CTradePathDependentOptionPositionsCreator : CTradePositionsCreatorBase
    {
        #region Singelton

        private static CTradePathDependentOptionPositionsCreator Instance_;

        private CTradePathDependentOptionPositionsCreator()
            : base()
        {
        }

        public static CTradePathDependentOptionPositionsCreator Instance
        {
            get
            {
                if (Instance_ == null) Instance_ = new CTradePathDependentOptionPositionsCreator();
                return Instance_;
            }
        }

        #endregion

        /// <summary>
        /// CreatePositions depends on this check. For any other trade, the conversion there yields
        /// null and the first member access throws NullReferenceException.
        /// </summary>
        public override bool CanUse(CTrade trade, CMarketArgumentsValues args)
        {
            return trade is CTradePathDependentOption;
        }

        public override List<CPosition> CreatePositions(CTrade trade, CMarketArgumentsValues args)
        {
            List<CPosition> positions = new List<CPosition>();
            DateTime date = args.Date;
            CTradePathDependentOption pathDependentOption = (CTradePathDependentOption)(trade as CTradePathDependentOption);

            // A trade dated after args.Date yields an empty list.
            if (pathDependentOption.DateTrade <= date)
            {
                if (date >= pathDependentOption.DatePremium)
                {
                    // The amount is PremiumTotal × Sign × -1, so its sign is opposite to the
                    // trade's Sign. For example, a premium total of 5 with Sign 1 gives a currency
                    // position of -5.
                    CPositionCurrency p3 = new CPositionCurrency(pathDependentOption.CurrencyPremium,
                        pathDependentOption.PremiumTotal* pathDependentOption.Sign*-1);
                    positions.Add(p3);
                }
                if (pathDependentOption.IsExpired(date))
                {
                    // The settlement amount is CsPayment × QuantitySign in the payment currency,
                    // added instead of any option position.
                    CPositionCurrency payment = new CPositionCurrency(pathDependentOption.CurrencyPayment,
                        pathDependentOption.CsPayment * pathDependentOption.QuantitySign);
                    positions.Add(payment);
                }
                else
                {
                    CPositionPathDependentOption pathDependentOptionPosition = CreatePathDependentOptionPosition(pathDependentOption);
                    // From the premium date on, the premium is already held in the currency
                    // position added above, and the option position's PremiumRelative is set to 0.
                    if (date >= pathDependentOption.DatePremium) pathDependentOptionPosition.PremiumRelative = 0;
                    positions.Add(pathDependentOptionPosition);
                }
            }

            return positions;
        }

        /// <summary>
        /// Only Asian, barrier and lookback trades are handled, and any other path-dependent type
        /// throws ArgumentException. The checks run in this order, so a trade type deriving from
        /// one of these three maps to the first one it matches.
        /// </summary>
        private CPositionPathDependentOption CreatePathDependentOptionPosition(CTradePathDependentOption trade)
        {
            CPositionPathDependentOption p = null;
            if (trade is CTradeAsianOption)
                p = new CPositionAsianOption((CTradeAsianOption)trade);
            else if (trade is CTradeBarrierOption)
                p = new CPositionBarrierOption((CTradeBarrierOption)trade);
            else if (trade is CTradeLookbackOption)
                p = new CPositionLookbackOption((CTradeLookbackOption)trade);
            else
                throw new ArgumentException("Invalid trade type.");

            return p;
        }
    }
}
