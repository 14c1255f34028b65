/*
 * Computes the payoff of one barrier option over one simulated price path. GetPayoff compares the
 * prices at the monitoring dates with Barrier, looking upward or downward according to IsUp. It
 * pays Rebate when a knock-out barrier was hit or a knock-in barrier was not. Otherwise it pays
 * the call or put intrinsic value at the expiry date. The result never goes below zero. Unless set
 * otherwise, an option is up-and-in with barrier 100 and rebate 0.
 */
using System;
using System.Collections.Generic;
using BaseClasses;
using CovariancesCalculation.TimeSeries;

namespace StructuredProducts
{
    public class CBarrierOptionPayoff : CPathDependentOptionPayoff
    {
        public CBarrierOptionPayoff()
        {
        }

        /// <summary>
        /// Direction is not a constructor argument, so IsUp keeps its default of true unless it is
        /// set afterwards.
        /// </summary>
        public CBarrierOptionPayoff(bool isCall, double strike, bool isKnockIn, double barrier,
            double rebate, DateTime dateExpiry, IEnumerable<DateTime> monitoringDates)
            : base(isCall, strike, dateExpiry, monitoringDates)
        {
            IsKnockIn = isKnockIn;
            Barrier = barrier;
            Rebate = rebate;
        }

        private bool IsKnockIn_ = true;

        public bool IsKnockIn
        {
            get { return IsKnockIn_; }
            set { IsKnockIn_ = value; }
        }

        public bool IsKnockOut
        {
            get { return !IsKnockIn; }
        }

        private bool IsUp_ = true;

        public bool IsUp
        {
            get { return IsUp_; }
            set { IsUp_ = value; }
        }

        public bool IsDown
        {
            get { return !IsUp; }
        }

        private double Barrier_ = 100;

        public double Barrier
        {
            get { return Barrier_; }
            set { Barrier_ = value; }
        }

        private double Rebate_ = 0;

        public double Rebate
        {
            get { return Rebate_; }
            set { Rebate_ = value; }
        }

        #region CStructuredProductPayoff Members

        public override double GetPayoff(CTimeSeries timeSeries)
        {
            double payoff;

            List<double> pricesInMonitoringDates = GetPricesAtMonitoringDates(timeSeries);
            bool barrierCrossed = false;
            double barrier = Barrier;
            bool isUp = IsUp;
            bool isDown = IsDown;
            foreach (double price in pricesInMonitoringDates)
            {
                // Crossing is strict: a price exactly equal to the barrier does not count. The
                // first crossing found ends the scan.
                if ((isUp && (price > barrier)) || (IsDown && (price < barrier)))
                {
                    barrierCrossed = true;
                    break;
                }
            }

            // Example: an up-and-out call with strike 100 and barrier 120. Monitored prices 105
            // and 125 cross, because 125 > 120, so the rebate is paid. With 105 and 118 and an
            // expiry price of 115, the payoff is 15. The same path as up-and-in pays the rebate,
            // since no crossing occurred.
            if ((IsKnockOut && barrierCrossed) || (IsKnockIn && !barrierCrossed))
                payoff = Rebate;
            else
            {
                double maturityPrice = timeSeries.GetValueAtDate(DateExpiry);
                if (IsCall)
                    payoff = maturityPrice - Strike;
                else
                    payoff = Strike - maturityPrice;
            }

            // This floor also turns a negative rebate into zero.
            if (payoff < 0)
                payoff = 0;

            return payoff;
        }

        #endregion
    }
}
