/*
 * Stores one dated cash flow of a bond through XPO and works out its amount from the bond that
 * owns it. The total can be typed in by hand, or computed as coupon plus
 * amortization/capitalization. The coupon is the annual rate spread over the days since the
 * previous flow, applied to the principal still outstanding before this flow. Outstanding
 * principal comes from walking the bond's flows in date order and subtracting each flow's
 * amortization percent, so most derived values depend on the bond's other flows and their dates. A
 * missing bond reads as a shared null bond object, and PropertiesInfo lists the editable and
 * read-only properties with labels and categories.
 */
using System;
using System.Collections;
using DevExpress.Xpo;

namespace DbObjects
{
	[DbCollection.OwnerName("PersistentBond")]
	[Persistent("Flows")]
	[DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent)]
	public class CCoupon : DbCollection.CXpoObject, IComparable, Settings.IPropertiesInfo
	{
		#region Main

		// Construction

		public CCoupon() : base()
		{
			Description = "Coupon";
		}

		/// <summary>
		/// Date is set before CouponQuantity because the coupon setter turns the amount into an
		/// annual rate through CouponPeriod, which counts days up to Date. The conversion also
		/// reads the bond, its other coupons and its outstanding principal at that moment.
		/// </summary>
		public CCoupon(DateTime date, double couponQuantity) : this()
		{
			Date = date;
			CouponQuantity = couponQuantity;
		}

		public CCoupon(Session session) : base(session)
		{
		}

		// Cash Flow

		private DateTime Date_ = DateTime.Today;

		[Persistent("Date")]
		public DateTime Date
		{
			get
			{
				return Date_;
			}
			set
			{
				Date_ = value;
			}
		}

		/// <summary>
		/// Whole days from today to Date, negative for past flows. Setting 30 moves Date to today
		/// plus 30 days.
		/// </summary>
		public int Days
		{
			get
			{
				DateTime date = Date;
				DateTime today = DateTime.Today;
				int days = (date - today).Days;
				return days;
			}
			set
			{
				DateTime today = DateTime.Today;
				Date = today.AddDays(value);
			}
		}

		private double Quantity_;

		/// <summary>
		/// Unless the flow is marked manual, the total is recomputed on each read as coupon plus
		/// amortization/capitalization, and Quantity_ is ignored. Any assignment stores the value
		/// and switches the flow to manual, so clearing IsManualCoupon afterwards brings back the
		/// computed value.
		/// </summary>
		[Persistent("Quantity")]
		public double Quantity
		{
			get
			{
				double quantity;
				if(!IsManualCoupon)
				{
					quantity = CouponQuantity + AmortizationCapitalizationQuantity;
				}
				else
					return Quantity_;
				return quantity;
			}
			set
			{
				IsManualCoupon = true;
				Quantity_ = value;
			}
		}

		private string Description_ = null;

		[Persistent("Description")]
		[Size(50)]
		public string Description
		{
			get
			{
				string description = Description_;
				// A null or empty stored description reads as "Flow".
				if(description == null || description == "")
					description = "Flow";
				return description;
			}
			set
			{
				Description_ = value;
			}
		}

		/// <summary>
		/// Built afresh on each read as a copy of the current date, total and description, so
		/// changing it does not change this coupon.
		/// </summary>
		public Raldevel.CCashFlow CashFlow
		{
			get
			{
				Raldevel.CCashFlow cashFlow = new Raldevel.CCashFlow();
				cashFlow.Date = Date;
				cashFlow.Quantity = Quantity;
				cashFlow.Description = Description;
				return cashFlow;
			}
		}

		// Bond

		private CBond Bond_;

		[Persistent("Bond")]
		[Association("Bond-Coupons")]
		public CBond PersistentBond
		{
			get
			{
				return Bond_;
			}
			set
			{
				Bond_ = value;
			}
		}

		/// <summary>
		/// Null-object view of the same field as PersistentBond. A missing bond reads as the shared
		/// null bond, and assigning that null bond clears the field, so the association never holds
		/// it.
		/// </summary>
		public CBond Bond
		{
			get
			{
				return Bond_ == null ? Raldevel.CPlNullObjects.Instance.NullBond : Bond_;
			}
			set
			{
				Bond_ = (object)value == Raldevel.CPlNullObjects.Instance.NullBond ? null : value;
			}
		}

		// Coupon

		private double CouponPercentAnnual_ = 0.1;
		[Persistent("CouponPercentAnnual")]
		public double CouponPercentAnnual
		{
			get
			{
				return CouponPercentAnnual_;
			}
			set
			{
				CouponPercentAnnual_ = value;
			}
		}

		/// <summary>
		/// Spreads the annual rate over the coupon period, measured against the year length of the
		/// bond's basis. With 0.1 annual, a 182-day period and a 365-day year, this is 0.1 × 182 /
		/// 365 ≈ 0.0499. The setter inverts this, so a zero-day period makes it divide by zero and
		/// store an infinite or NaN annual rate.
		/// </summary>
		public double CouponPercentPeriod
		{
			get
			{
				double _coupon = CouponPercentAnnual * ((double)CouponPeriod / Raldevel.CCalculationsDateTime.Instance.GetDaysInYear(Bond.Basis));
				return _coupon;
			}
			set
			{
				CouponPercentAnnual = value / ((double)CouponPeriod / Raldevel.CCalculationsDateTime.Instance.GetDaysInYear(Bond.Basis));
			}
		}

		/// <summary>
		/// Counts days from the latest of two kinds of date: the bond's issue date, and its coupon
		/// dates strictly before couponDate. The issue date keeps the list non-empty. With coupons
		/// 182 and 365 days after issue, the second gets 365 − 182 = 183. A coupon dated before
		/// issue gets a negative period.
		/// </summary>
		private int GetCouponPeriod(DateTime couponDate)
		{
			ArrayList dates = new ArrayList();
			dates.Add(Bond.DateIssue);
			foreach(CCoupon coupon in Bond.Coupons)
				if(coupon.Date < couponDate)
					dates.Add(coupon.Date);
			dates.Sort();
			DateTime date1 = (DateTime)dates[dates.Count - 1];
			DateTime date2 = couponDate;
			TimeSpan timeSpan = date2 - date1;
			int days = timeSpan.Days;
			return days;
		}

		public int CouponPeriod
		{
			get
			{
				int couponPeriod = GetCouponPeriod(Date);
				return couponPeriod;
			}
		}

		/// <summary>
		/// Coupon on the principal outstanding before this flow's own amortization. The setter
		/// divides by that principal, so a zero principal gives an infinite or NaN rate.
		/// </summary>
		public double CouponQuantity
		{
			get
			{
				double quantity = CouponPercentPeriod * OutstandingQuantityPrevious;
				return quantity;
			}
			set
			{
				CouponPercentPeriod = value / OutstandingQuantityPrevious;
			}
		}

		private bool IsManualCoupon_ = false;
		[Persistent("IsManualCoupon")]
		public bool IsManualCoupon
		{
			get
			{
				return IsManualCoupon_;
			}
			set
			{
				IsManualCoupon_ = value;
			}
		}

		private double AmortizationCapitalizationPercent_ = 0;
		[Persistent("AmortizationCapitalizationPercent")]
		public double AmortizationCapitalizationPercent
		{
			get
			{
				return AmortizationCapitalizationPercent_;
			}
			set
			{
				AmortizationCapitalizationPercent_ = value;
			}
		}

		/// <summary>
		/// Stored as a fraction of face value: 0.1 on a face value of 1000 is 100.
		/// </summary>
		public double AmortizationCapitalizationQuantity
		{
			get
			{
				double amortizationCapitalizationQuantity = AmortizationCapitalizationPercent * Bond.FaceValue;
				return amortizationCapitalizationQuantity;
			}
			set
			{
				AmortizationCapitalizationPercent = value / Bond.FaceValue;
			}
		}

		/// <summary>
		/// Walks a date-sorted copy of the bond's coupons starting from 1, subtracting each percent
		/// up to and including this coupon. Percents 0.2, 0.3 and then this coupon's 0.1 leave 0.4.
		/// If this coupon is not among the bond's coupons, every percent is subtracted.
		/// </summary>
		public double OutstandingPercent
		{
			get
			{
				ArrayList coupons = new ArrayList(Bond.Coupons);
				coupons.Sort();
				double outstanding = 1;
				foreach(CCoupon coupon in coupons)
				{
					outstanding -= coupon.AmortizationCapitalizationPercent;
					if(coupon == this)
						break;
				}
				return outstanding;
			}
		}

		public double OutstandingQuantity
		{
			get
			{
				double _outstanding = OutstandingPercent * Bond.FaceValue;
				return _outstanding;
			}
		}

		/// <summary>
		/// Adds this flow's own amortization back to give the principal before it. With face 1000,
		/// 400 outstanding afterwards and 100 amortized here, the result is 500.
		/// </summary>
		public double OutstandingQuantityPrevious
		{
			get
			{
				double _outstanding = OutstandingQuantity + AmortizationCapitalizationQuantity;
				return _outstanding;
			}
		}


		public override string ToString()
		{
			return Description;
		}
		
		/// <summary>
		/// Orders coupons by date alone, which the sorts above rely on. An argument that is not a
		/// CCoupon throws InvalidCastException.
		/// </summary>
		public int CompareTo(Object obj)
		{
			CCoupon coupon = (CCoupon)obj;
			int result = Date.CompareTo(coupon.Date);
			return result;
		}
		
		#endregion

		#region PropertiesInfo

		/// <summary>
		/// Starts from the short list and appends the amortization and coupon entries. Each read
		/// builds new collections.
		/// </summary>
		public Settings.CPropertyInfoCollection PropertiesInfo
		{
			get
			{
				Settings.CPropertyInfoCollection collection = PropertiesInfoShort;

				collection.Add("AmortizationCapitalizationPercent", "Amrt / Cap (%)", "", "Amortizaton / Capitalization", typeof(double), true);
				collection.Add("AmortizationCapitalizationQuantity", "Amrt / Cap", "", "Amortizaton / Capitalization", typeof(double), true);

				collection.Add("OutstandingPercent", "Outstanding (%)", "", "Amortizaton / Capitalization", typeof(double), false);
				collection.Add("OutstandingQuantity", "Outstanding", "", "Amortizaton / Capitalization", typeof(double), false);

				collection.Add("CouponPercentPeriod", "Coupon (% period)", "", "Coupon", typeof(double), true);
				collection.Add("CouponQuantity", "Coupon", "", "Coupon", typeof(double), true);
				collection.Add("CouponPeriod", "Coupon Period", "", "Coupon", typeof(int), false);
				
				return collection;
			}
		}

		public Settings.CPropertyInfoCollection PropertiesInfoShort
		{
			get
			{
				Settings.CPropertyInfoCollection collection = new Settings.CPropertyInfoCollection();

				collection.Add("Date", "Date", "", "Coupon", typeof(DateTime), true);
				collection.Add("Days", "Days to Coupon", "", "Coupon", typeof(double), true);

				collection.Add("IsManualCoupon", "Is Manual", "If true, the cash flow was entered manually. Is false, the cash flow is calculated based on coupon and amortization / capitalization.", "Coupon", typeof(bool), true);
				collection.Add("Quantity", "Total Cash Flow", "The total cash flow. Can be entered manually or calculated.", "Coupon", typeof(double), true);
				collection.Add("CouponPercentAnnual", "Coupon (% annual)", "", "Coupon", typeof(double), true);

				return collection;
			}
		}

		#endregion
	}
}
