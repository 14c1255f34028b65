/*
 * Maps a yield curve and its points to the YieldCurves and YieldCurvePoints tables through XPO,
 * with optimistic locking off, linking each point to its curve through the one-to-many
 * YieldCurvePointsAssociation.
 */
using System.Runtime;
using System.Linq.Expressions;

using DevExpress.Xpo;

using Raldevel.MarketData.XPO;

namespace Raldevel.MarketData.XPO
{
    #region Yield Curve

    [PersistentAttribute("YieldCurves"), OptimisticLocking(false), MapInheritance(MapInheritanceType.OwnTable)]
    internal class CXpoYieldCurve : XPBaseObject
    {
        #region Field
        /// <summary>
        /// Key(true) lets XPO generate the key value when the object is saved.
        /// </summary>
        [KeyAttribute(true), PersistentAttribute]
        public int Id;
        
        /// <summary>
        /// Size(64) limits the stored column to 64 characters.
        /// </summary>
        [PersistentAttribute, Size(64)]
        public string Name = "";
        [PersistentAttribute]
        public int InterpolationMethod;
        [PersistentAttribute]
        public int Basis;
        #endregion

        #region Methods
        public CXpoYieldCurve()
        { }

        public CXpoYieldCurve(Session session)
            : base(session)
        { }

        /// <summary>
        /// Aggregated makes the points part of the curve, so XPO deletes them with it; the name
        /// passed to GetCollection must match this property name.
        /// </summary>
        [Association("YieldCurvePointsAssociation", typeof(CXpoYieldCurvePoint)), AggregatedAttribute]
        public XPCollection Points
        {
            get
            {
                return (XPCollection)base.GetCollection("Points");
            }
        }
        #endregion
    }

    #endregion

    #region Yield Curve Point

    [PersistentAttribute("YieldCurvePoints"), MapInheritance(MapInheritanceType.OwnTable), OptimisticLocking(false)]
    internal class CXpoYieldCurvePoint : XPBaseObject
    {
        #region Field

        [PersistentAttribute, KeyAttribute(true)]
        public int Id;
        
        /// <summary>
        /// Despite its name this holds the owning curve object, the many side of the association
        /// that Points lists.
        /// </summary>
        [Association("YieldCurvePointsAssociation")]
        public CXpoYieldCurve YieldCurveId;
        [PersistentAttribute]
        public int Days = 0;
        [PersistentAttribute]
        public double Rate = 0.0;
        #endregion

        #region Methods
        public CXpoYieldCurvePoint()
        { }

        public CXpoYieldCurvePoint(Session session)
            : base(session)
        { }

        /// <summary>
        /// Sets only Days and Rate; the owning curve is left unset here.
        /// </summary>
        public CXpoYieldCurvePoint(Session session, int days, double rate)
            : base(session)
        {
            this.Days = days;
            this.Rate = rate;
        }
        #endregion
    }

    #endregion
}
