/*
 * Base helper for flow market-value calculations. It passes forward-flow checks and rate lookups
 * to the CCalculations singleton. It also converts a value into the valuation currency and logs
 * each step of the conversion.
 */
using System;
using System.Text;
using DbObjects;
using BaseClasses;
using DbCollection;

namespace Raldevel
{
    public class CFlowMv
    {
        public CFlowMv()
        {
        }

        protected bool IsForwardFlow(DateTime dateCurrent, bool isCurrent, CFlow flow)
        {
            return CCalculations.Instance.IsForwardFlow(dateCurrent, isCurrent, flow);
        }

        public double ConvertIfNeeded(double sum, int currencyId, DateTime date, bool isCurrent,
            int datasetId, int valuationCurrencyId, CMarketData md, Log.COperationLogSimple opl)
        {
            double value = sum;
            CCurrency posCurrency = App.Db.Caches.GetCurrency(currencyId);
            CCurrency mvCurrency = App.Db.Caches.GetCurrency(valuationCurrencyId);
            // Converts only when the currency ids differ; equal ids return sum unchanged with
            // nothing logged. Example: sum 100 at rate 0.5 gives 50, and the last log line divides
            // back to show 100 * 0.5 = 50.
            if (currencyId != valuationCurrencyId)
            {
                double rate = App.Db.FxRatesService.Convert(currencyId, valuationCurrencyId, date, isCurrent, datasetId, md, true);
                value *= rate;
                opl.Add("Converting to {0}.", mvCurrency);
                opl.Add("{0}/{1} FX rate = {2}", posCurrency, mvCurrency, rate);
                opl.Add("{1}/{0} FX rate = {2}", mvCurrency, posCurrency, 1 / rate);
                opl.Add("Value in {0} * {1}/{2} FX Rate = {3} * {4} = {5}", mvCurrency, posCurrency, mvCurrency, value / rate, rate, value);
            }
            return value;
        }

        public Raldevel.Curves.IRate GetRate(CMarketObjectKey percentKey, CMarketData marketData)
        {
            Raldevel.Curves.IRate rate = CCalculations.Instance.GetRate(percentKey, marketData);
            return rate;
        }
    }
}
