/*
 * Singleton flow calculator named "MV" that returns a flow's market value as a boxed double.
 * Calculate unpacks date, current flag, dataset, currency, market data and log from the arguments
 * and forwards them to CalculationsFlows.CalculateFlowMv. GetMarketDataNeeded forwards the same
 * date, flag, dataset and currency to collect the keys that valuation will need.
 */
using System;
using DbObjects;
using static Raldevel.App;
using Log;

namespace Raldevel
{
    public class CFlowMvCalculator : CFlowCalculatorBase
    {
        static CFlowMvCalculator Instance_;
        private CFlowMvCalculator() : base("MV") { }

        public static CFlowMvCalculator Instance
        {
            get
            {
                if (Instance_ == null)
                    Instance_ = new CFlowMvCalculator();
                return Instance_;
            }
        }

        public override object Calculate(CFlow flow, CMarketArgumentsValues args)
        {
            // NaN is kept only if CanUse rejects the flow; the inherited CanUse accepts all flows.
            double mv = double.NaN;
            if (CanUse(flow, args))
            {
                DateTime date = args.Date;
                bool isCurrent = args.IsCurrent;
                CDataset sample = args.Dataset;
                CCurrency currency = args.Currency;
                CMarketData md = args.MarketData;
                COperationLogSimple oper_ = args.OperationLogSimple;

                // Dataset and Currency are used through their Id, so neither may be null.
                mv = App.Calculations.CalculationsFlows.CalculateFlowMv(flow, date, isCurrent, sample.Id, currency.Id, md, oper_);
            }
            return mv;
        }

        public override CMarketDataKeys GetMarketDataNeeded(CFlow flow, CMarketDataKeys keys, CMarketArgumentsValues args)
        {
            if (keys == null)
                keys = new CMarketDataKeys();

            if (CanUse(flow, args))
            {
                DateTime date = args.Date;
                bool isCurrent = args.IsCurrent;
                CDataset sample = args.Dataset;
                CCurrency currency = args.Currency;

                keys = App.Calculations.CalculationsFlows.GetMarketDataNeeded(
                    keys, flow, date, isCurrent,
                    sample.Id, currency.Id);
            }
            return keys;
        }
    }
}
