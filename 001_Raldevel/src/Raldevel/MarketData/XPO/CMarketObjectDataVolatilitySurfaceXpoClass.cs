/*
 * Maps volatility surfaces and their points to XPO tables. Each surface owns a collection of
 * points, and each point holds days, moneyness and volatility and links back to its surface
 * through the VolatilitySurfaceId column.
 */
using DevExpress.Xpo;

namespace Raldevel.MarketData.XPO {
	#region CXpoSurface
	[Persistent("VolatilitySurfaces"), MapInheritance(MapInheritanceType.OwnTable),
	OptimisticLocking(false)]
	class CXpoSurface : XPBaseObject {
		/// <summary>
		/// Key(true) has XPO generate the id.
		/// </summary>
		[Key(true), Persistent("Id")]
		public int VolatilitySurfaceId;

		public CXpoSurface() { }
		public CXpoSurface(Session session) : base(session) { }

		#region CollectionProperties
		/// <summary>
		/// Aggregated means points are deleted together with their surface; both sides use the same
		/// association name.
		/// </summary>
		[Aggregated, Association("SurfacePropertiesAssociation", typeof(CXpoSurfacePoint))]
		public XPCollection Points {
			get { return GetCollection("Points"); }
		}
		#endregion
	}
	#endregion

	#region CXpoSurfacePoint
	[Persistent("VolatilitySurfacePoints"), MapInheritance(MapInheritanceType.OwnTable),
	OptimisticLocking(false)]
	class CXpoSurfacePoint : XPBaseObject {
		[Key(true), Persistent]
		public int Id;
		[Persistent]
		public int Days;
		[Persistent]
		public double Moneyness;
		[Persistent]
		public double Volatility;
		[Association("SurfacePropertiesAssociation"), Persistent("VolatilitySurfaceId")]
		public CXpoSurface OwnerSurface;

		public CXpoSurfacePoint() { }
		public CXpoSurfacePoint(Session session) : base(session) { }
		public CXpoSurfacePoint(Session session, int days, double moneyness, double volatility)
			: base(session) {
			Days = days;
			Moneyness = moneyness;
			Volatility = volatility;
		}
	}
	#endregion
}
