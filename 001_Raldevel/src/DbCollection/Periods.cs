/*
 * Builds the standard reporting periods for the current and previous week, month, quarter and year
 * from the local clock. It also defines criteria that turn a field filter into an SQL fragment or
 * test a value in memory. Each period runs from midnight of its first day to one second before the
 * next period starts. CreatePeriods then pulls every end that lies after now back to the last
 * second of today. CCriteria reads a named property by reflection and passes its value to
 * Includes. CCriteriaDate either follows a CPeriod or holds explicit bounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Data;
using DevExpress.Xpo;
using BaseClasses;
using DbObjects;

namespace DbCollection
{
    public class CPeriods
    {
        private static ArrayList Collection_ = null;


        private CPeriods()
        {
        }


        public static CPeriod ThisWeek
        {
            get
            {
                DateTime now = DateTime.Now;
                DateTime monday;
                // DayOfWeek counts Sunday as 0 and Monday as 1, so weeks start on Monday. On
                // Wednesday (3) the offset is 1 - 3 = -2 days; on Sunday it is -6.
                int day = (int)now.DayOfWeek;
                if (day > 0)
                {
                    monday = now.AddDays(1 - day);
                }
                else
                {
                    monday = now.AddDays(-6);
                }

                // The time of day is dropped so the period starts at midnight.
                DateTime dateFrom = new DateTime(monday.Year, monday.Month, monday.Day);
                // One week later, minus one second, is Sunday 23:59:59.
                DateTime dateTill = dateFrom.AddDays(7);
                dateTill = dateTill.AddSeconds(-1);
                CPeriod period = new CPeriod(dateFrom, dateTill, "This Week");
                return period;
            }
        }
        public static CPeriod ThisMonth
        {
            get
            {
                DateTime now = DateTime.Now;
                DateTime dateFrom = new DateTime(now.Year, now.Month, 1);
                DateTime dateTill = dateFrom.AddMonths(1);
                dateTill = dateTill.AddSeconds(-1);
                CPeriod period = new CPeriod(dateFrom, dateTill, "This Month");
                return period;
            }
        }
        public static CPeriod ThisQuarter
        {
            get
            {
                DateTime now = DateTime.Now;
                int firstMonth = 0;
                int nowMonth = now.Month;
                // The quarter start comes from month % 3. Month 5 gives remainder 2, so the
                // quarter starts in month 4. Month 12 gives remainder 0 and a start in month 10.
                // Month 1 gives remainder 1 and a start in month 1.
                switch (nowMonth % 3)
                {
                    case 0:
                        firstMonth = nowMonth - 2;
                        break;
                    case 1:
                        firstMonth = nowMonth;
                        break;
                    case 2:
                        firstMonth = nowMonth - 1;
                        break;
                }
                DateTime dateFrom = new DateTime(now.Year, firstMonth, 1);
                DateTime dateTill = dateFrom.AddMonths(3);
                dateTill = dateTill.AddSeconds(-1);
                CPeriod period = new CPeriod(dateFrom, dateTill, "This Quarter");
                return period;
            }
        }
        public static CPeriod ThisYear
        {
            get
            {
                DateTime now = DateTime.Now;
                DateTime dateFrom = new DateTime(now.Year, 1, 1);
                DateTime dateTill = dateFrom.AddYears(1);
                dateTill = dateTill.AddSeconds(-1);
                CPeriod period = new CPeriod(dateFrom, dateTill, "This Year");
                return period;
            }
        }
        public static CPeriod LastWeek
        {
            get
            {
                DateTime now = DateTime.Now;
                DateTime monday;
                int day = (int)now.DayOfWeek;
                if (day > 0)
                {
                    // This goes back one week further than ThisWeek. On Wednesday (3) the offset
                    // is -9 days; on Sunday it is -13.
                    monday = now.AddDays(-day - 6);
                }
                else
                {
                    monday = now.AddDays(-13);
                }

                DateTime dateFrom = new DateTime(monday.Year, monday.Month, monday.Day);
                DateTime dateTill = dateFrom.AddDays(7);
                dateTill = dateTill.AddSeconds(-1);
                CPeriod period = new CPeriod(dateFrom, dateTill, "Last Week");
                return period;
            }
        }
        public static CPeriod LastMonth
        {
            get
            {
                DateTime now = DateTime.Now;
                // The end anchor is the first of this month. The start is one month earlier, and
                // the end becomes one second before the anchor, so mid-March gives 1 February
                // 00:00 through the last second of February.
                DateTime dateTill = new DateTime(now.Year, now.Month, 1);
                DateTime dateFrom = dateTill;
                dateFrom = dateFrom.AddMonths(-1);
                dateTill = dateTill.AddSeconds(-1);
                CPeriod period = new CPeriod(dateFrom, dateTill, "Last Month");
                return period;
            }
        }
        public static CPeriod LastQuarter
        {
            get
            {
                DateTime now = DateTime.Now;
                // Moving three months back first lets the same remainder rule find the previous
                // quarter. From January this lands in October, and the year comes from now1, so it
                // is the previous year.
                DateTime now1 = now.AddMonths(-3);
                int firstMonth = 0;
                int now1Month = now1.Month;
                switch (now1Month % 3)
                {
                    case 0:
                        firstMonth = now1Month - 2;
                        break;
                    case 1:
                        firstMonth = now1Month;
                        break;
                    case 2:
                        firstMonth = now1Month - 1;
                        break;
                }
                DateTime dateFrom = new DateTime(now1.Year, firstMonth, 1);
                DateTime dateTill = dateFrom.AddMonths(3);
                dateTill = dateTill.AddSeconds(-1);
                CPeriod period = new CPeriod(dateFrom, dateTill, "Last Quarter");
                return period;
            }
        }
        public static CPeriod LastYear
        {
            get
            {
                DateTime now = DateTime.Now;
                // This spans the previous calendar year, from 1 January 00:00 to 31 December
                // 23:59:59.
                DateTime dateTill = new DateTime(now.Year, 1, 1);
                DateTime dateFrom = dateTill.AddYears(-1);
                dateTill = dateTill.AddSeconds(-1);
                CPeriod period = new CPeriod(dateFrom, dateTill, "Last Year");
                return period;
            }
        }


        public static ICollection Collection
        {
            get
            {
                // The list is built on the first access and then reused, so its dates reflect the
                // day of that first call.
                if (Collection_ == null)
                {
                    Collection_ = CreatePeriods(true);
                }

                return Collection_;
            }
        }

        public static ArrayList CreatePeriods(bool allowFutureDates)
        {
            ArrayList collection = new ArrayList();

            collection.Add(ThisWeek);
            collection.Add(ThisMonth);
            collection.Add(ThisQuarter);
            collection.Add(ThisYear);
            collection.Add(LastWeek);
            collection.Add(LastMonth);
            collection.Add(LastQuarter);
            collection.Add(LastYear);

            // The "This" periods end after now, so this loop moves their DateTill to today
            // 23:59:59. The "Last" periods end before now and keep their end dates.
            foreach (CPeriod period in collection)
                period.DateTill = GetDate(period.DateTill, allowFutureDates);

            return collection;
        }

        private static DateTime GetDate(DateTime date, bool allowFutureDates)
        {
            DateTime result = date;
            // The allowFutureDates argument is not used. Any date later than now is replaced with
            // the last second of today.
            if (date > DateTime.Now)
                result = DateTime.Today.AddDays(1).AddSeconds(-1);
            return result;
        }
    }

    /// <summary>
    /// Base for a filter on one column. FieldName is written into SQL, and PropertyName names the
    /// object property tested in memory. The one-argument constructor uses the same name for both.
    /// </summary>
    public abstract class CCriteria
    {
        private string FieldName_;
        private string PropertyName_;


        public CCriteria()
        {
        }
        public CCriteria(string fieldName)
            : this(fieldName, fieldName)
        {
        }
        public CCriteria(string fieldName, string propertyName)
        {
            FieldName_ = fieldName;
            PropertyName_ = propertyName;
        }


        public string FieldName
        {
            get { return FieldName_; }
            set { FieldName_ = value; }
        }
        public string PropertyName
        {
            get { return PropertyName_; }
            set { PropertyName_ = value; }
        }
        public abstract string Sql
        {
            get;
        }


        /// <summary>
        /// The base version matches nothing, so a subclass must override it for any value to pass.
        /// </summary>
        public virtual bool Includes(object value)
        {
            return false;
        }
        /// <summary>
        /// This returns false when PropertyName is null or the type has no public property of that
        /// name. A null obj throws at GetType.
        /// </summary>
        public virtual bool IncludesObjectProperty(object obj)
        {
            if (PropertyName_ == null)
                return false;

            Type type = obj.GetType();
            System.Reflection.PropertyInfo info = type.GetProperty(PropertyName_);
            if (info == null)
                return false;

            object value = info.GetValue(obj, null);

            return Includes(value);
        }
    }

    /// <summary>
    /// DateTime.MinValue and MaxValue mark an open lower or upper bound.
    /// </summary>
    public class CCriteriaDate : CCriteria
    {
        private CPeriod Period_ = null;
        private DateTime DateFrom_ = DateTime.MinValue;
        private DateTime DateTill_ = DateTime.MaxValue;


        public CCriteriaDate(string fieldName)
            : base(fieldName)
        {
        }
        public CCriteriaDate(string fieldName, string propertyName)
            : base(fieldName, propertyName)
        {
        }


        #region CCriteria Members
        public override string Sql
        {
            get
            {
                // The thread culture is switched to en-US while dates are concatenated, so they
                // are written month before day with an AM/PM time. The previous culture is
                // restored before returning.
                CultureInfo oldCI = Thread.CurrentThread.CurrentCulture;
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

                string str = "";
                // A bound is written only when it is not open. Two bounds are joined with AND, and
                // no bounds yield an empty string.
                if (DateFrom > DateTime.MinValue)
                    str += FieldName + ">='" + DateFrom + "'";
                if (DateTill < DateTime.MaxValue)
                {
                    if (str.Length > 0)
                    {
                        str += " AND ";
                    }
                    str += FieldName + "<='" + DateTill + "'";
                }

                Thread.CurrentThread.CurrentCulture = oldCI;

                return str;
            }
        }
        /// <summary>
        /// Anything other than a DateTime throws. Both bounds are inclusive.
        /// </summary>
        public override bool Includes(object obj)
        {
            if (! (obj is DateTime))
                throw new ArgumentException("Parameter must be type of DateTime.");

            DateTime dateTime = (DateTime)obj;
            if (dateTime < DateFrom)
            {
                return false;
            }
            else if (dateTime > DateTill)
            {
                return false;
            }

            return true;
        }
        #endregion
        public CPeriod Period
        {
            get { return Period_; }
            // A non-null period copies its bounds into the fields, so they stay in place after
            // Period is later cleared. Setting null leaves the fields as they were.
            set
            {
                Period_ = value;
                if (value != null)
                {
                    DateFrom_ = value.DateFrom;
                    DateTill_ = value.DateTill;
                }
            }
        }
        public DateTime DateFrom
        {
            get
            {
                // A period that is set takes precedence over the stored field.
                DateTime dateTime = DateFrom_;
                if (Period != null)
                    dateTime = Period.DateFrom;

                return Functions.GetValidSqlDate(dateTime);
            }
            set
            {
                // Clearing Period first makes the explicit bound take effect. The other bound
                // keeps the value copied from the former period.
                Period = null;
                DateFrom_ = value;
            }
        }
        public DateTime DateTill
        {
            get
            {
                DateTime dateTime = DateTill_;
                if (Period != null)
                    dateTime = Period.DateTill;

                return Functions.GetValidSqlDate(dateTime);
            }
            set
            {
                Period = null;
                DateTill_ = value;
            }
        }
    }
}
