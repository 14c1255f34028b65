/*
 * Values an option on a currency. Calculate reads the pricing rate, the dealing rate of the
 * option's currency, the spot FX rate against the strike currency and a volatility from market
 * data. It then prices the option with the inherited calculation and converts the result into the
 * valuation currency. GetMarketDataNeededForNotExpiredOption lists the market data keys to fetch,
 * so its keys must match the ones Calculate reads.
 */
using System;
using DbObjects;
using Log;
using Raldevel.Curves;

namespace Raldevel
{
    public class CFxOptionFlowMv : CSecurityOptionFlowMv
	{
		// properties
        // implementation
		public CFxOptionFlowMv()
		{
		}
        public override double Calculate(COptionFlow optionFlow, DateTime date, bool isCurrent, int datasetId, int valuationCurrencyId, CMarketData md, COperationLogSimple opl)
        {
                // Normalizes the date first, so every key below is built for the same date.
                date = CDateCurrent.GetDate(date);

                // The cast throws InvalidCastException when the option's asset is not a currency.
                CCurrency _curr = (CCurrency)(optionFlow.Asset);
                int _lcId = _curr.Id;
                int _lcpId = _curr.CurrencyPricingId;

                CMarketObjectKey _percentKey;
                _percentKey = GetNeededPercent(optionFlow, date, isCurrent, datasetId);
                IRate _pricingRate = GetRate(_percentKey, md);
                
                CMarketObjectKey _percentDealingKey;
                _percentDealingKey = GetNeededPercentDealing(optionFlow, date, isCurrent, datasetId);
                IRate _dealingRate = GetRate(_percentDealingKey, md);

                //Price
                CMarketObjectKey _priceKey;
                _priceKey = GetNeededPrice(optionFlow, date, isCurrent, datasetId);
                double _price;
                // Uses the middle of the quoted FX rate as the current price.
                _price = md.GetMarketObject(_priceKey).Middle;                

                CMarketObjectKey _volatilityKey;
                _volatilityKey = GetNeededVolatility(optionFlow, date, isCurrent, datasetId);
                CMarketObject _volatilityLocalCurrency = md.GetMarketObject(_volatilityKey);

                // The volatility is looked up from date, expiry, spot and strike rather than taken
                // as one figure.
                double _volatility = GetVolatility(_volatilityLocalCurrency, date, optionFlow.DateExpiry, _price, optionFlow.Strike, opl);
                double _result = Calculate(optionFlow, date, _price, _volatility, _pricingRate, _dealingRate,opl);

                // Converts the result from the pricing currency of the option's currency into
                // valuationCurrencyId.
                _result = ConvertIfNeeded(_result, _lcpId, date, isCurrent, datasetId, valuationCurrencyId, md, opl);
                

                return _result;
            }

        //Price Key
        public override CMarketObjectKey GetNeededPrice(COptionFlow flow, DateTime date, bool isCurrent, int datasetId)
        {
            // The spot key pairs the option's asset currency with its strike currency.
            CMarketObjectKey _marketObjectKey = CMarketObjectKey.Factory.CreateFxRateKey(flow.Asset.Id, flow.StrikeCurrency.Id, date, isCurrent, datasetId);

            return _marketObjectKey;
        }
        public CMarketObjectKey GetNeededPercentDealing(COptionFlow flow, DateTime date, bool isCurrent, int datasetId)
        {
            // The dealing rate is the percent key of the option's asset currency. The pricing rate
            // comes from the inherited GetNeededPercent.
            CMarketObjectKey _marketObjectKey = CMarketObjectKey.Factory.CreatePercentKey(flow.Asset.Id, date, isCurrent, datasetId);

            return _marketObjectKey;
        }
        protected override CMarketDataKeys GetMarketDataNeededForNotExpiredOption(CMarketDataKeys keys, COptionFlow flow, DateTime date, bool isCurrent, int datasetId, int valuationCurrencyId)
        {
            keys.Add(GetNeededPrice(flow, date, isCurrent, datasetId));
            keys.Add(GetNeededPercent(flow, date, isCurrent, datasetId));
            keys.Add(GetNeededPercentDealing(flow, date, isCurrent, datasetId));
            keys.Add(GetNeededVolatility(flow, date, isCurrent, datasetId));
            // Also requests the FX rate that ConvertIfNeeded uses to move the value into the
            // valuation currency.
            keys.Add(GetNeededFxRateForMvConversion(flow, date, isCurrent, datasetId, valuationCurrencyId));
            return keys;
        }
		

       
	}
}
