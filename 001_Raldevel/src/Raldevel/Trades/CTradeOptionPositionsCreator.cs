/*
 * Turns an option trade into the positions held at a date. It adds a premium cash position once
 * the premium date is reached, and the option itself until it is exercised or expires. A date
 * before the trade date gives an empty list.
 */
using System;
using System.Collections.Generic;

namespace Raldevel.Trades
{
    public class CTradeOptionPositionsCreator : CTradePositionsCreatorBase
    {
        static CTradeOptionPositionsCreator Instance_;
        CTradeOptionPositionsCreator() : base() { }

        public static CTradeOptionPositionsCreator Instance
        {
            get
            {
                if (Instance_ == null)
                    Instance_ = new CTradeOptionPositionsCreator();
                return Instance_;
            }
        }

        public override bool CanUse(CTrade trade, CMarketArgumentsValues args)
        {
            // Matches the exact type only, so subclasses of CTradeOption are not accepted here.
            return (trade.GetType() == typeof(CTradeOption));
        }

        public override List<CPosition> CreatePositions(CTrade trade, CMarketArgumentsValues args)
        {
            List<CPosition> positions = new List<CPosition>();
            DateTime date = args.Date;

            CTradeOption option = (CTradeOption)trade;
            if (option.DateTrade <= date)
            {
                if (date >= option.DatePremium)
                {
                    // Amount is PremiumTotal times Sign times -1; a premium of 500 with Sign 1
                    // gives -500.
                    CPositionCurrency positionPremium = new CPositionCurrency(option.CurrencyPremium, option.PremiumTotal * option.Sign * -1);
                    positions.Add(positionPremium);
                }

                if (!option.IsExercisedOrExpired(date))
                {
                    CPositionVanillaOption positionOption = new CPositionVanillaOption(option);
                    if (date >= option.DatePremium)
                        positionOption.PremiumRelative = 0;

                    positions.Add(positionOption);
                }
            }

            return positions;
        }
    }
}
