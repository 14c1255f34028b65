/*
 * Represents a persistent stock asset that owns a collection of dividends and may carry an Adr
 * record pointing at a base stock. Properties that depend on the Adr read through that reference
 * and fall back to neutral values when it is null. Adrs looks up the reverse direction through the
 * application's Adrs collection.
 */
using System;
using System.Collections;
using DbObjects;
using Settings;
using DevExpress.Xpo;
using DevExpress.Utils;
using DbCollection;
using BaseClasses;

namespace DbObjects {
	[Serializable, DefaultMembersPersistenceAttribute(DefaultMembersPersistence.None), MapInheritance(MapInheritanceType.OwnTable)]
	public class CStock : CAsset {
		public CStock():
			this(CXpoObject.DefaultSession) {
		}
		public CStock(Session session):
			base("Stock", session) {
		}
		public override DbObjects.enmAssetTypes Type {
			get { return DbObjects.enmAssetTypes.Stock; }
		}
		[Aggregated, Association("Stock-Dividends", typeof(CDividend))]
		public XPCollection AggregatedDividends {
			get { return GetCollection("AggregatedDividends"); }
		}
		public IList Dividends {
			get { return AggregatedDividends; }
		}
		public ICollection DividendsCashFlows {
			get {
                // Returns one cash flow per dividend, in collection order. The result is a new
                // ArrayList, so changing it does not change the dividends.
                ArrayList cashFlows = new ArrayList(AggregatedDividends.Count);
				foreach (CDividend dividend in AggregatedDividends)
					cashFlows.Add(dividend.CashFlow);
				return cashFlows;
			}
		}
        public void AddDividend(CDividend dividend) {
            AggregatedDividends.Add(dividend);
            // Setting the back-reference after adding means the dividend both sits in this
            // collection and points at this stock.
            dividend.Stock = this;
        }
        public void RemoveDividend(CDividend dividend) {
            AggregatedDividends.Remove(dividend);
        }
        CAdr Adr_;
        [Persistent("Adr")]
        public CAdr Adr {
            get { return Adr_;} 
            set {
                Adr_ = value; 
            }
        }
		public bool IsAdr {
			get { return Adr != null; }
		}
        /// <summary>
        /// Without an Adr the stock counts as its own base, with base id 0, base stock null and
        /// QuantityBase 1.
        /// </summary>
        public int BaseStockId {
            get {
                if (IsAdr) return Adr.BaseStockId;
                else return 0;
            }
        }
        public CStock BaseStock {
            get {
                if (IsAdr) return Adr.BaseStock;
                else return null;
            }
        }
        public double QuantityBase {
            get {
                if (IsAdr) return Adr.Quantity;
                else return 1;
            }
        }
        public ICollection Adrs {
            get {
                // Returns null rather than an empty collection when this stock is not a base
                // stock, so callers must check for null.
                if (Raldevel.App.Db.Adrs.IsBaseStock(Id)) return Raldevel.App.Db.Adrs.GetAdrs(Id);
                else return null;
            }
        }
	}
}
