/*
 * Decorator that forwards every service operation, plus Events, the missing-object factory and the
 * current-data cache, to an inner service. All state therefore lives in the wrapped service, and
 * the inherited helpers of the base class reach it through these overrides.
 */
using System;
using System.Collections.Generic;

namespace Raldevel.MarketData {
    public class CMarketServiceWrapperBase:CMarketServiceBase {
        public CMarketServiceWrapperBase(CMarketServiceBase marketService) {
            MarketService=marketService;
        }

        /// <summary>
        /// Reads and writes go to the inner service, so the wrapper's own events field is never
        /// used.
        /// </summary>
        public override CMarketServiceEvents Events {
            get{return MarketService.Events;}
            set{ MarketService.Events=value;}
        }

        public override CMarketObjectQuery CreateQuery(enmMarketObjectType type) {
            CMarketObjectQuery result=MarketService.CreateQuery(type);
            return result;
        }

        public override CMarketData GetMarketData(CMarketDataKeys keys) {
            CMarketData result=MarketService.GetMarketData(keys);
            return result;
        }

        public override CMarketData GetMarketData(CMarketObjectQuery query) {
            CMarketData result=MarketService.GetMarketData(query);
            return result;
        }
        
        public override void Add(CMarketData data,bool isCashed) {
            MarketService.Add(data,isCashed);
        }

        public override void Remove(CMarketData data,bool isCashed) {
            MarketService.Remove(data,isCashed);
        }

        public override CMissingMarketObjectFactory MissingMarketObjectFactory {
            get {return MarketService.MissingMarketObjectFactory; }
            set { MarketService.MissingMarketObjectFactory=value; }
        }

        public override CMarketDataCache CurrentMarketDataCache {
            get { return MarketService.CurrentMarketDataCache; }
            set { MarketService.CurrentMarketDataCache=value; }
        }

        /// <summary>
        /// Disposes the wrapped service through IDisposable, which applies that service's run-once
        /// guard.
        /// </summary>
        protected override void Dispose() {
            ((IDisposable)MarketService).Dispose();
        }

        private CMarketServiceBase MarketService_;

        /// <summary>
        /// Replacing this redirects all later calls, including Events, factory and cache, to the
        /// new service.
        /// </summary>
        public CMarketServiceBase MarketService {
            get { return MarketService_; }
            set { MarketService_=value; }
        }
    }
}
