using DevExpress.Xpo;

namespace Raldevel.MarketData.XPO
{
	/// <summary>
	/// FX rate quote with bid and ask, saved in the FxRates table under its key; optimistic
	/// locking is off, so concurrent saves overwrite each other.
	/// </summary>
	[Persistent("FxRates")]
	[MapInheritance(MapInheritanceType.OwnTable)]
	[OptimisticLocking(false)]
	internal class CXpoFxRate : XPBaseObject, IXpoObject
	{
		[Persistent][Key]public FxRateKey Key;
		[Persistent]public double Bid = 0, Ask = 0;

		public CXpoFxRate() : base() { }
		public CXpoFxRate(Session session) : base(session) { }

		#region IXpoObject Members
		[NonPersistent]
		object IXpoObject.Key { get { return Key; } }
		/// <summary>
		/// Copies only Bid and Ask; source must be a CXpoFxRate or the cast throws.
		/// </summary>
		void IXpoObject.SetObject(object source, bool isNew) {
			CXpoFxRate fxRate = (CXpoFxRate) source;
			Ask = fxRate.Ask;	Bid = fxRate.Bid;
		}
		#endregion
	}
}
