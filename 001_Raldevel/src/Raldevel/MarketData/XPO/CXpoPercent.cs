using DevExpress.Xpo;

namespace Raldevel.MarketData.XPO
{
	/// <summary>
	/// Percent quote with bid, ask and an optional yield curve, saved in the Percents table under
	/// its key.
	/// </summary>
	[PersistentAttribute("Percents"), OptimisticLocking(false)]
	[MapInheritance(MapInheritanceType.OwnTable)]
	internal class CXpoPercent : XPBaseObject, IXpoObject
	{
		[Persistent]
		[Key]
		public PercentKey Key;

		[Aggregated, Persistent]
		public CXpoYieldCurve Curve;

		[Persistent]
		public double Bid = 0.0;

		[Persistent]
		public double Ask = 0.0;

		public CXpoPercent()
		{
		}

		public CXpoPercent(Session session) : base(session)
		{
		}

		[NonPersistent]
		object IXpoObject.Key
		{
			get { return Key; }
		}

		void IXpoObject.SetObject(object source, bool isNew)
		{
			CXpoPercent xpoPercent = (CXpoPercent)source;

			this.Ask = xpoPercent.Ask;
			this.Bid = xpoPercent.Bid;

			// A new or curve-less record takes the source curve as a whole.
			if (isNew || this.Curve == null)
			{
				this.Curve = xpoPercent.Curve;
			}
			else if (xpoPercent.Curve != null)
			{
				// Otherwise the old points are deleted, going backwards so removal does not shift
				// the indexes still to visit, and the source curve's settings and points are
				// copied onto the existing curve.
				for (int i = this.Curve.Points.Count - 1; i >= 0; i--)
					Session.Delete(this.Curve.Points[i]);

				this.Curve.Name = xpoPercent.Curve.Name;
				this.Curve.Basis = xpoPercent.Curve.Basis;
				this.Curve.InterpolationMethod = xpoPercent.Curve.InterpolationMethod;
				foreach (CXpoYieldCurvePoint point in xpoPercent.Curve.Points)
					this.Curve.Points.Add(point);
			}
			else
			{
				// A source without a curve clears it here too, after its points were deleted.
				for (int i = this.Curve.Points.Count - 1; i >= 0; i--)
					Session.Delete(this.Curve.Points[i]);
				this.Curve = null;
			}
		}
	}
}
