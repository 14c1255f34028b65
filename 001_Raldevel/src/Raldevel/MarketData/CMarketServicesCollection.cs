/*
 * Composite market service that routes work to child services by market object type. Map assigns
 * each type to one service and is used to split keys and data by service; reads by query go to
 * every service in Services. The Events, missing-object factory and cache setters push the same
 * object into every child, and AddMarketService copies the current ones into a new child.
 */
using System;
using System.Collections.Generic;

namespace Raldevel.MarketData {
    public class CMarketServicesCollection:CMarketServiceBase {
        public CMarketServicesCollection() {
        }

        private List<CMarketServiceBase> Services_;
        private Dictionary<enmMarketObjectType,CMarketServiceBase> Map_;

        /// <summary>
        /// Setting Events here also assigns it to every registered service, so all children raise
        /// events on one object.
        /// </summary>
        public override CMarketServiceEvents Events {
            get {return base.Events;}
            set {
                base.Events=value;
                foreach(CMarketServiceBase service in Services) service.Events=value;
            }
        }

        public override CMarketObjectQuery CreateQuery(enmMarketObjectType type) {
            // Dictionary lookup throws KeyNotFoundException for an unmapped type.
            CMarketServiceBase service=Map[type];
            CMarketObjectQuery result=service.CreateQuery(type);
            return result;
        }

        /// <summary>
        /// The first service's result object is reused and the others' data is added into it; with
        /// no keys an empty CMarketData is returned.
        /// </summary>
        public override CMarketData GetMarketData(CMarketDataKeys keys) {
            Dictionary<CMarketServiceBase,CMarketDataKeys> splitKeys=SplitMarketDataKeys(keys);
            CMarketData result=null;
            foreach(CMarketServiceBase service in splitKeys.Keys){
                CMarketDataKeys keysPart=splitKeys[service];
                CMarketData data=service.GetMarketData(keysPart);
                if(result==null)result=data;
                else result.Add(data);
            }
            if(result==null) result=new CMarketData();
            return result;
        }

        /// <summary>
        /// Every service in Services is asked, whether or not it is mapped to the query's type.
        /// </summary>
        public override CMarketData GetMarketData(CMarketObjectQuery query) {
            CMarketData result=new CMarketData();
            foreach(CMarketServiceBase service in Services) {
                CMarketData data=service.GetMarketData(query);
                result.Add(data);
            }
            return result;
        }

        /// <summary>
        /// Each service receives only the objects whose type maps to it.
        /// </summary>
        public override void Add(CMarketData data, bool isCashed) {
            Dictionary<CMarketServiceBase,CMarketData> splittedData=SplitMarketData(data);
            foreach(CMarketServiceBase service in splittedData.Keys){
                CMarketData md=splittedData[service];
                service.Add(md,isCashed);
            }
        }

        public override void Remove(CMarketData data,bool isCashed) {
            Dictionary<CMarketServiceBase,CMarketData> splittedData=SplitMarketData(data);
            foreach(CMarketServiceBase service in splittedData.Keys) {
                CMarketData md = splittedData[service];
                service.Remove(md,isCashed);
            }
		}
        
        public override CMissingMarketObjectFactory MissingMarketObjectFactory {
            get {return base.MissingMarketObjectFactory;}
            set {
                base.MissingMarketObjectFactory =value;
                foreach(CMarketServiceBase service in Services) service.MissingMarketObjectFactory=value;
            }
        }

        public override CMarketDataCache CurrentMarketDataCache {
            get {return base.CurrentMarketDataCache;}
            set {
                base.CurrentMarketDataCache =value;
                foreach(CMarketServiceBase service in Services) service.CurrentMarketDataCache=value;
            }
        }

        /// <summary>
        /// Base disposal runs first, then every child service is disposed.
        /// </summary>
        protected override void Dispose() {
            base.Dispose();
            foreach(IDisposable disp in Services) disp.Dispose();
        }

        public List<CMarketServiceBase> Services {
            get {
                if(Services_==null) Services_=new List<CMarketServiceBase>();
                return Services_;
            }
        }

        public Dictionary<enmMarketObjectType,CMarketServiceBase> Map {
            get {
                if(Map_==null)Map_=new Dictionary<enmMarketObjectType,CMarketServiceBase>();
                return Map_;
            }
        }

        /// <summary>
        /// Map.Add throws ArgumentException if a type is already mapped. The new service then takes
        /// on this collection's events, factory and cache.
        /// </summary>
        public void AddMarketService(CMarketServiceBase service,params enmMarketObjectType[] types) {
            Services.Add(service);
            foreach(enmMarketObjectType type in types) Map.Add(type,service);
            service.Events=this.Events;
            service.MissingMarketObjectFactory = MissingMarketObjectFactory;
            service.CurrentMarketDataCache=CurrentMarketDataCache;
        }

        public void RemoveMarketService(CMarketServiceBase service) {
            Services.Remove(service);
            // The keys are copied first because a Dictionary cannot be changed while it is being
            // enumerated.
            System.Collections.ArrayList list=new System.Collections.ArrayList(Map.Keys);
            foreach(enmMarketObjectType type in list)  if(Map[type]==service) Map.Remove(type);
        }

        /// <summary>
        /// Groups keys by the service mapped to their type; a key of an unmapped type throws
        /// KeyNotFoundException.
        /// </summary>
        public Dictionary<CMarketServiceBase, CMarketDataKeys> SplitMarketDataKeys(CMarketDataKeys keys) {
            Dictionary<CMarketServiceBase,CMarketDataKeys> result=new Dictionary<CMarketServiceBase,CMarketDataKeys>();
            foreach(CMarketObjectKey key in keys.Collection){
                CMarketServiceBase service=Map[key.MarketObjectType];
                if(result.ContainsKey(service))result[service].Add(key);
                else{
                    CMarketDataKeys md=new CMarketDataKeys();
                    result.Add(service,md);
                    md.Add(key);
                }
            }
            return result;
        }

        /// <summary>
        /// Same grouping as SplitMarketDataKeys, applied to the market objects themselves.
        /// </summary>
        public Dictionary<CMarketServiceBase, CMarketData> SplitMarketData(CMarketData data) {
            Dictionary<CMarketServiceBase,CMarketData> result=new Dictionary<CMarketServiceBase,CMarketData>();
            foreach(CMarketObjectKey key in data.Dictionary.Keys){
                CMarketData md=null;
                CMarketObject mo=data.GetMarketObject(key);
                CMarketServiceBase service=Map[key.MarketObjectType];
                if(result.ContainsKey(service)) md=result[service];
                else {
                    md=new CMarketData();
                    result.Add(service,md);
                }
                md.Add(mo);
            }
            return result;
        }

    }
}
