/*
 * Splits the span from option issue to expiry into evenly spaced monitoring dates, through one
 * lazily created shared instance.
 */
using System;
using System.Collections.Generic;

namespace StructuredProducts
{
	public class CPathDependentDerivativesCalculations
	{
		private static CPathDependentDerivativesCalculations Instance_;
		private CPathDependentDerivativesCalculations()
		{
		}

		public static CPathDependentDerivativesCalculations Instance
		{
			get
			{
				if (Instance_ == null) Instance_ = new CPathDependentDerivativesCalculations();
				return Instance_;
			}
		}

		public List<DateTime> CreateMonitoringDates(DateTime dateOptionIssue, DateTime dateExpiry, int monitoringPointsNumber)
		{
			List<DateTime> monitoringDates = new List<DateTime>();

			if (monitoringPointsNumber > 0)
			{
				TimeSpan lifeTime = dateExpiry - dateOptionIssue;
				TimeSpan stepTime = DivideTimeSpan(lifeTime, monitoringPointsNumber);
				DateTime currentDate = dateOptionIssue + stepTime;
				// Adds n-1 intermediate dates and then expiry itself, so the last date is exact
				// despite tick truncation. Issue Jan 1, expiry Jan 11, n=5: step 2 days gives Jan
				// 3, 5, 7, 9, then Jan 11. Zero or negative n gives an empty list.
				for (int i = 0; i < monitoringPointsNumber  -1; i++)
				{
					monitoringDates.Add(currentDate);
					currentDate += stepTime;
				}
				//Add the expiry date
				monitoringDates.Add(dateExpiry);
			}
			return monitoringDates;
		}

		private TimeSpan DivideTimeSpan(TimeSpan timeSpan, int number)
		{
			long ticks = timeSpan.Ticks;
			// Integer division drops leftover ticks, so steps can fall slightly short; the final
			// date is still the exact expiry.
			long divedTicks = ticks / number;
			TimeSpan retVal = new TimeSpan(divedTicks);
			return retVal;
		}
	}


}
