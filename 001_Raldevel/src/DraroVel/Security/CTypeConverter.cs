using System;
using DraroVel.Security;

namespace DraroVel.Security
{
	public class CTypeConverter
	{
		private static CTypeConverter Instance_;
        private DateTime DateStart = new DateTime(1900, 1, 1);
		
        public CTypeConverter()
        { }
		
		public static CTypeConverter Instance
		{
			get
			{
				if (Instance_ == null) Instance_ = new CTypeConverter();
				
				return Instance_;
			}
		}
		/// <summary>
		/// Convert Date to long type value
		/// </summary>
		/// <param name="value">Date</param>
		/// <returns>long presentation of Date </returns>
        public long ToLong(DateTime value)
		{
            // Whole days since 1900-01-01; the time of day is dropped and earlier dates give
            // negative numbers.
            long ticks = (value - DateStart).Days;

            return ticks;
		}
		/// <summary>
		/// Convert string to long type value
		/// </summary>
		/// <param name="value">string</param>
		/// <returns>long presentation of string length</returns>
        public long ToLong(string value)
		{
            // Null counts as length 0.
            if (value == null) value = "";
            long length = value.Length;
            return length;
		}
        public DateTime ToDateTime(long value)
        {
            DateTime date = DateStart.AddDays(value);
            return date;
        }
	}
}
