/*
 * Composite trade calculator that delegates to the first calculator in its list that accepts the
 * trade. Use, calculation and market-data collection all follow the same first-match rule, so list
 * order decides which calculator wins when several accept a trade.
 */
using System.Collections.Generic;
using Raldevel.Trades;

namespace Raldevel
{
    public class CTradeCalculatorSelector : CTradeCalculatorBase
    {
        public CTradeCalculatorSelector(string functionName) : base(functionName) { }

        private List<CTradeCalculatorBase> Calculators_;
        public List<CTradeCalculatorBase> Calculators
        {
            get
            {
                if (Calculators_ == null)
                    Calculators_ = new List<CTradeCalculatorBase>();
                return Calculators_;
            }
        }

        /// <summary>
        /// An empty list, or one in which no calculator accepts the trade, gives false.
        /// </summary>
        public override bool CanUse(CTrade trade, CMarketArgumentsValues args)
        {
            bool canUse = false;
            foreach (CTradeCalculatorBase calculator in Calculators)
                if (calculator.CanUse(trade, args))
                {
                    canUse = true;
                    break;
                }

            return canUse;
        }

        public override object Calculate(CTrade trade, CMarketArgumentsValues args)
        {
            // Stays null when no calculator accepts the trade, so callers get null rather than a
            // number.
            object result = null;
            foreach (CTradeCalculatorBase calculator in Calculators)
                if (calculator.CanUse(trade, args))
                {
                    result = calculator.Calculate(trade, args);
                    break;
                }

            return result;
        }

        public override CMarketDataKeys GetMarketDataNeeded(CTrade trade, CMarketDataKeys keys, CMarketArgumentsValues args)
        {
            if (keys == null)
                keys = new CMarketDataKeys();

            // With no match, the keys passed in (or a new empty set) are returned unchanged.
            foreach (CTradeCalculatorBase calculator in Calculators)
                if (calculator.CanUse(trade, args))
                {
                    keys = calculator.GetMarketDataNeeded(trade, keys, args);
                    break;
                }

            return keys;
        }
    }
}
