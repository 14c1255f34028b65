/*
 * Values options on non-currency assets and lists the market data keys that valuation needs.
 * Calculate reads the underlying's price and converts it into the strike currency. It then takes a
 * rate curve and volatility keyed by the strike currency and prices the option with the shared
 * COptionFlowMv formula. The result goes back to the asset's pricing currency and then on to the
 * valuation currency. The same key builders serve GetMarketDataNeeded, which requests the data,
 * and Calculate, which reads it, so both use identical keys. The simple variant first swaps the
 * flow for one built in the asset's pricing currency and treats that currency as the strike
 * currency.
 */
using System;
using System.Text;
using DbObjects;
using DbCollection;
using BaseClasses;

namespace Raldevel
{
    public class CSecurityOptionFlowMv : COptionFlowMv
    {
        public CSecurityOptionFlowMv()
        { }

        public override double Calculate(COptionFlow optionFlow, DateTime date, bool isCurrent, int datasetId,
            int valuationCurrencyId, CMarketData md, Log.COperationLogSimple opl)
        {
            // The date is normalized before any key is built, the same way GetMarketDataNeeded
            // does, so the keys match those requested earlier.
            date = CDateCurrent.GetDate(date);
            CAsset underlying = optionFlow.Asset;
            int underlyingId = underlying.Id;
            int baseCurrencyId = underlying.CurrencyPricingId;
            CMarketObjectKey percentKey = GetNeededPercent(optionFlow, date, isCurrent, datasetId);
            Raldevel.Curves.IRate rate = GetRate(percentKey, md);
            CMarketObjectKey priceKey = GetNeededPrice(optionFlow, date, isCurrent, datasetId);
            CMarketObject mo = md.GetMarketObject(priceKey);
            double price = mo.Middle;
            // The price moves from the asset's pricing currency into the strike currency so it is
            // comparable with the strike: price 200 at rate 0.5 becomes 100.
            double rateConversion = App.Db.FxRatesService.Convert(optionFlow.Asset.CurrencyPricingId,
                optionFlow.StrikeCurrency.Id, date, isCurrent, datasetId, md, true);
            price *= rateConversion;
            CMarketObjectKey volatilityKey = GetNeededVolatility(optionFlow, date, isCurrent, datasetId);
            CMarketObject mov = md.GetMarketObject(volatilityKey);
            double volatility = GetVolatility(mov, date, optionFlow.DateExpiry, price, optionFlow.Strike, opl);
            // The dealing rate is fixed at zero for security options.
            double value = Calculate(optionFlow, date, price, volatility, rate, new Raldevel.Curves.CRate(0), opl);
            // Dividing by the same rate returns the value to the asset's pricing currency: a
            // premium of 10 at rate 0.5 becomes 20 before ConvertIfNeeded takes it to the
            // valuation currency.
            value /= rateConversion;
            value = ConvertIfNeeded(value, baseCurrencyId, date, isCurrent, datasetId, valuationCurrencyId, md, opl);
            return value;
        }

        protected double GetVolatility(CMarketObject mo, DateTime dateCurrent, DateTime dateExpiry, double priceCurrent,
            double strike, Log.COperationLogSimple opl)
        {
            double volatility = CCalculations.Instance.GetVolatility(mo, dateCurrent, dateExpiry, priceCurrent, strike, opl);
            return volatility;
        }

        public virtual CMarketObjectKey GetNeededPrice(COptionFlow flow, DateTime date, bool isCurrent, int datasetId)
        {
            CMarketObjectKey key = CMarketObjectKey.Factory.CreatePriceKey(flow.Asset.Id, date, isCurrent, datasetId);
            return key;
        }

        public CMarketObjectKey GetNeededPercent(COptionFlow flow, DateTime date, bool isCurrent, int datasetId)
        {
            CMarketObjectKey key = CMarketObjectKey.Factory.CreatePercentKey(GetStrikeCurrencyId(flow), date, isCurrent, datasetId);
            return key;
        }

        public CMarketObjectKey GetNeededVolatility(COptionFlow flow, DateTime date, bool isCurrent, int datasetId)
        {
            CMarketObjectKey key = CMarketObjectKey.Factory.CreateVolatilityKey(flow.Asset.Id,
                GetStrikeCurrencyId(flow), date, isCurrent, datasetId);
            return key;
        }

        public CMarketObjectKey GetNeededFxRate(COptionFlow flow, DateTime date, bool isCurrent, int datasetId)
        {
            CMarketObjectKey key = null;
            // No key is needed when the asset is priced in the strike currency; in
            // CSecurityOptionFlowMvSimple, GetStrikeCurrencyId returns that pricing currency, so
            // this stays null there.
            if (flow.Asset.CurrencyPricingId != GetStrikeCurrencyId(flow))
                key = CMarketObjectKey.Factory.CreateFxRateKey(flow.Asset.CurrencyPricingId, flow.StrikeCurrency.Id,
                date, isCurrent, datasetId);
            return key;
        }

        public override CMarketDataKeys GetMarketDataNeeded(CMarketDataKeys keys, COptionFlow flow, DateTime date,
            bool isCurrent, int datasetId, int valuationCurrencyId)
        {
            // A null collection is replaced by a new one, so callers can start a request without
            // creating it.
            if (keys == null)
                keys = new CMarketDataKeys();
            date = CDateCurrent.GetDate(date);
            // Expired options add no keys, and the collection comes back as it was passed in.
            bool isExpired = flow.HasExpired(date);
            if (!isExpired)
            {
                GetMarketDataNeededForNotExpiredOption(keys, flow, date, isCurrent, datasetId, valuationCurrencyId);
            }
            return keys;
        }

        protected virtual CMarketDataKeys GetMarketDataNeededForNotExpiredOption(CMarketDataKeys keys, COptionFlow flow,
            DateTime date, bool isCurrent, int datasetId, int valuationCurrencyId)
        {
            keys.Add(GetNeededPrice(flow, date, isCurrent, datasetId));
            keys.Add(GetNeededPercent(flow, date, isCurrent, datasetId));
            keys.Add(GetNeededVolatility(flow, date, isCurrent, datasetId));
            keys.Add(GetNeededFxRate(flow, date, isCurrent, datasetId)); // Between flow underlying asset and flow currency of strike
            keys.Add(GetNeededFxRateForMvConversion(flow, date, isCurrent, datasetId, valuationCurrencyId)); // Between flow currency and portfolio valuation currency. May be null.
            return keys;
        }

        protected CMarketObjectKey GetNeededFxRateForMvConversion(COptionFlow flow, DateTime date, bool isCurrent, int datasetId,
            int valuationCurrencyId)
        {
            CMarketObjectKey key = null;
            int flowCurrencyId = flow.Asset.CurrencyPricingId;
            // The key runs from the valuation currency to the asset's pricing currency and is left
            // null when the two are the same.
            if (valuationCurrencyId != flowCurrencyId)
                key = CMarketObjectKey.Factory.CreateFxRateKey(valuationCurrencyId, flowCurrencyId, date, isCurrent, datasetId);
            return key;
        }

        /// <summary>
        /// Percent and volatility keys use this id; the base version takes the flow's strike
        /// currency.
        /// </summary>
        protected virtual int GetStrikeCurrencyId(COptionFlow optionFlow)
        {
            int currencyId = optionFlow.StrikeCurrency.Id;
            return currencyId;
        }
    }

    public class CSecurityOptionFlowMvSimple : CSecurityOptionFlowMv
    {
        public CSecurityOptionFlowMvSimple()
        { }

        public override double Calculate(COptionFlow optionFlow, DateTime date, bool isCurrent, int datasetId,
            int valuationCurrencyId, CMarketData md, Log.COperationLogSimple opl)
        {
            // The flow is swapped for the one CreateEqualOptionFlow builds in the asset's pricing
            // currency, and every later step, including the base conversions, works on that flow.
            optionFlow = CPortfolioTransformations.Instance.CreateEqualOptionFlow(
                optionFlow, optionFlow.Asset.CurrencyPricing, date, isCurrent,
                App.Db.Caches.GetDataset(datasetId), md);
            double value = base.Calculate(optionFlow, date, isCurrent, datasetId, valuationCurrencyId, md, opl);
            return value;
        }

        /// <summary>
        /// Forces the asset's pricing currency as the strike currency for the rate, volatility and
        /// FX key lookups.
        /// </summary>
        protected override int GetStrikeCurrencyId(COptionFlow optionFlow)
        {
            int currencyId = optionFlow.Asset.CurrencyPricingId;
            return currencyId;
        }
    }
}
