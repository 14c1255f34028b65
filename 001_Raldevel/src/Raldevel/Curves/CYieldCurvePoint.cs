/*
 * Holds one yield curve point as a whole number of days and a rate, exposed to generic curve code
 * as X and Y. Points sort by X.
 */
using System;

namespace Raldevel.Curves
{
	/// <summary>
	/// Summary description for CYieldCurvePoint.
	/// </summary>
	[Serializable]
	public class CYieldCurvePoint: IPoint, ICloneable, IComparable
	{
		private int Days_;
		private double Rate_;

		#region IPoint Members

		public CYieldCurvePoint(int Days, double Rate)
		{
			this.Days = Days;
			this.Rate = Rate;
		}
		// Clone as deep copy
		public object Clone()
		{
			return MemberwiseClone();
		}
		// Делает экземпляры сравнимыми
		public int CompareTo(object obj)
		{
			IPoint point = obj as IPoint;
			if (obj == null) throw new ArgumentException("obj");
			if (this.X < point.X) return -1;
			else if (this.X == point.X) return 0;
			else return 1;
		}
		public int Days
		{
			get
			{
				return Days_;
			}
			set
			{
				Days_ = value;
			}
		}
		public double Rate
		{
			get
			{
				return Rate_;
			}
			set
			{
				Rate_ = value;
			}
		}
		public DateTime Date
		{
			get
			{
				// Date is counted from today: Days 30 means 30 days after the current date, so the
				// same point gives a later Date tomorrow.
				return DateTime.Today.AddDays(Days);
			}
			set
			{
				Days = (value - DateTime.Today).Days;
			}
		}

		#endregion
		#region IPoint Members

		public double X
		{
			get
			{
				return Days;
			}
			set
			{
				// Fractions are dropped, so X = 10.7 stores 10.
				Days = (int)value;
			}
		}
		public double Y
		{
			get
			{
				return Rate;
			}
			set
			{
				Rate = value;
			}
		}

		#endregion
	}
}
