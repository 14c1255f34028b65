/*
 * Persists a bond as an asset in the parent table through XPO, storing only members marked
 * [Persistent]: the dates, face value, coupon rate, frequency and day-count basis. Coupons live in
 * an aggregated one-to-many association. CashFlows turns the coupons into cash flows and appends
 * the repayment of face value at maturity. Accrued days are delegated to CCalculationsBonds.
 * PropertiesInfo describes the editable fields for a property editor and limits Frequency to the
 * same values its setter accepts.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using DevExpress.Xpo;
using DevExpress.Data.Filtering;

using static BaseClasses.Functions;

using Raldevel;
using Raldevel.Curves;
using Raldevel.Trades;
using Raldevel.MarketData;
using Settings;


namespace DbObjects
{
	#region CBond

	[Serializable]
	[DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent)]
	[MapInheritance(MapInheritanceType.ParentTable)]
	public class CBond : CAsset
	{
		#region LifeCycle

		/// <summary>
		/// The parameterless constructor uses the default XPO session. The field initializers below
		/// run for both constructors.
		/// </summary>
		public CBond() : this(DbCollection.CXpoObject.DefaultSession) {}
		/// <summary>
		/// A new bond defaults to a one-year term around today: issued 30 days ago and maturing 335
		/// days ahead, 365 days apart.
		/// </summary>
		private DateTime DateIssue_ = DateTime.Today.AddDays(-30.0);
		private DateTime DateMaturity_ = DateTime.Today.AddDays(335.0);
		private double FaceValue_ = 1000.0;
		private double AnnualCouponRate_ = 0.10;
		private int Frequency_ = 1;
		private enmBases Basis_ = enmBases.ACT360;

		public CBond(Session session) : base("Bond", session) {}

		#endregion

		#region Properties

		public override enmAssetTypes Type
		{
			get
			{
				return enmAssetTypes.Bond;
			}
		}

		[Persistent("DateIssue")]
		public DateTime DateIssue
		{
			set
			{
				this.DateIssue_ = value;
			}
			get
			{
				return this.DateIssue_;
			}
		}

		[Persistent("DateMaturity")]
		public DateTime DateMaturity
		{
			set
			{
				this.DateMaturity_ = value;
			}
			get
			{
				return this.DateMaturity_;
			}
		}

		[Persistent("FaceValue")]
		public double FaceValue
		{
			set
			{
				this.FaceValue_ = value;
			}
			get
			{
				return this.FaceValue_;
			}
		}

		[Persistent("AnnualCouponRate")]
		public double AnnualCouponRate
		{
			set
			{
				this.AnnualCouponRate_ = value;
			}
			get
			{
				return this.AnnualCouponRate_;
			}
		}

		[Persistent("Frequency")]
		public int Frequency
		{
			set
			{
				// Rejects any value outside FrequencyPossibleValues. For example, 3 throws
				// ArgumentOutOfRangeException and the old value stays.
				if (!ArrayList.Adapter(FrequencyPossibleValues).Contains(value))
					throw new ArgumentOutOfRangeException();
				this.Frequency_ = value;
			}
			get
			{
				return this.Frequency_;
			}
		}
		public static int[] FrequencyPossibleValues
		{
			get
			{
				// Builds a new array on each call, so a caller that changes the returned array
				// cannot alter the allowed set.
				int[] possibleValues = {1, 2, 4};
				return possibleValues;
			}
		}

		[Persistent("Basis")]
		public enmBases Basis
		{
			set
			{
				this.Basis_ = value;
			}
			get
			{
				return this.Basis_;
			}
		}
		public string BasisString
		{
			set
			{
				// Takes the text form used by the editor and stores it through Basis. BasisString
				// itself is not persisted, since it has no [Persistent] attribute.
				this.Basis = (enmBases)ReflectionFunctions.FromStringToEnum(typeof(enmBases), value);
			}
			get
			{
				return ReflectionFunctions.GetEnumDisplayName(Basis);
			}
		}

		/// <summary>
		/// Aggregated marks the coupons as parts of the bond for XPO, so they are deleted with it.
		/// </summary>
		[Aggregated, Association("Bond-Coupons", typeof(CCoupon))]
		public XPCollection AggregatedCoupons
		{
			get
			{
				return base.GetCollection("AggregatedCoupons");
			}
		}

		public IList Coupons
		{
			get
			{
				return this.AggregatedCoupons;
			}
		}

		public ICollection CouponsCashFlows
		{
			get
			{
				// Holds only the coupon flows. Unlike CashFlows, it adds no repayment at maturity.
				ArrayList cashFlows = new ArrayList(Coupons.Count);
				foreach(CCoupon coupon in this.AggregatedCoupons)
					cashFlows.Add(coupon.CashFlow);
				return cashFlows;
			}
		}

		#endregion

		#region Methods

		public void AddCoupon(CCoupon coupon)
		{
			// Sets the coupon's side of the association before adding it, so both ends point at
			// each other.
			coupon.Bond = this;
			this.AggregatedCoupons.Add(coupon);
		}

		public void AddCoupon(DateTime date, double manualCashFlow)
		{
			CCoupon coupon = new CCoupon();
			coupon.Date = date;
			// The manual amount is stored as the coupon's Quantity.
			coupon.Quantity = manualCashFlow;
			this.AddCoupon(coupon);
		}

		public void RemoveCoupon(CCoupon coupon)
		{
			this.AggregatedCoupons.Remove(coupon);
		}

		public DateTime[] GetCouponDates()
		{
			ArrayList retValue = new ArrayList();
			foreach(CCoupon coupon in this.AggregatedCoupons)
			{
				retValue.Add(coupon.Date);
			}
			return (DateTime[])retValue.ToArray(typeof(DateTime));
		}

		public CCashFlows CashFlows
		{
			get
			{
				CCashFlows cashFlows = new CCashFlows();
				foreach(CCoupon coupon in this.AggregatedCoupons)
					cashFlows.Add(coupon.CashFlow);
				// Face value is paid back at maturity as the last flow, so a bond with two coupons
				// gives three cash flows.
				cashFlows.Add(new CCashFlow(this.DateMaturity, this.FaceValue));

				return cashFlows;
			}
		}

		public int AccruedDays(DateTime date)
		{
			int accruedDays = CCalculationsBonds.Instance.AccruedDays(this, date);
			return accruedDays;
		}

		#endregion

		#region settings

		public override CPropertyInfoCollection PropertiesInfo
		{
			get
			{
				CPropertyInfoCollection propertiesInfo = base.PropertiesInfo;

				propertiesInfo.Add("DateIssue", "Issue Date", "The date when the bond was issued.", "Bond Parameters", typeof(DateTime), true);
				propertiesInfo.Add("DateMaturity", "Maturity Date", "", "Bond Parameters", typeof(DateTime), true);
				propertiesInfo.Add("FaceValue", "Face Value", "", "Bond Parameters", typeof(double), true);
				propertiesInfo.Add("AnnualCouponRate", "Annual Coupon Rate", "", "Bond Parameters", typeof(double), true);
				propertiesInfo.Add("Frequency", "Coupon Frequency", "", "Bond Parameters", typeof(int), true);
				propertiesInfo.Add("Basis", "Accrued Interest Basis", "", "Bond Parameters", typeof(enmBases), true);

				//set possible values
				((CPropertyInfo)propertiesInfo["Frequency"]).PossibleValues.Collection = FrequencyPossibleValues;

				return propertiesInfo;
			}
		}

		#endregion
	}

	#endregion
}
