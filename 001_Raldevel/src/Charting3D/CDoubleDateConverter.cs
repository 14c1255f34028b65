/*
 * Converts a DateTime to and from a double that counts days, fractions included, from the fixed
 * FixedDate.
 */
using System;

namespace Charting3D
{
    public abstract class CDoubleDateConverter
    {
        public static readonly DateTime FixedDate = new DateTime(2006, 1, 1);
        public static DateTime ToDate(double doubleData)
        {
            // Fractions become time of day: 1.5 gives FixedDate plus 36 hours.
            DateTime date = FixedDate.Add(TimeSpan.FromDays(doubleData));
            return date;
        }
        public static double ToDouble(DateTime date)
        {
            double doubleData = (date.Subtract(FixedDate)).TotalDays;
            return doubleData;
        }
    }
}
