/*
 * A market object holding a percentage value whose rates and discount factors come either from an
 * attached yield curve or from a flat rate built from Middle. RateImplementor chooses the curve
 * when one is present and the calculation settings enable curves; every IRate and IFactor member
 * delegates to that choice. The object subscribes to the curve's Changed event so that curve edits
 * raise its own change notification, and the Curve setter and Clone move that subscription. The
 * nested Excel link reads through the curve's own link and copies the curve's average value into
 * Middle when prices change.
 */
using System;

using BaseClasses;
using Raldevel.Curves;

namespace Raldevel.MarketData
{
	/// <summary>	
	/// Typ obiektu rynkowego przechowującego informację o procencie.
	/// Jako alternatywy do parametru typu double (Middle), będącego podstawową
	/// wartością udostępnianą przez obiekt, może służyć <see cref="CPercent.Curve"/>.
    /// W kalkulacjach wykorzystywana jest krzywa, jeżeli właściwość <see cref="AppSettings.CalculationSettings.UseYieldCurvesForMvCalculation"/>
    /// jest ustawiona.
	/// </summary>
	[Serializable]
	public class CPercent : CMarketObject, IRate, IFactor
	{
		/// <summary>
		/// Held with a subscription to its Changed event. Replace it through the Curve setter so
		/// the subscription follows.
		/// </summary>
		private CYieldCurve Curve_;

		/// <summary>
		/// No curve, with a curve id of -1.
		/// </summary>
		public CPercent()
			: this(null, -1)
		{}

		private int YieldCurveId_ = 0;

		public CPercent(CYieldCurve curve, int curveId)
		{
			// This constructor does not pass a key to the base, so it creates a percent key
			// itself.
			Key = CMarketObjectKeyFactory.Instance.CreatePercentKey();
			Curve_ = curve;
			SubscribeOnCurve(Curve_);
			YieldCurveId_ = curveId;
		}
		
		/// <summary>
		/// Creates CPercent.
		/// </summary>
		/// <param name="key">CMarketObjectKey</param>
		/// <param name="bid">double</param>
		/// <param name="ask">double</param>
		public CPercent(CYieldCurve curve, int curveId, CMarketObjectKey key, double bid, double ask)
			: base(key, bid, ask)
		{
			// Only keys of the Percent market object type are accepted.
			if (key.MarketObjectType != enmMarketObjectType.Percent)
				throw new ArgumentException("This object has type CPercent.", "key");

			Curve_ = curve;
			SubscribeOnCurve(Curve_);
			YieldCurveId_ = curveId;
		}

		public CPercent(CMarketObjectKey key, double bid, double ask)
			: this(null, -1, key, bid, ask)
		{}

        public CPercent(CMarketObjectKey key, double middle):this(key,middle,middle)
		{}

        /// <summary>
        /// With no price given, bid and ask both start as NaN.
        /// </summary>
        public CPercent(CMarketObjectKey key):this(key, double.NaN)
        {}

        public int YieldCurveId
		{
			get { return YieldCurveId_; }
			set 
			{ 
				YieldCurveId_ = value; 
				this.OnChanged();
			}
		}
		
		/// <summary>
		/// Returns the underlying curve.
		/// </summary>
		public CYieldCurve Curve
		{
			get { return Curve_;}
			set 
			{ 
				// The old curve is unsubscribed first, so its later changes no longer notify this
				// object. A null old or new curve is skipped.
				this.UnsubscribeOnCurve(this.Curve);
				Curve_ = value;
				this.OnChanged();
				this.SubscribeOnCurve(this.Curve);
			}
		}
		
		/// <summary>
		/// Returns true if the object has curve.
		/// </summary>
		public bool HasCurve
		{
			get { return this.Curve != null; }
		}

		private void SubscribeOnCurve(CYieldCurve curve)
		{
			if(curve != null)
				curve.Changed += new EventHandler(this.CurveChanged);
		}

		private void UnsubscribeOnCurve(CYieldCurve curve)
		{
			if(curve != null)
				curve.Changed -= new EventHandler(this.CurveChanged);
		}

		private void CurveChanged(object sender, EventArgs e)
		{
			this.OnChanged();
		}

        /// <summary>
        /// Excel link for a percent whose values are read through the curve's own Excel link. The
        /// percent must have a curve when the link is built.
        /// </summary>
        public class CCurveExcelLink:CMarketObjectExcelLink
        {
            private ExcelLink.IHasExcelLink CurveExcelLink_;
            public CCurveExcelLink(CPercent percent):base(percent)
            {
                if(percent == null)
                    throw new ArgumentNullException("curveExcelLink");
                if(percent.Curve == null)
                    throw new ArgumentException();

                CurveExcelLink_ = percent.Curve;

                this.ExcelLink = CurveExcelLink_.ExcelLink;
            }
           
            protected override bool CanReadLinks(object valueObject, ref string description)
            {
                return this.CurveExcelLink_.CanReadExcelLinks(valueObject, ref description);
            }

            protected override void ReadLink()
            {
                CurveExcelLink_.ReadExcelLinks();
            }

            protected override void OnPriceChanged()
            {
                CPercent percent = (CPercent)this.MarketObject;
                // Middle follows the curve's average value before the base change handling runs.
                percent.Middle = percent.Curve.AverageValue;
                base.OnPriceChanged ();
            }
        }
        #region ICloneable Members

        public override object Clone()
        {
            CPercent percent = (CPercent)base.Clone();
            percent.YieldCurveId_ = this.YieldCurveId_;
            if(this.Curve != null)
                percent.Curve_ = (CYieldCurve)this.Curve.Clone(false);
            percent.SubscribeOnCurve(percent.Curve_);
            return percent;
        }

        #endregion

        /// <summary>
        /// A new CRate is created on each access when the flat value is used. The Factor members
        /// cast the result to IFactor, so both sources must implement it.
        /// </summary>
        protected IRate RateImplementor
        {
            get
            {
                return ((this.HasCurve && App.ApplicationSettings.CalculationSettings.UseYieldCurvesForMvCalculation)
                    ? (IRate)this.Curve
                    : (IRate) new CRate(this.Middle));
            }
        }

        #region IRate Members
		public double Rate(double tenor)
        {
            return this.RateImplementor.Rate(tenor);
        }

        public double Rate(System.DateTime dateCurrent, System.DateTime dateTill)
        {
            return this.RateImplementor.Rate(dateCurrent, dateTill);
        }
        #endregion

        #region IFactor Members

        public double Factor(double tenor)
        {
            return ((IFactor)this.RateImplementor).Factor(tenor);
        }
        public double Factor(double daysFrom, double daysTill)
        {
            return ((IFactor)this.RateImplementor).Factor(daysFrom, daysTill);
        }

        public double Factor(System.DateTime dateCurrent, System.DateTime dateFrom, System.DateTime dateTill)
        {
            return ((IFactor)this.RateImplementor).Factor(dateCurrent, dateFrom, dateTill);
        }

        #endregion
    }
}
