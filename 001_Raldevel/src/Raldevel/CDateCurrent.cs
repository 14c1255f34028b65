/*
 * Keeps a date together with a flag meaning "use the current moment". Static helpers treat
 * CurrentDateConstant as a marker for the current date: GetDate(date, isCurrent) turns the flag
 * into the marker, and GetDate(date) turns the marker into DateTime.Now. Any other date passes
 * through unchanged.
 */
using System;

namespace Raldevel
{
    public class CDateCurrent
    {
        public static DateTime CurrentDateValue
        {
            get
            {
                return DateTime.Now;
            }
        }

        public static bool IsDateCurrent(DateTime date)
        {
            bool res = date == CurrentDateConstant;
            return res;
        }
        public static DateTime GetDate(DateTime date)
        {
            DateTime dt = date;
            if (IsDateCurrent(date))
                dt = CurrentDateValue;
            return dt;
        }
        public static DateTime GetDate(DateTime date, bool isCurrent)
        {
            if (isCurrent)
                date = CurrentDateConstant;
            DateTime dateRes = GetDate(date);
            return dateRes;
        }

        /// <summary>
        /// IsDateCurrent compares against this marker by exact equality. It is a writable static,
        /// so changing it changes which dates every caller treats as current.
        /// </summary>
        public static DateTime CurrentDateConstant = new DateTime(9999, 1, 1);

        private DateTime Date_ = DateTime.Today;
        private bool IsCurrent_ = false;

        public CDateCurrent(DateTime date)
        {
            Date = date;
        }
        public CDateCurrent(DateTime date, bool isCurrent)
        {
            Date = date;
            IsCurrent = isCurrent;
        }
        /// <summary>
        /// With no date given, Date stays at today and the object is marked current.
        /// </summary>
        public CDateCurrent()
        {
            IsCurrent = true;
        }

        public DateTime Date
        {
            get { return Date_; }
            set { Date_ = value; }
        }
        public bool IsCurrent
        {
            get { return IsCurrent_; }
            set {
                IsCurrent_ = value;
            }
        }
    }
}
