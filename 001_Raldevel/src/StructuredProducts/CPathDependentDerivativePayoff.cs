using System;
using System.Collections.Generic;
using System.Linq;
using CovariancesCalculation.TimeSeries;

using Pl = Raldevel;

namespace StructuredProducts
{
    /// <summary>
    /// Path-dependent derivative payoff is derivative payoff, that depends both on price of 
    /// the underlying at expiration date and prices of the underlying at monitoring dates.
    /// </summary>
    public abstract class CPathDependentDerivativePayoff
    {
        /// <summary>
        /// Expiration date of path-dependent derivative. 
        /// </summary>
        public System.DateTime DateExpiry
        {
            get
            {
                return DateExpiry_;
            }
            set
            {
                DateExpiry_ = value;
            }
        }

        private System.DateTime DateExpiry_ = System.DateTime.Today.AddYears(1);

        private List<System.DateTime> MonitoringDates_;

        /// <summary>
        /// List of dates, at which path-dependent derivative is monitored.
        /// Note that dates must not be duplicated. 
        /// </summary>
        public List<System.DateTime> MonitoringDates
        {
            get
            {
                if (MonitoringDates_ == null)
                    MonitoringDates_ = new List<System.DateTime>();
                return MonitoringDates_;
            }
            set
            {
                MonitoringDates_ = value;
            }
        }


        public CPathDependentDerivativePayoff()
        { }

        /// <summary>
        /// Initializes instance of path-dependent derivative payoff with given parameters.
        /// </summary>
        /// <param name="dateExpiry">Expiration date of the derivative.</param>
        /// <param name="monitoringDates">List of dates, at which path-dependent derivative is monitored.</param>
        public CPathDependentDerivativePayoff(System.DateTime dateExpiry, IEnumerable<System.DateTime> monitoringDates)
        {
            this.DateExpiry = dateExpiry;
            // The list passed in is copied into the lazily created list, so duplicates survive
            // here and are only removed when dates are read back.
            this.MonitoringDates.AddRange(monitoringDates);
        }

        /// <summary>
        /// Gets list of monitoring dates.
        /// </summary>
        /// <returns>List of monitoring dates.</returns>
        /// <remarks>
        /// Derived classed can override this method to produce list of monitoring dates in more
        /// complex manner, e.g. as result of a pseudo-random algorithm.
        /// </remarks>
        public virtual List<System.DateTime> GetMonitoringDates()
        {
            return this.GetMonitoringDatesWithoutDuplicates();
        }

        /// <summary>
        /// Gets list of monitoring dates without duplicates.
        /// </summary>
        /// <returns></returns>
        protected List<System.DateTime> GetMonitoringDatesWithoutDuplicates()
        {
            List<System.DateTime> dates = new List<System.DateTime>();
            foreach (System.DateTime monitoringDate in this.MonitoringDates)
            {
                // Linear search keeps the first occurrence of each date, so this loop is quadratic
                // in the number of monitoring dates.
                if (dates.Contains(monitoringDate))
                    continue;
                dates.Add(monitoringDate);
            }

            // Sorting makes the result ascending regardless of the order the dates were added in.
            dates.Sort();

            return dates;
        }

        /// <summary>
        /// Gets list of prices of underlying at monitoring dates.
        /// </summary>
        /// <param name="timeSeries"></param>
        /// <returns></returns>
        protected List<double> GetPricesAtMonitoringDates(CTimeSeries timeSeries)
        {
            List<double> prices = new List<double>();
                // Goes through the virtual GetMonitoringDates, so a derived class that overrides
                // it changes which prices are read here.
                foreach (System.DateTime monitoringDate in this.GetMonitoringDates()) 
                {
                    double price = timeSeries.GetValueAtDate(monitoringDate);
                    prices.Add(price);
                }
                return prices;
            }

        /// <summary>
        /// Returns the value of payoff of the defined path-dependent derivative at expiration.
        /// Derived classes must implement this function.
        /// </summary>
        /// <param name="timeSeries"></param>
        /// <returns></returns>
        public abstract double GetPayoff(CTimeSeries timeSeries);
    }

    /// <summary>
    /// Represents path-dependent option.
    /// </summary>
    public abstract class CPathDependentOptionPayoff : CPathDependentDerivativePayoff
    {
        /// <summary>
        /// <b>True</b> if call, <b>false</b> if put.
        /// </summary>
        public bool IsCall
        {
            get
            {
                return IsCall_;
            }
            set
            {
                IsCall_ = value;
            }
        }

        private bool IsCall_ = true;

        /// <summary>
        /// Strike price of path-dependent option.
        /// </summary>
        public double Strike
        {
            get
            {
                return Strike_;
            }
            set
            {
                Strike_ = value;
            }
        }

        private double Strike_ = 100;

        public CPathDependentOptionPayoff()
        { }

        public CPathDependentOptionPayoff(
            bool isCall,
            double strike,
            System.DateTime dateExpiry,
            IEnumerable<System.DateTime> monitoringDates)
            : base(dateExpiry, monitoringDates)
        {
            this.IsCall = isCall;
            this.Strike = strike;
        }
    }

    /// <summary>
    /// Represents lookback option.
    /// </summary>
    public class CLookbackOptionPayoff : CPathDependentOptionPayoff
    {
        /// <summary>
        /// True in option with fixed strike and false otherwise.
        /// </summary>
        public bool IsFixedStrike
        {
            get
            {
                return IsFixedStrike_;
            }
            set
            {
                IsFixedStrike_ = value;
            }
        }

        private bool IsFixedStrike_ = true;

        public CLookbackOptionPayoff()
        { }

        public CLookbackOptionPayoff(
            bool isCall,
            double strike,
            bool isFixedStrike,
            System.DateTime dateExpiry,
            IEnumerable<System.DateTime> monitoringDates)
            : base(isCall, strike, dateExpiry, monitoringDates)
        {
            this.IsFixedStrike = isFixedStrike;
        }

        /// <summary>
        /// Returns value at expiration of lookback option.
        /// </summary>
        /// <param name="timeSeries"></param>
        /// <returns></returns>
        public override double GetPayoff(CTimeSeries timeSeries)
        {
            double payoff;

            // Prices come back one per distinct monitoring date, in ascending date order.
            List<double> prices = GetPricesAtMonitoringDates(timeSeries);

            // With no monitoring dates these sentinels survive the loop, so the max stays at
            // double.MinValue and the min at double.MaxValue.
            double maxPriceAtMonitoringDates = double.MinValue;
            double minPriceAtMonitoringDates = double.MaxValue;
            foreach (double priceAtMonitoringDate in prices) 
            {
                double price = (double)priceAtMonitoringDate;
                
                if (price < minPriceAtMonitoringDates)
                    minPriceAtMonitoringDates = price;

                if (price > maxPriceAtMonitoringDates)
                    maxPriceAtMonitoringDates = price;
            }

            // Read even for fixed-strike options, where it is not used, so the series must still
            // resolve the expiry date.
            double priceAtExpiration = timeSeries.GetValueAtDate(this.DateExpiry);

            // Example: monitored prices 90, 110, 105, expiry price 100, strike 100. A fixed-strike
            // call pays 110 - 100 = 10 and a put pays 100 - 90 = 10. A floating-strike call pays
            // 100 - 90 = 10 and a put pays 110 - 100 = 10.
            if (IsFixedStrike)
            {
                if (IsCall)
                    payoff = maxPriceAtMonitoringDates - this.Strike;
                else
                    payoff = this.Strike - minPriceAtMonitoringDates;
            }
            else
            {
                if (IsCall)
                    payoff = priceAtExpiration - minPriceAtMonitoringDates;
                else
                    payoff = maxPriceAtMonitoringDates - priceAtExpiration;
            }

            // Negative intrinsic values are floored to zero, so the payoff is never negative.
            if (payoff < 0d)
                payoff = 0d;

            return payoff;
        }
    }
}
