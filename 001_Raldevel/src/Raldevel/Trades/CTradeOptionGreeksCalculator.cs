/*
 * Singleton trade calculator that applies the flow greeks calculator to option trades. CanUse
 * accepts CTradeOption and any subclass, and the protected constructor lets subclasses reuse this
 * setup.
 */
using DbObjects;

namespace Raldevel.Trades
{
    public class CTradeOptionGreeksCalculator : CTradeCalculatorFlow
    {
        static CTradeOptionGreeksCalculator Instance_;
        protected CTradeOptionGreeksCalculator() : base(CFlowGreeksCalculator.Instance) { }

        public static CTradeOptionGreeksCalculator Instance
        {
            get
            {
                if (Instance_ == null)
                    Instance_ = new CTradeOptionGreeksCalculator();
                return Instance_;
            }
        }

        public override bool CanUse(CTrade trade, CMarketArgumentsValues args)
        {
            return trade is CTradeOption;
        }
    }
}
