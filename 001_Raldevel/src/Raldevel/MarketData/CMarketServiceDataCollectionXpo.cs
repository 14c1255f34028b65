/*
 * Market service backed by an XPO data collection, where CMarketDataTypeInfo turns market object
 * keys into collection queries and supplies the query type. Reads collect the matching persistent
 * objects into a CMarketData. Writes look up each object by key, update Bid/Ask on existing rows
 * or queue new ones, then write each batch in one range call and raise the matching event.
 */
using System.Collections.Generic;
using Xpo = DevExpress.Xpo;
using DbObjects;
using DbCollection;

namespace Raldevel.MarketData {
    public class CMarketServiceDataCollectionXpo:CMarketServiceBase {
        public CMarketServiceDataCollectionXpo(CDataCollectionXpo collection) {
            Collection_=collection;
            // Type info is resolved from the collection's object type and drives every
            // key-to-query translation below.
            TypeInfo_=CMarketDataManager.Instance.GetTypeInfo(collection.ObjectType);
		}

        private CDataCollectionXpo Collection_;
        private CMarketDataTypeInfo TypeInfo_;

        public CDataCollectionXpo Collection { get { return Collection_; } }
        public CMarketDataTypeInfo TypeInfo { get { return TypeInfo_; } }
        
        /// <summary>
        /// The type argument is ignored; the query comes from the collection's type info.
        /// </summary>
        public override CMarketObjectQuery CreateQuery(enmMarketObjectType type) {
            CMarketObjectQuery result=TypeInfo.CreateMarketObjectQuery();
            return result;
        }

        public override CMarketData GetMarketData(CMarketDataKeys keys) {
            CMarketData result=new CMarketData();
            foreach(CMarketObjectKey key in keys.Collection) {
                object query=TypeInfo.GetKeyQuery(key);
                // Keys the type info cannot translate give null and are skipped.
                if(query!=null) {
                    System.Collections.IList objects=((CDataCollectionBase)Collection).GetList(query);
                    foreach(CMarketObject obj in objects) result.Add(obj);
                }
            }
            return result;
		}

        public override CMarketData GetMarketData(CMarketObjectQuery query) {
            CMarketData result=new CMarketData();
            // Only XPO queries are run; any other query type yields an empty result.
            if(query is CMarketObjectQueryXpo){
                System.Collections.IList objects=((CDataCollectionBase)Collection).GetList(query);
                foreach(CMarketObject obj in objects)result.Add(obj);
            }
            return result;
        }

        public override void Add(CMarketData data,bool isCashed) {
            System.Collections.ArrayList added=new System.Collections.ArrayList();
            System.Collections.ArrayList updated=new System.Collections.ArrayList();
            foreach(CMarketObject mo in data.Dictionary.Values){
                object query=TypeInfo.GetKeyQuery(mo.Key);
                if(query!=null) {
                    CMarketObject found=(CMarketObject)Collection.GetFirstObject(query);
                    // Completes a one-sided quote: a missing Ask takes Bid, otherwise a missing
                    // Bid takes Ask.
                    if (!mo.AskSet) mo.Ask = mo.Bid;
                    else if (!mo.BidSet) mo.Bid = mo.Ask;
                    // Existing rows receive only Bid and Ask; new objects are added as given.
                    if(found!=null) {
                        found.Bid=mo.Bid;
                        found.Ask=mo.Ask;
                        updated.Add(found);
                    }else {
                        added.Add(mo);
                    }
                }
            }
            // Updates are written before inserts, and each batch raises its own event.
            if(updated.Count>0) {
                Collection.UpdateRange(updated);
                CMarketServiceEvents.CMarketServiceEventArgs e=new CMarketServiceEvents.CMarketServiceEventArgs((CMarketObject[])updated.ToArray(typeof(CMarketObject)));
                Events.OnUpdated(e);
            }
            if(added.Count>0) {
                Collection.AddRange(added);
                CMarketServiceEvents.CMarketServiceEventArgs e=new CMarketServiceEvents.CMarketServiceEventArgs((CMarketObject[])added.ToArray(typeof(CMarketObject)));
                Events.OnAdded(e);
            }
        }

        /// <summary>
        /// Removes the stored persistent objects found by key, not the passed instances.
        /// </summary>
        public override void Remove(CMarketData data,bool isCashed) {
            System.Collections.ArrayList removed=new System.Collections.ArrayList();
            foreach(CMarketObject mo in data.Dictionary.Values){
                object query=TypeInfo.GetKeyQuery(mo.Key);
                if(query!=null) {
                    object persistent=Collection.GetFirstObject(query);
                    if(persistent!=null)removed.Add(persistent);
                }
            }
            if(removed.Count>0) {
                Collection.RemoveRange(removed);
                CMarketServiceEvents.CMarketServiceEventArgs e=new CMarketServiceEvents.CMarketServiceEventArgs((CMarketObject[])removed.ToArray(typeof(CMarketObject)));
                Events.OnRemoved(e);
            }
		}
    }
}
