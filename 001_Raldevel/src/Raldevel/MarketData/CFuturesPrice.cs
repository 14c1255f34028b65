/*
 * Maps a futures price to the FuturesPrices table through XPO, with ObjectVersion used for
 * optimistic locking. Contract, date and dataset have no fields of their own: their persistent
 * properties read and write the key object held by the base class, so loading a row fills that
 * key. Bid and Ask are redeclared only to carry column attributes over the base values.
 */
using System;
using DevExpress.Xpo;
using DbCollection;
using DbObjects;
using BaseClasses;
using Settings;

namespace Raldevel.MarketData
{
    [OptimisticLocking("ObjectVersion")]
    [Persistent("FuturesPrices"),DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent)]
    public class CFuturesPrice : CMarketObject, ICloneable, IReadable, IHasKey, Settings.IPropertiesInfo
    {
        public CFuturesPrice(CFuturesPriceKey key, double bid, double ask) : base(key, bid, ask)
        {
        }

        /// <summary>
        /// Passes the one price as both bid and ask, so a middle price gives a zero spread.
        /// </summary>
        public CFuturesPrice(CFuturesPriceKey key, double middle) : this(key, middle, middle)
        {
        }

        /// <summary>
        /// With no price, bid and ask are both NaN; the parameterless constructor also ends here,
        /// with a fresh key.
        /// </summary>
        public CFuturesPrice(CFuturesPriceKey key) : this(key, double.NaN)
        {
        }

        public CFuturesPrice() : this(new CFuturesPriceKey())
        {
        }

        [Persistent("ObjectId"), Key(true)]
        int ObjectId_ = 0;
 
        [PersistentAlias("ObjectId_")]
        public int ObjectId
        {
            get { return ObjectId_; }
            set { ObjectId_ = value; }
        }
        [Persistent("FuturesContractId")]
        public CFuturesContract FuturesContract
        {
            // Casts the key, so any key that is not a CFuturesPriceKey makes this throw
            // InvalidCastException.
            get { return ((CFuturesPriceKey)Key).FuturesContract; }
            set { ((CFuturesPriceKey)Key).FuturesContract = value; }
        }

        [Persistent("DateTime")]
        public DateTime DateTime
        {
            get { return Key.Date; }
            set { 
                    Key.Date = value; 
                    // Marks the key as current only when the date equals CURRENT_DATE; any other
                    // date clears the flag.
                    Key.IsCurrent = (value == CMarketObjectKey.CURRENT_DATE);
                }
        }

        [Persistent("DatasetId")]
        public CDataset Dataset
        {
            get { return Key.Dataset; }
            set { Key.Dataset = value; }
        }

        [Persistent("Bid")]
        public new double Bid
        {
            get { return base.Bid; }
            set { base.Bid = value; }
        }

        [Persistent("Ask")]
        public new double Ask
        {
            get { return base.Ask; }
            set { base.Ask = value; }
        }

        public override object Clone()
        {
            CFuturesPrice clone = new CFuturesPrice();
            // Starts from a new default instance and its own key, then Read copies this object's
            // values in.
            clone.Read(this);
            return(clone);
        }

        object IHasKey.Key
        {
            // Assignments through the interface are ignored; the key changes only through the
            // typed properties.
            set { }
            get { return (Key); }
        }
        
        public override CPropertyInfoCollection PropertiesInfo
        {
            get
            {
                CPropertyInfoCollection info = new CPropertyInfoCollection();
                info.Add("Key.MarketObjectTypeString", "Type", typeof(object), false);
                info.Add("Key.FuturesContract", "Futures Contract", typeof(object), false);
                info.Add("Key.Dataset", "Dataset", typeof(object), false);
                info.Add("Key.DateString", "Date", typeof(object), false);
                // Only Bid and Ask pass true as the last argument.
                info.Add("Bid", "Bid", typeof(double), true);
                info.Add("Ask", "Ask", typeof(double), true);
                return(info);
            }
        }
    }
}
