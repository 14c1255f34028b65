/*
 * Stores a link between two stock records and a quantity, mapped through DevExpress XPO to the
 * "Adrs" table. Each stock reference appears both as an object and as an id. The id setters look
 * the stock up in App.Db.AssetsDb and pass it to the object setters, which write the private
 * persistent fields. A null field is returned to callers as the shared null stock, and the null
 * stock is stored as null, so callers never get null and the database never holds the placeholder.
 */
using System;
using DevExpress.Xpo;
using Raldevel;
using DbCollection;

namespace DbObjects
{
    [Persistent("Adrs"), Serializable, DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent)]
    public class CAdr : CXpoObject
    {
        [Persistent("Stock")]
        private CStock Stock_;

        [Persistent("BaseStock")]
        private CStock BaseStock_;

        /// <summary>
        /// Defaults to 1 when an object is built without a quantity.
        /// </summary>
        [Persistent("Quantity")]
        private double Quantity_ = 1;

        public CAdr()
        {            
        }

        /// <summary>
        /// Assigns through the id properties, so both stocks are looked up in App.Db.AssetsDb
        /// during construction.
        /// </summary>
        public CAdr(int StockId, int BaseStockId, double Quantity)
        {
            this.StockId = StockId;
            this.BaseStockId = BaseStockId;
            this.Quantity = Quantity;
        }

        public CAdr(Session session)
            : base(session)
        {
        }

        [PersistentAlias("Stock_")]
        public CStock Stock
        {
            get
            {
                return Stock_ == null ? CPlNullObjects.Instance.NullStock : Stock_; 
            }
            set
            {
                Stock_ = value == CPlNullObjects.Instance.NullStock ? null : value; 
            }
        }
        public int StockId
        {
            get
            {
                return Stock.Id;
            }
            set
            {
                // The cast throws InvalidCastException if the looked-up object is not a CStock. A
                // null lookup result is stored as null and read back as the null stock.
                Stock = (CStock)App.Db.AssetsDb.GetObject(value);
            }


        }        
         [PersistentAlias("BaseStock_")]
        public CStock BaseStock
        {
            get
            {
                return BaseStock_ == null ? CPlNullObjects.Instance.NullStock : BaseStock_; 
            }
            set
            {
                BaseStock_ = value == CPlNullObjects.Instance.NullStock ? null : value; 
            }
        }
        public int BaseStockId
        {
            get
            {
                return BaseStock.Id;
            }
            set
            {
                BaseStock = (CStock)App.Db.AssetsDb.GetObject(value); 
            }


        }
        
        public double Quantity
        {
            get { return Quantity_; }
            set { Quantity_ = value; }
        }
    }
}
