/*
 * Pairs a date with a numeric value and orders instances by date alone, so sorting them gives
 * chronological order. The value plays no part in the comparison, and two entries on the same date
 * compare as equal.
 */
using System;

namespace CovariancesCalculation.TimeSeries
{
	/// <summary>
	/// Summary description for CValueAtDate.
	/// </summary>
	public class CValueAtDate : IComparable
	{
		private DateTime Date_;
		private double Value_;

		public CValueAtDate(DateTime date, double value)
		{
			Date = date;
			Value = value;
		}

		public CValueAtDate()
		{
		}
        public DateTime Date
		{
			get { return Date_; }
			set { Date_ = value; }
		}

		public double Value
		{
			get { return Value_; }
			set	{ Value_ = value; }
		}
        #region IComparable Members

        public int CompareTo(object obj)
        {
            // An object of another type makes this cast throw, and null fails on the Date access
            // below.
            CValueAtDate val = (CValueAtDate)obj;

            int result = 0;

            if (Date < val.Date)
                result = -1;
            else if (Date > val.Date)
                result = 1;

            return result;
        }

        public string GetDescription(string delimiter)
        {
            string result = string.Format("{0}{1}{2}", Date, delimiter, Value);
            return result;
        }

        public string GetDescription()
        {
            return GetDescription(", ");
        }

        public override string ToString()
        {
            return GetDescription();
        }

        #endregion
    }
}
