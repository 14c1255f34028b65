/*
 * Persistent record of one special date in a calendar, stored in CalendarDays and linked to its
 * calendar through the "Calendar-CalendarDay" association. The Calendar property maps a stored
 * null to CCalendar.NullCalendar and back, while PersistentCalendar exposes the raw reference. The
 * Date setter refuses a date the linked calendar already lists in SpecialDates, and instances sort
 * by Date.
 */
using System;
using System.Windows.Forms;

using DevExpress.Xpo;
using DbCollection;

#pragma warning disable 0649 // Field '...' is never assigned to, and will always have its default value null
//the compiler cannot see that the assignment occurs via reflection
#pragma warning disable 0169 // The private field '***' is never used
//the compiler cannot see that the assignment occurs via reflection

namespace DbObjects
{
	[OwnerName("PersistentCalendar")]
	[Persistent("CalendarDays"), DefaultMembersPersistence(DefaultMembersPersistence.Persistent)]
	public class CCalendarDay : DbCollection.CXpoObject, IComparable, Settings.IPropertiesInfo
	{
		[Persistent("CalendarId"), Association("Calendar-CalendarDay")]
		private CCalendarWithSpecialDays Calendar_;

		[Persistent("Date")]
		private DateTime Date_;

		public CCalendarDay() : this(null, DateTime.Today) { }
		public CCalendarDay(CCalendarWithSpecialDays calendar, DateTime date)
			: base()
		{
			Calendar = calendar;
			Date = date;
		}
		public CCalendarDay(Session session)
			: base(session)
		{
		}

		public CCalendarWithSpecialDays PersistentCalendar { get { return Calendar_; } set { Calendar_ = value; } }
		/// <summary>
		/// Reading an unset calendar yields NullCalendar, and assigning NullCalendar stores null,
		/// so the null object never reaches the stored field.
		/// </summary>
		public CCalendarWithSpecialDays Calendar { get { return Calendar_ == null ? (CCalendarWithSpecialDays)CCalendar.NullCalendar : Calendar_; } set { Calendar_ = value == CCalendar.NullCalendar ? null : value; } }

		public DateTime Date
		{
			get { return Date_; }
			set
			{
				// The check is skipped when no calendar is linked or the date is unchanged; the
				// two-argument constructor sets Calendar before Date so that the new date is
				// checked.
				if (value != Date_ && Calendar_ != null && Calendar_.SpecialDates.Contains(value))
					throw new DraroVel.Validation.UserException("This day is already present in this calendar.");
				Date_ = value;
			}
		}

		public bool IsWeekend
		{
			get { return IsWeekendDate(Date); }
		}

		public static bool IsWeekendDate(DateTime date) { return date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday; }

		/// <summary>
		/// The label inverts the ordinary meaning of the day: a special Saturday or Sunday reads
		/// "Workday", and a special weekday reads "Holiday".
		/// </summary>
		public string SpecialStatus { get { return IsWeekend ? "Workday" : "Holiday"; } }

		public override string ToString() { return Date.ToShortDateString(); }

		public int CompareTo(object obj)
		{
			CCalendarDay date = obj as CCalendarDay;
			// Anything that is not a CCalendarDay, null included, compares as equal.
			return date == null ? 0 : Date.CompareTo(date.Date);
		}

		#region IPropertiesInfo Members

		public Settings.CPropertyInfoCollection PropertiesInfo
		{
			get
			{
				Settings.CPropertyInfoCollection Result = new Settings.CPropertyInfoCollection();
				Result.Add("Date", "Date", "", "Main", typeof(DateTime), true);
				Result.Add("SpecialStatus", "Status", "", "Main", typeof(string), false);

				return Result;
			}
		}

		#endregion
	}
}
