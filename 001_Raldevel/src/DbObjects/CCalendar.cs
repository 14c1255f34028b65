using System;
using System.Collections.Generic;
using DevExpress.Xpo;
using Log;
using Settings;

namespace DbObjects
{
	/// <summary>
	/// Represents calendar of holidays and days when non-working day becomes working day.
	/// </summary>
	[DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent)]
	[Persistent("Calendars")]
	public class CCalendar : DbCollection.CXpoObject,  IComparable, IPropertiesInfo
	{
		public CCalendar()
		{
		}

    public CCalendar(string name)
    {
      Name = name;
    }

		public CCalendar(Session session)
			: base(session)
		{
		}

		/// <summary>
		/// Stored column is limited to 50 characters.
		/// </summary>
		[Size(50)]
		[Persistent("Name")]
		private string Name_ = "Calendar";
		public string Name
		{
			get { return Name_; }
			set { Name_ = value; }
		}

		[Persistent("Description")]
		[Size(50)]
		private string Description_ = "";

		public string Description
		{
			get { return Description_; }
			set { Description_ = value; }
		}

    /// <summary>
    /// This method returns 'true' if specified date is holiday.
    /// Method could be overrided by derived classes to implement other calendar algorithms.
    /// </summary>
		public virtual bool IsHoliday(DateTime date)
		{
			return CCalendarDay.IsWeekendDate(date);
		}

		public bool IsWorkday(DateTime date)
		{
			return !IsHoliday(date);
		}

    /// <summary>
    /// Shifts date towards future until workday date found. If specified date is workday, it's returned.
    /// </summary>
    public DateTime FirstWorkday(DateTime date)
    {
      // Returns the date itself when it is already a workday.
      while (IsHoliday(date))
        date = date.AddDays(1);
      return date;
    }

    /// <summary>
    /// Shifts date towards future and stops at nearest workday.
    /// </summary>
		public DateTime NextWorkday(DateTime date)
		{
			return NextWorkday(date, 1);
		}

    /// <summary>
    /// Shifts date towards future until nearest 'count' workday date found.
    /// </summary>
    public DateTime NextWorkday(DateTime date, int count)
    {
      return NextWorkday(date, count, COperationLogSimple.Empty);
    }

    /// <summary>
    /// Shifts date towards future until nearest 'count' workday date found and logs all actions.
    /// </summary>
		public DateTime NextWorkday(DateTime date, int count, COperationLogSimple opl)
		{
			// The start date is never returned; the search begins the next day. A count of 0 or
			// less returns the date unchanged.
			if (count == 1)
				opl.Add("Looking for nearest workday after {0}.", date);
			else
				opl.Add("Looking for workday which is {0} workdays after {1}.", count, date);

			for (int i = 0; i < count; i++)
				while (true)
				{
					date = date.AddDays(1);
					if (!IsHoliday(date))
						break;
					// Called only to log why the skipped day is not a workday.
					GetDayType(date, opl);
				}

			return date;
		}

		/// <summary>
		/// Weekend days are judged by weekday, but whether they are worked comes from IsHoliday, so
		/// overrides can turn a weekend into a workday.
		/// </summary>
		public enmDayTypes GetDayType(DateTime date)
		{
			enmDayTypes result;
			if (date.DayOfWeek == DayOfWeek.Saturday ||
				date.DayOfWeek == DayOfWeek.Sunday)
			{
				if (IsHoliday(date))
					result = enmDayTypes.RegularWeekend;
				else
					result = enmDayTypes.WorkdayOnWeekend;
			}
			else
			{
				if (IsHoliday(date))
					result = enmDayTypes.HolidayDuringWorkweek;
				else
					result = enmDayTypes.RegularWorkday;
			}
			return result;
		}

    /// <summary>
    /// Gets day type and logs all actions.
    /// </summary>
    public enmDayTypes GetDayType(DateTime date, COperationLogSimple opl)
    {
      enmDayTypes dt = GetDayType(date);
      if (dt == enmDayTypes.HolidayDuringWorkweek)
        opl.Add("{0} is a holiday on work day {1}.", date, date.DayOfWeek);
      else if (dt == enmDayTypes.RegularWeekend)
        opl.Add("{0} is on weekend.", date);
      else if (dt == enmDayTypes.RegularWorkday)
        opl.Add("{0} is a regular work day.", date);
      else if (dt == enmDayTypes.WorkdayOnWeekend)
        opl.Add("{0} is a work day on {1}.", date, date.DayOfWeek);
      return dt;
    }

		public override string ToString()
		{
			return Name;
		}

		#region IComparable Members

		/// <summary>
		/// Calendars compare by name.
		/// </summary>
		public int CompareTo(object obj)
		{
			return ToString().CompareTo(obj.ToString());
		}

		#endregion

		#region IPropertiesInfo Members

		public CPropertyInfoCollection PropertiesInfo
		{
			get { return PropertiesInfoForTable; }
		}

		public static CPropertyInfoCollection PropertiesInfoForTable
		{
			get
			{
				CPropertyInfoCollection propInfo = new CPropertyInfoCollection(typeof(CCalendar));
				propInfo.Add("ObjectId", "ID", "", "Main", typeof(Int32), false);
				propInfo.Add("Name", "Name", "", "Main", typeof(String), true);
				propInfo.Add("Description", "Description", "", "Main", typeof(String), true);
				return propInfo;
			}
		}

		/// <summary>
		/// Builds a new collection each call, so removing ObjectId does not change the table list.
		/// </summary>
		public static CPropertyInfoCollection PropertiesInfoForForm
		{
			get
			{
				CPropertyInfoCollection propInfo = PropertiesInfoForTable;
				propInfo.Remove("ObjectId");
				return propInfo;
			}
		}
		#endregion

    private static CCalendar NullCalendar_;
    /// <summary>
    /// A single shared "&lt;None&gt;" calendar created on first use, with special-days support.
    /// </summary>
    public static CCalendar NullCalendar
    {
      get
      {
        if (NullCalendar_ == null)
          NullCalendar_ = new CCalendarWithSpecialDays("<None>");
        return NullCalendar_;
      }
    }
	}
}
