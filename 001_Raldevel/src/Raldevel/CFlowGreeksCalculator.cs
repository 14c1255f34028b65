/*
 * Singleton flow calculator named "Greeks" that unpacks the market arguments and forwards them to
 * the app's greek calculation for a single flow. Its market-data request goes to the same
 * flow-level key collector that the MV calculator uses.
 */
using System;
using DbObjects;
using static Raldevel.App;
using Log;

namespace Raldevel
{
    public class CFlowGreeksCalculator : CFlowCalculatorBase
    {
        /// <summary>
        /// Created on first access through Instance; the private constructor keeps it the only
        /// instance this class makes.
        /// </summary>
        static CFlowGreeksCalculator Instance_;
        private CFlowGreeksCalculator() : base("Greeks") { }

        public static CFlowGreeksCalculator Instance
        {
            get
            {
                if (Instance_ == null)
                    Instance_ = new CFlowGreeksCalculator();
                return Instance_;
            }
        }

        public override object Calculate(CFlow flow, CMarketArgumentsValues args)
        {
            double sens = double.NaN;
            // NaN stays the result only when CanUse rejects the flow, and the inherited CanUse
            // accepts all flows.
            if (CanUse(flow, args))
            {
                CGreekVariable gv = args.GreekVariable;
                DateTime date = args.Date;
                bool isCurrent = args.IsCurrent;
                CDataset sample = args.Dataset;
                CCurrency currency = args.Currency;
                CMarketData md = args.MarketData;
                COperationLogSimple oper_ = args.OperationLogSimple;

                // Dataset and Currency are passed by Id, so both must be set on args before
                // calling.
                sens = App.Calculations.CalculationsGreeks.CalculateFlowGreek(gv, flow, date, isCurrent, sample.Id, currency.Id, md, oper_);
            }

            return sens;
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

                // The returned set replaces keys, so callers must use the return value rather than
                // the set they passed.
                keys = App.Calculations.CalculationsFlows.GetMarketDataNeeded(
                    keys, flow, date, isCurrent,
                    sample.Id, currency.Id);
            }

            return keys;
        }
    }
}
