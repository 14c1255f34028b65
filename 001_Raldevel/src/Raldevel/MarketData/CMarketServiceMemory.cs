/*
 * In-memory market service that keeps clones of market objects in a Hashtable keyed by market
 * object key. Reads filter the buffer with the requested keys or a query and return clones, so
 * callers never hold the stored instances. The buffer can be loaded from and saved to a file or
 * stream with BinaryFormatter.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace Raldevel.MarketData {
    public class CMarketServiceMemory:CMarketServiceBase {
        public CMarketServiceMemory() {
            Buffer_=new Hashtable();
        }

        public CMarketServiceMemory(string fileName) {
            // No Hashtable is created here; Open assigns it.
            Open(fileName);
        }

        public CMarketServiceMemory(System.IO.Stream stream) {
            Open(stream);
        }

        public void Open(string fileName) {
            if(File.Exists(fileName)==false) throw new FileNotFoundException(string.Format("File '{0}' not found.",fileName),fileName);
            using(System.IO.Stream stream=new FileStream(fileName,FileMode.Open,FileAccess.Read)) {
                Open(stream);
            }
        }

        public void Open(System.IO.Stream stream) {
            BinaryFormatter bf=new BinaryFormatter();
            // Content that is not a Hashtable leaves an empty buffer.
            Buffer_=bf.Deserialize(stream) as Hashtable;
            if(Buffer_==null) Buffer_=new Hashtable();
        }

        public void Save(string fileName) {
            using(System.IO.Stream stream=new FileStream(fileName,FileMode.Create,FileAccess.Write)) {
                Save(stream);
            }
        }

        public void Save(System.IO.Stream stream) {
            BinaryFormatter bf=new BinaryFormatter();
            bf.Serialize(stream,Buffer_);
            stream.Flush();
        }

        /// <summary>
        /// Null entries are skipped; an existing key is replaced and reported as updated, a new key
        /// is reported as added.
        /// </summary>
        public override void Add(CMarketData data, bool isCashed) {
            CMarketData added=new CMarketData();
            CMarketData updated=new CMarketData();
            foreach(CMarketObject mo in data.Dictionary.Values){
                if(mo==null)continue;
                CMarketObject clone=(CMarketObject)mo.Clone();
                if(Buffer_.ContainsKey(clone.Key)) {
                    Buffer_[clone.Key]=clone;
                    updated.Add(clone);
                }else {
                    Buffer_.Add(clone.Key,clone);
                    added.Add(clone);
                }
            }
            if(added.Dictionary.Count>0)Events.OnAdded(new CMarketServiceEvents.CMarketServiceEventArgs(added));
            if(updated.Dictionary.Count>0) Events.OnUpdated(new CMarketServiceEvents.CMarketServiceEventArgs(updated));
        }

        /// <summary>
        /// The Removed event carries the whole input data whenever it is non-empty, including keys
        /// that were not stored.
        /// </summary>
        public override void Remove(CMarketData data,bool isCashed) {
            foreach(CMarketObject mo in data.Dictionary.Values){
                if(mo==null) continue;
                if(Buffer_.ContainsKey(mo.Key)==false)continue;
                Buffer_.Remove(mo.Key);
            }
            if(data.Dictionary.Count>0) Events.OnRemoved(new CMarketServiceEvents.CMarketServiceEventArgs(data));
		}

        public override CMarketData GetMarketData(CMarketDataKeys keys) {
            CMarketData result=new CMarketData();
            foreach(CMarketObject mo in Buffer_.Values) {
                // Keys are matched with the second argument false; the stored object is cloned
                // into the result.
                if(keys.Contains(mo.Key,false))result.Add((CMarketObject)mo.Clone());
            }
            return result;
        }

        public override CMarketData GetMarketData(CMarketObjectQuery query) {
            CMarketData result=new CMarketData();
            foreach(CMarketObject mo in Buffer_.Values)if(query.Contains(mo.Key)) result.Add((CMarketObject)mo.Clone());
            return result;
        }

        public override CMarketObjectQuery CreateQuery(enmMarketObjectType type) {
            return new CMarketObjectQueryDefault(type);
        }

        /// <summary>
        /// Clears and drops the buffer before base disposal sets the flag.
        /// </summary>
        protected override void Dispose() {
            if(Buffer_!=null){
                Buffer_.Clear();
                Buffer_=null;
            }
            base.Dispose();
        }

        Hashtable Buffer_;

        /// <summary>
        /// In-memory query used by CreateQuery; it evaluates keys directly instead of sending a
        /// query anywhere.
        /// </summary>
        class CMarketObjectQueryDefault:CMarketObjectQuery {
            public CMarketObjectQueryDefault(enmMarketObjectType type)
                : base(type) {
            }

            /// <summary>
            /// A key must match the type; when only the current date is wanted, IsCurrent alone
            /// decides, otherwise the date must fall in the inclusive range and the asset and
            /// dataset filters must include it unless all are selected.
            /// </summary>
            public override bool Contains(object objectOrKey) {
                if(objectOrKey!=null&&objectOrKey is CMarketObjectKey) {
                    CMarketObjectKey key=(CMarketObjectKey)objectOrKey;
                    if(key.MarketObjectType!=MarketType)return false;
                    if(Date.CurrentDateOnly){ return key.IsCurrent; }
                    else {
                        if(key.Date<Date.DateFrom||key.Date>Date.DateTill)return false;
                        if(Asset.AllSelected==false) {
                            if(Asset.Includes(key.AssetId)==false) return false;
                        }
                        if(Dataset.AllSelected==false) {
                            if(Dataset.Includes(key.DatasetId)==false) return false;
                        }
                        return true;
                    }
				} else return base.Contains(objectOrKey);
            }
        }
    }
}
