/*
 * Builds simulated price paths as time series. The date-list overload sorts the dates and places
 * the initial price on the earliest one. For each later distinct date, it multiplies the last
 * price by e raised to a random return. The Monte Carlo engine draws that return for the year
 * fraction between the two dates. The other overloads first build the date list from a start, an
 * end, a step and special dates. The overload without a step uses a step longer than the whole
 * range, which leaves only the start, the end and the special dates. The engine falls back to the
 * shared CMonteCarloValuationEngine instance when none is set.
 */
using System;
using System.Collections.Generic;
using CovariancesCalculation.TimeSeries;
using Raldevel;
namespace StructuredProducts
{
    public class CRandomPricePathGenerator
    {
        /// <summary>
        /// Set through the constructor or the setter. Reading it while it is null fills it with the
        /// shared instance.
        /// </summary>
        private CMonteCarloValuationEngine MonteCarloValuationEngine_;
        public CRandomPricePathGenerator()
        {
        }
        public CRandomPricePathGenerator(CMonteCarloValuationEngine engine)
        {
            MonteCarloValuationEngine = engine;
        }
        public CMonteCarloValuationEngine MonteCarloValuationEngine
        {
            get
            {
                if(MonteCarloValuationEngine_==null)
                    MonteCarloValuationEngine_=CMonteCarloValuationEngine.Instance;
                return MonteCarloValuationEngine_;
            }
            set { MonteCarloValuationEngine_ = value; }
        }
        public virtual CTimeSeries GenerateRandomPricePath(List<DateTime> datesToInclude, double volatility, double expectedReturn, double initialPrice)
        {
            CTimeSeries timeSeries = new CTimeSeries();
            // The caller's list is sorted in place. At least one date is expected, since the first
            // one receives the initial price.
            datesToInclude.Sort();
            IEnumerator<DateTime> dateEnumerator = datesToInclude.GetEnumerator();
            dateEnumerator.MoveNext();
            DateTime startDate=dateEnumerator.Current;
            timeSeries.Add(startDate, initialPrice);
            DateTime lastDate = startDate;
            double lastPrice = initialPrice;
            double countOfDaysInYear = Raldevel.CCalculationsDateTime.Instance.DaysInYear;
            while(dateEnumerator.MoveNext())
            {
                DateTime thisObservationDate = dateEnumerator.Current;
                // Repeated dates sit next to each other after sorting, so each repeat is skipped
                // and every date appears once.
                if(thisObservationDate != lastDate)
                {
                    double yearsPeriod=CCalculationsDateTime.Instance.GetYearsPeriod(lastDate, thisObservationDate);
                    double randomReturn = MonteCarloValuationEngine.GenerateRandomReturn(volatility, expectedReturn, yearsPeriod);
                    // Example: a last price of 100 and a random return of 0.05 give 100·e^0.05 ≈
                    // 105.13. Prices built this way stay positive when the initial price is
                    // positive.
                    double thisPrice = lastPrice * Math.Exp(randomReturn);
                    timeSeries.Add(thisObservationDate, thisPrice);
                    lastDate = thisObservationDate;
                    lastPrice = thisPrice;
                }
            }
            return timeSeries;
        }
        public virtual CTimeSeries GenerateRandomPricePath(DateTime startDate, DateTime endDate,
            TimeSpan interval, List<DateTime> specialDates, double volatility, double expectedReturn, double initialPrice)
        {
            CTimeSeries timeSeries = new CTimeSeries();
            List<DateTime> datesCollection = CreateDatesCollection(startDate, endDate, interval, specialDates);
            timeSeries = GenerateRandomPricePath(datesCollection, volatility, expectedReturn, initialPrice);
            return timeSeries;
        }
        public virtual CTimeSeries GenerateRandomPricePath(DateTime startDate, DateTime endDate,
            List<DateTime> specialDates, double volatility, double expectedReturn, double initialPrice)
        {
            // Example: from 1 Jan to 31 Jan the step is 31 days. That yields only 1 Jan, then 31
            // Jan, plus any special dates.
            TimeSpan interval = endDate-startDate + TimeSpan.FromDays(1);
            CTimeSeries timeSeries = GenerateRandomPricePath(startDate, endDate, interval, specialDates, volatility, expectedReturn, initialPrice);
            return timeSeries;
        }
        public List<DateTime> CreateDatesCollection(DateTime startDate, DateTime endDate, TimeSpan interval, IEnumerable<DateTime> specialDates)
        {
            List<DateTime> retValue = CreateDatesCollection(startDate, endDate, interval);
            foreach(DateTime d in specialDates)
            {
                // Special dates on or outside the ends are dropped, because the start and end are
                // already covered. Dates already present are not added twice.
                if(d > startDate && d < endDate)//strictly inside the range
                    if(!retValue.Contains(d))
                        retValue.Add(d);
            }
            retValue.Sort();
            return retValue;
        }
        public List<DateTime> CreateDatesCollection(DateTime startDate, DateTime endDate, TimeSpan interval)
        {
            List<DateTime> retValue = new List<DateTime>();
            DateTime currentDate = startDate;
            // Example: start 1 Jan, end 10 Jan and a 4-day step give 1, 5 and 9 Jan, after which
            // 10 Jan is appended. When the start is not before the end, only the end date is
            // returned.
            while(currentDate < endDate)
            {
                retValue.Add(currentDate);
                currentDate += interval;
            }
            if(!retValue.Contains(endDate))
                retValue.Add(endDate);
            return retValue;
        }
    }
}
