/*
 * Provides FX conversion factors and FX rate market objects. Rates come either from a fresh FX
 * rate query to App.Db.MarketService or from market data the caller supplies. The arithmetic is
 * delegated to a lazily created CFxRatesCalculations, which can be replaced through its setter. A
 * missing rate shows up as NaN, and each overload decides whether that is returned, turned into an
 * exception, or replaced by a created missing object.
 */
using System;
using BaseClasses;
using DbObjects;

namespace Raldevel.MarketData
{
	public class CFxRatesService : IFxRatesProvider
	{
		private CFxRatesCalculations FxRatesCalculations_;

        public CFxRatesService()
        {
        }

        public CFxRatesCalculations FxRatesCalculations
        {
            get 
            {
                if (FxRatesCalculations_ == null)
                    FxRatesCalculations_ = new CFxRatesCalculations();
                return FxRatesCalculations_;
            }
            set { FxRatesCalculations_ = value; }
        }
    
    #region IFxRatesRetriever Members

        /// <summary>
        /// Equal currency ids return 1 without any query. Otherwise the query is limited to one
        /// dataset and a single date, with DateFrom equal to DateTill. A NaN result goes to
        /// ThrowFxRateMissing only when throwException is set; otherwise it is returned as NaN.
        /// </summary>
        public double Convert(int datasetId, DateTime date, bool dateIsCurrent, int currencyFromId, int currencyToId, bool throwException)
        {
            if (currencyToId == currencyFromId)
                return 1;
            CMarketObjectQuery mdBuilder = App.Db.MarketService.CreateQuery(enmMarketObjectType.FxRate);
            mdBuilder.Dataset.Values = new int[] { (int)datasetId };
            mdBuilder.Date.CurrentDateOnly = dateIsCurrent;
            mdBuilder.Date.DateFrom = mdBuilder.Date.DateTill = date;
            var md = App.Db.MarketService.GetMarketData(mdBuilder);
            var fxRates = md.List;
            var result = FxRatesCalculations.Convert(fxRates, currencyFromId, currencyToId);
            if (throwException && double.IsNaN(result))
                App.ExceptionsFactory.ThrowFxRateMissing();

            return result;
        }

        /// <summary>
        /// This asks for the current rate using CKey.MaxDate as the date, and never throws, so the
        /// caller must check the result for NaN.
        /// </summary>
        public double Convert(int datasetId, int currencyFromId, int currencyToId)
        {
            var result = Convert(datasetId, CKey.MaxDate, true, currencyFromId, currencyToId, false);
            return result;
        }

        /// <summary>
        /// This works on the supplied md instead of querying. When the result is NaN and
        /// throwException is set, the NaN is replaced by the Middle of a market object that the
        /// service creates for the missing FX key.
        /// </summary>
        public double Convert(int currencyFromId, int currencyToId, DateTime date, bool isCurrent, int datasetId, CMarketData md, bool throwException)
        {
            double result = FxRatesCalculations.Convert(currencyFromId, currencyToId, date, isCurrent, datasetId, md);
            if (throwException && double.IsNaN(result))
                result = App.Db.MarketService.CreateMissingMarketObject(CMarketObjectKey.Factory.CreateFxRateKey(currencyFromId, currencyToId, date, isCurrent, datasetId)).Middle;
            return result;

        }

        public CMarketData GetMarketData(CMarketData md, CMarketDataKeys keys)
        {
            return GetMarketDataSimple(md, keys);
        }

        /// <summary>
        /// The key's AssetId is read as the source currency and its PriceCurrencyId as the target.
        /// A NaN rate either throws CMarketDataMissingException or yields null.
        /// </summary>
        public CMarketObject GetMarketObjectFxRateSimple(CMarketObjectKey key, bool throwException)
        {
            int currencyFromId = key.AssetId;
            int currencyToId = key.PriceCurrencyId;
            var midValue = Convert(key.DatasetId, key.Date, key.IsCurrent, currencyFromId, currencyToId, false);
            CMarketObject result;
            if (double.IsNaN(midValue))
            {
                if (throwException)
                    throw new CMarketDataMissingException(key);
                result = null;
            }
            else
                result = new CMarketObject(key, midValue);
            return result;
        }

        /// <summary>
        /// A null md is replaced with a new container. Every key is cast to CMarketObjectKey, and
        /// keys with no rate are skipped silently, so the result can hold fewer objects than keys.
        /// </summary>
        public CMarketData GetMarketDataSimple(CMarketData md, CMarketDataKeys keys)
        {
            if (md == null)
                md = new CMarketData();
            foreach (var key in keys.Collection)
            {
                var mo = GetMarketObjectFxRateSimple((CMarketObjectKey)key, false);
                if (mo != null)
                    md.Add(mo);
            }
            return md;

        }
        /// <summary>
        /// This overload always passes throwException true, so a missing rate never comes back as
        /// NaN here.
        /// </summary>
        public double Convert(CCurrency currencyFrom, CCurrency currencyTo, DateTime date, bool isCurrent, CDataset dataset)
        {
            double result = Convert(dataset.Id, date, isCurrent, currencyFrom.Id, currencyTo.Id, true);
            return result;
        }


    #endregion
  }
}
