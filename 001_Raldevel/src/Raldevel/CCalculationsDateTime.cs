/*
 * Converts between dates and year fractions, and counts business days. The actual-day methods
 * divide calendar days by DaysInYear, which is 365 by default. The 30/360 pair works on year,
 * month and day parts with 30-day months. A business day is any day that is not a Saturday or
 * Sunday. A lazily created shared Instance holds the DaysInYear setting.
 */
namespace Raldevel
{
	using System;

	public class CCalculationsDateTime
	{
		#region Variables

		private static CCalculationsDateTime		Instance_;

		private double								DaysInYear_ = 365.0;

		#endregion

		#region Construction & Destruction

		public CCalculationsDateTime()
		{
		}

		#endregion

		#region Properties

		public static CCalculationsDateTime Instance
		{ 
			get 
			{
				if (Instance_ == null)
					Instance_ = new CCalculationsDateTime();

				return Instance_;
			}
		}

		public double DaysInYear
		{ 
			get 
			{ 
				return DaysInYear_;
			}
		
			set 
			{ 
				DaysInYear_ = value;
			}
		}

		#endregion

		#region Methods

		public int GetDaysInYear(Curves.enmBases basis)
		{
			// ACT/360 and ACT/365 carry their day count as their value; ACT/ACT takes the length of a year.
			int days = basis == Curves.enmBases.ACTACT ? (int)DaysInYear : (int)basis;
			return days;
		}

		public double GetYearsPeriod(System.DateTime dateFrom, System.DateTime dateTill)
		{
			TimeSpan timeSpan = dateTill - dateFrom;
			
			// For example, 1 Jan to 1 Jul 2021 is 181 days, which gives 181/365 ≈ 0.496 years. A
			// till date earlier than the from date gives a negative result.
			double years = timeSpan.TotalDays / DaysInYear;

			return years;
		}

		public DateTime GetDateTill(DateTime dateFrom, double timeToExpiry)
		{
			double days = timeToExpiry * DaysInYear;


			DateTime dateTill = dateFrom.AddDays(days);

			return dateTill;
		}

		public double GetTimeToExpiry(System.DateTime dateFrom, System.DateTime dateTill)
		{
			double ret = GetYearsPeriod(dateFrom, dateTill);
			return ret;
		}

		public bool IsFirstDateGreater(System.DateTime firstDate, System.DateTime secondDate, 
			bool secondDateIsCurrent)
		{
			if (secondDateIsCurrent)
				secondDate = System.DateTime.Now;

			bool greater = firstDate > secondDate;

			return greater;
		}

		public double GetYearsPeriod30360(System.DateTime dateFrom, System.DateTime dateTill)
		{
			int fromYear = dateFrom.Year;
			int tillYear = dateTill.Year;
			int fromMonth = (int)dateFrom.Month;
			int tillMonth = (int)dateTill.Month;
			int fromDay = dateFrom.Day;
			int tillDay = dateTill.Day;

			int years = tillYear - fromYear;
			int months = tillMonth-fromMonth;
			if (months < 0)
			{
				years--;
				months += 12;
			}
			int days = tillDay - fromDay;
			// The day difference is clamped to ±29 before borrowing. For example, 15 Jan to 10
			// Mar: 2 months and -5 days borrow to 1 month and 25 days, which gives 55/360 ≈ 0.153.
			if (days > 29) days = 29;
			if (days < -29) days = -29;

			if (days < 0)
			{
				months--;
				if (months < 0)
				{
					years--;
					months += 12;
				}
				days += 30;
			}

			double ret = (double)years + ((double)months * 30.0 / 360.0) + (double)days / 360.0;

			return ret;
		}

		public DateTime GetDateTill30360(DateTime dateFrom, double timeToExpiry)
		{
			// Whole years are added directly, the remainder becomes whole months, and what is left
			// becomes 360ths of a year as days. Overflow past 12 months or 30 days carries
			// forward.
			int year = (int)timeToExpiry + (int)dateFrom.Year;
			timeToExpiry -= (int)timeToExpiry;
			int month = (int)(timeToExpiry * 12);
			month = (int)dateFrom.Month + month;
			int newMonth;
			if (month > 12)
			{
				year++;
				newMonth = month - 12;
			}
			else
				newMonth = month;

			timeToExpiry -= (month - dateFrom.Month) / 12.0;
			int day = (int)(timeToExpiry * 360);
			day += dateFrom.Day;
			int newDay;
			if (day > 30)
			{

				if (newMonth == 12)
				{
					year++;
					newMonth = 1;
				}
				else
					newMonth++;
				newDay = day - 30;
			}
			else
				newDay = day;

			// The day is capped at the target month's length, so a result that lands on 30 Feb
			// becomes the last day of February.
			newDay = Math.Min(newDay, DateTime.DaysInMonth(year, newMonth));
			DateTime dt = new DateTime(year, newMonth, newDay);

			return dt;
		}

		public int BusinessDaysBetweenDates(DateTime dateFrom, DateTime dateTill)
		{
			int count = 0;
			// Both dates are pinned to the same time of day so that the one-day steps land exactly
			// on dateTill. The start day is excluded and the end day counted, so Friday to Monday
			// gives 1, and the sign is negated when dateTill is earlier.
			dateFrom = new DateTime(dateFrom.Year, dateFrom.Month, dateFrom.Day, 23, 59, 0);
			dateTill = new DateTime(dateTill.Year, dateTill.Month, dateTill.Day, 23, 59, 0);
			int sign = dateFrom < dateTill ? 1 : -1;
			while(dateFrom != dateTill)
			{
				dateFrom = dateFrom.AddDays(sign);
				if (IsBusinessDay(dateFrom)) count++;
			}
			count *= sign;
			return count;
		}

		public DateTime AddBusinessDays(DateTime date, int days)
		{
			// A zero count returns date unchanged, even on a weekend. Otherwise the result is
			// always a business day, so Friday plus 1 gives Monday.
			if (days < 0) throw new ArgumentException();
			DateTime result = date;
			while(days > 0)
			{
				result = result.AddDays(1);
				if (IsBusinessDay(result))
					days--;
			}

			return result;
		}

		public bool IsBusinessDay(DateTime date)
		{
			bool ret = !IsHoliday(date);
			return ret;
		}

		public bool IsHoliday(DateTime date)
		{
			bool ret = (date.DayOfWeek == DayOfWeek.Saturday || 
					   date.DayOfWeek == DayOfWeek.Sunday);
			return ret;
		}

		#endregion
	}
}
