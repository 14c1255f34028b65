/*
 * Describes a date filter on one field in two forms: Sql renders it as a WHERE fragment and
 * Includes tests a single DateTime in memory, both reading the same three fields. When
 * CurrentDateOnly is set the bounds are ignored and the filter means from today's midnight on.
 * Otherwise DateFrom and DateTill bound it, with MinValue and MaxValue meaning no bound. The two
 * setters keep DateFrom <= DateTill.
 */
using System;
using System.Globalization;
using System.Threading;

namespace DbCollection
{
	public class CCriteriaDateCurrent : CCriteria
	{
		private DateTime DateTill_ = DateTime.MaxValue;
		private bool CurrentDateOnly_ = false;
		private DateTime DateFrom_ = DateTime.MinValue;

		public CCriteriaDateCurrent(string fieldName) : base(fieldName) { }
		public CCriteriaDateCurrent(string fieldName, string propertyName) : base(fieldName, propertyName) { }
		public override string Sql
		{
			get
			{
				string Result = "";
				// The thread culture is switched to en-US so the date text in the fragment does
				// not depend on the user's regional settings, and it is put back before returning.
				CultureInfo culture = Thread.CurrentThread.CurrentCulture;
				Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

				if (CurrentDateOnly_)
				{
					DateTime dat = DateTime.Now;
					dat = new DateTime(dat.Year, dat.Month, dat.Day);
					Result = Result + FieldName + ">='" + dat.ToString() + "'";
				}
				else
				{
					if (DateFrom_ > DateTime.MinValue)
						Result = Result + FieldName + ">='" + DateFrom_.ToString() + "'";
					if (DateTill_ < DateTime.MaxValue)
					{
						// " AND " is added only when a lower bound was already written; with
						// neither bound set, Sql returns an empty string.
						if (Result.Length > 0)
						{
							Result += " AND ";
						}
						Result = Result + FieldName + "<='" + DateTill_.ToString() + "'";
					}
				}
				Thread.CurrentThread.CurrentCulture = culture;

				return Result;
			}
		}

		public override bool Includes(object obj)
		{
			if (!(obj is DateTime))
				throw new ArgumentException("Parameter must be type of DateTime.");
			DateTime dat = (DateTime)obj;
			if (CurrentDateOnly_)
			{
				DateTime now = DateTime.Now;
				now = new DateTime(now.Year, now.Month, now.Day);
				// Any time today or later passes, because the cut-off is today's midnight.
				if (dat < now)
					return false;
			}
			else
			{
				if (dat < DateFrom_)
				{
					return false;
				}
				if (dat > DateTill_)
				{
					return false;
				}
			}
			return true;
		}

		public static DateTime CurrentDate = new DateTime(9999, 1, 1);

		public DateTime DateFrom
		{
			get
			{
				return DateFrom_;
			}
			set
			{
				// Each setter checks against the other bound as it stands, so to move a range
				// later set DateTill first, and to move it earlier set DateFrom first.
				if (value > DateTill_) throw new ArgumentException("DateFrom must be <= DateTill.");
				DateFrom_ = value;
			}
		}
		public DateTime DateTill
		{
			get
			{
				return DateTill_;
			}
			set
			{
				if (value < DateFrom_) throw new ArgumentException("DateTill must be >= DateFrom.");
				DateTill_ = value;
			}
		}
		public bool CurrentDateOnly { get { return this.CurrentDateOnly_; } set { this.CurrentDateOnly_ = value; } }
	}
}
