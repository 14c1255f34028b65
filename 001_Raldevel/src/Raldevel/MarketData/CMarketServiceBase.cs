/*
 * Abstract market data service that subclasses implement by supplying query creation, retrieval by
 * keys or by query, and add/remove. On top of those it offers single-object lookups, lazily
 * created events, a replaceable cache, and an optional factory for placeholder objects when data
 * is missing. It also forward-fills gaps in a daily quote series by reading and writing through
 * App.Db.MarketService, and guards disposal so that it runs once.
 */
using System;
using DbObjects;
using DbCollection;
using Raldevel.Utils;

namespace Raldevel.MarketData {
    public abstract class CMarketServiceBase:IDisposable {
        protected CMarketServiceBase() {
        }

        private CMarketServiceEvents Events_;

        public abstract CMarketObjectQuery CreateQuery(enmMarketObjectType type);

        public abstract CMarketData GetMarketData(CMarketDataKeys keys);

        public abstract CMarketData GetMarketData(CMarketObjectQuery query);

        /// <summary>
        /// Wraps the key in a one-element key set, fetches it and looks it up in the result, so
        /// behaviour on a missing key is whatever CMarketData.GetMarketObject does;
        /// GetMarketObjectOrNull uses the null-returning lookup instead.
        /// </summary>
        public CMarketObject GetMarketObject(CMarketObjectKey key) {
            CMarketDataKeys keys=new CMarketDataKeys(new CMarketObjectKey[] { key });
            CMarketData data=GetMarketData(keys);
            CMarketObject result=data.GetMarketObject(key);
            return result;
        }

        public CMarketObject GetMarketObjectOrNull(CMarketObjectKey key) {
            CMarketDataKeys keys = new CMarketDataKeys(new CMarketObjectKey[] { key });
            CMarketData data = GetMarketData(keys);
            CMarketObject result = data.GetMarketObjectOrNull(key);
            return result;
        }

        public CMarketObject GetVolatility(CAsset asset,DateTime date,bool isCurrent,CDataset dataset) {
            CMarketObjectKey key=CMarketObjectKeyFactory.Instance.CreateVolatilityKey(asset.Id,date,isCurrent,dataset.Id);
            CMarketObject result=GetMarketObject(key);
            return result;
        }

        public CMarketObject GetPercent(CCurrency currency,DateTime date,bool isCurrent,CDataset dataset) {
            CMarketObjectKey key=CMarketObjectKeyFactory.Instance.CreatePercentKey(currency.Id,date,isCurrent,dataset.Id);
            CMarketObject result=GetMarketObject(key);
            return result;
        }

        public abstract void Add(CMarketData data,bool isCashed);
        /// <summary>
        /// Adds with isCashed set to false.
        /// </summary>
        public void Add(CMarketData data) {
            Add(data,false);
        }

        public abstract void Remove(CMarketData data,bool isCashed);
        public void Remove(CMarketData data) {
            Remove(data,false);
        }

        /// <summary>
        /// Virtual so that wrappers and collections can share one events object across services.
        /// </summary>
        public virtual CMarketServiceEvents Events {
            get {
                if(Events_==null)Events_=new CMarketServiceEvents(this);
                return Events_;
            }
            set { Events_=value; }
        }

        #region Missing Market Data

        /// <summary>
        /// With a factory set, a placeholder object is created; without one, the exceptions factory
        /// is asked to throw a missing-data error for the key, and the null result is reached only
        /// if it does not throw.
        /// </summary>
        public CMarketObject CreateMissingMarketObject(CMarketObjectKey key) {
            CMarketObject result=null;
            if(MissingMarketObjectFactory!=null) result=MissingMarketObjectFactory.CreateMarketObject(key);
            else {
                App.ExceptionsFactory.ThrowMarketDataMissing(new CMarketObjectKey[] {key});
            }
            return result;
        }

        CMissingMarketObjectFactory MissingMarketObjectFactory_;

        public virtual CMissingMarketObjectFactory MissingMarketObjectFactory  {
            get { return MissingMarketObjectFactory_; }
            set { MissingMarketObjectFactory_=value; }
        }

        /// <summary>
        /// Setting true creates a fresh factory only when none is set; setting false clears it.
        /// </summary>
        public bool UseMissingMarketObjectFactory {
            get {
                return MissingMarketObjectFactory!=null;
            }
            set {
                if(value!=UseMissingMarketObjectFactory) {
                    if(value){ MissingMarketObjectFactory=new CMissingMarketObjectFactory(); }
                    else { MissingMarketObjectFactory=null; }
                }
            }
        }

        #endregion

        #region Current market data cache

        CMarketDataCache CurrentMarketDataCache_;

        public virtual CMarketDataCache CurrentMarketDataCache {
            get {
                if(CurrentMarketDataCache_==null) CurrentMarketDataCache_=new CMarketDataCache(this);
                return CurrentMarketDataCache_;
            }
            set { CurrentMarketDataCache_=value; }
        }

        #endregion

        #region Copy current market data to history

        /// <summary>
        /// Loads every stored quote for the key's asset, price currency and dataset between the two
        /// dates, then walks day by day; a day with no quote gets a clone of the last known quote
        /// re-keyed to that day. With quotes on Monday and Thursday, Tuesday and Wednesday receive
        /// Monday's values, while days before the first quote stay empty.
        /// </summary>
        public void FillMissingMarketData(CMarketObjectKey key,DateTime dateFrom,DateTime dateTill) {
            CMarketObjectQuery query=App.Db.MarketService.CreateQuery(key.MarketObjectType);
            query.Asset.Select(key.Asset);
            query.PriceCurrency.Select(key.PriceCurrency);
            query.Dataset.Select(key.Dataset);
            query.Date.DateFrom=dateFrom;
            query.Date.DateTill=dateTill;
            // The full history range is needed, not only the current quote.
            query.Date.CurrentDateOnly=false;
            CMarketData md=App.Db.MarketService.GetMarketData(query);
            DateTime date=dateFrom;
            // The cloned key is reused as a probe, and a separate clone is assigned to each filled
            // quote so that later date changes do not alter it.
            CMarketObjectKey newKey=(CMarketObjectKey)key.Clone();
            CMarketObject lastQuote=null;
            for(;date<=dateTill;date=date.AddDays(1)) {
                newKey.Date=date;
                CMarketObject quote = md.GetMarketObjectOrNull(newKey);
                if(quote==null) {
                    if(lastQuote!=null) {
                        quote=(CMarketObject)lastQuote.Clone();
                        quote.Key=(CMarketObjectKey)newKey.Clone();
                        md.Add(quote);
                    }
                } else lastQuote=quote;
            }
            // Existing and filled quotes are written back together through App.Db.MarketService,
            // not through this instance.
            App.Db.MarketService.Add(md);
        }

        public void FillMissingMarketData(enmMarketObjectType marketObjectType,string assetName,string priceCurrencyName,string datasetName,DateTime dateFrom,DateTime dateTill) {
            CMarketObjectKey key=CMarketObjectKeyFactory.Instance.CreateMarketObjectKey(marketObjectType,assetName,priceCurrencyName,datasetName,DateTime.Today,false);
            FillMissingMarketData(key,dateFrom,dateTill);
        }

        public void FillMissingMarketDataForUsdRurFxRate(string datasetName) {
            // Covers a fixed start date up to today.
            FillMissingMarketData(enmMarketObjectType.FxRate,"USD","RUR",datasetName,new DateTime(2000,01,1),DateTime.Today);
        }

        #endregion

        private bool IsDisposed_=false;

        #region IDisposable Members

        /// <summary>
        /// Runs the virtual Dispose only while the flag is unset.
        /// </summary>
        void IDisposable.Dispose() {
            if(IsDisposed_==false) {
                Dispose();
                GC.SuppressFinalize(this);
            }
        }

        protected virtual void Dispose() {
            IsDisposed_ = true;
        }
        #endregion
    }
}
