/*
 * XPO persistent volatility record stored in "Volatilities", keyed by PriceVolatilityKey, with
 * bid, ask and an aggregated surface. SetObject copies another instance into this one. Bid and ask
 * are overwritten. The surface is taken over whole when the record is new or has no surface.
 * Otherwise its points are deleted through the session and the source's points are added, or the
 * surface is cleared when the source has none.
 */
using DevExpress.Xpo;

using DbObjects;

namespace Raldevel.MarketData.XPO
{
	[PersistentAttribute("Volatilities"), OptimisticLocking(false)]
	[MapInheritance( MapInheritanceType.OwnTable)]
	internal class CXpoVolatility : XPBaseObject, IXpoObject
	{
        [Persistent]
        [Key]
        public PriceVolatilityKey Key;

        [Aggregated, Persistent]
        public CXpoSurface Surface;

        [Persistent]
        public double Bid = 0.0;

        [Persistent]
        public double Ask = 0.0;

        public CXpoVolatility()
		{
		}

        public CXpoVolatility( Session session ) : base( session )
		{
		}

        [NonPersistent]
        object IXpoObject.Key
        {
            get { return Key; }
        }

		void IXpoObject.SetObject( object source, bool isNew )
		{
            CXpoVolatility xXpoVolatilities = (CXpoVolatility) source;

            this.Ask = xXpoVolatilities.Ask;
            this.Bid = xXpoVolatilities.Bid;

            if (isNew || this.Surface == null)
            {
                this.Surface = xXpoVolatilities.Surface;
            }
            else
            {
                // Deleting from the end backwards means removals never shift points that have not
                // yet been visited.
                for (int i = this.Surface.Points.Count - 1; i >= 0; i--)
                    Session.Delete(this.Surface.Points[i]);

                if (xXpoVolatilities.Surface != null)
                {
                    foreach (CXpoSurfacePoint sp in xXpoVolatilities.Surface.Points)
                        this.Surface.Points.Add(sp);
                }
                else
                {
                    this.Surface = null;
                }
            }		
		}
	}

}
