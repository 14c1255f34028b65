/*
 * Persists a market object's Bid and Ask to the Prices table, keyed by a PriceVolatilityKey;
 * SetObject copies only the prices from another instance, never the key.
 */
using DevExpress.Xpo;

namespace Raldevel.MarketData.XPO {
	[Persistent("Prices")]
	[MapInheritance(MapInheritanceType.OwnTable)]
	[OptimisticLocking(false)]
	internal class CXpoMarketObject : XPBaseObject, IXpoObject {
		[Persistent][Key]public PriceVolatilityKey Key;
		[Persistent]public double Bid = 0, Ask = 0;

		public CXpoMarketObject() : base() { }
		public CXpoMarketObject(Session session) : base(session) { }

		#region IXpoObject Members
		[NonPersistent]
		object IXpoObject.Key { get { return Key; } }
		void IXpoObject.SetObject(object source, bool isNew) {
			// The cast throws if source is not a CXpoMarketObject.
			CXpoMarketObject prices = (CXpoMarketObject) source;
			Ask =  prices.Ask;	Bid =  prices.Bid;
		}
		#endregion
	}
}
