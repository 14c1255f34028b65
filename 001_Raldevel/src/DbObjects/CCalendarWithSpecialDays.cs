/*
 * Models a calendar whose holidays come from a persisted set of special days. A special day on a
 * weekend turns that weekend into a working day, and a special day on a weekday turns it into a
 * holiday. The date lists are rebuilt from the aggregated collection on every read, and IsHoliday
 * and NewDate both work from those lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.Xpo;
using DevExpress.Utils;
using DbCollection;

namespace DbObjects {
    [DefaultMembersPersistenceAttribute(DefaultMembersPersistence.None), MapInheritanceAttribute(MapInheritanceType.OwnTable)]
    public class CCalendarWithSpecialDays : CCalendar {

        public CCalendarWithSpecialDays()
            : base() {
        }
        public CCalendarWithSpecialDays(string name)
            : base(name) {
        }
        public CCalendarWithSpecialDays(Session session)
            : base(session) {
        }
        
        public override bool IsHoliday(DateTime date) {
            // Weekend dates default to holidays and weekdays to working days, and a matching
            // special date flips that default. For example, a listed Saturday is in Workdays, so
            // it is not a holiday, while a listed Wednesday is in Holidays, so it is. Both lists
            // are rebuilt from SpecialDays on each call.
            bool isHoliday = CCalendarDay.IsWeekendDate(date) && !Workdays.Contains(date) ||
                             !CCalendarDay.IsWeekendDate(date) && Holidays.Contains(date);
            return isHoliday;
        }
        [Aggregated, Association("Calendar-CalendarDay", typeof(CCalendarDay))]
        public XPCollection AggregatedSpecialDays {
            get { return GetCollection("AggregatedSpecialDays"); }
        }
        public IList SpecialDays {
            get { return AggregatedSpecialDays; }
        }

        // Dates obtained from our custom days.
        public List<DateTime> SpecialDates {
            get {
                List<DateTime> dates = new List<DateTime>();
                foreach (CCalendarDay day in SpecialDays) {
                    dates.Add(day.Date);
                }
                return dates;
            }
        }
        public List<DateTime> Holidays {
            get {
                List<DateTime> holidays = new List<DateTime>();
                foreach (CCalendarDay day in SpecialDays) {
                    if (!CCalendarDay.IsWeekendDate(day.Date))
                        holidays.Add(day.Date);
                }
                return holidays;
            }
        }
        public List<DateTime> Workdays {
            get {
                List<DateTime> workdays = new List<DateTime>();
                foreach (CCalendarDay day in SpecialDays) {
                    if (CCalendarDay.IsWeekendDate(day.Date))
                        workdays.Add(day.Date);
                }
                return workdays;
            }
        }
        // To get new date.
        public DateTime NewDate {
            get {
                DateTime latest = DateTime.Today;
                List<DateTime> dates = SpecialDates;
                // With no special days the result is today. Otherwise it is one day after the
                // latest special date: if the latest special date is the 10th, the result is the
                // 11th, whatever today is.
                if (dates.Count > 0) {
                    latest = dates[0];
                    foreach (DateTime date in dates)
                        if (date > latest) latest = date;
                    latest = latest.AddDays(1);
                }
                return latest;
            }
        }
    }
}
