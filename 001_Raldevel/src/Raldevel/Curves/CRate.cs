/*
 * Represents a single flat annual rate with a day-count basis and turns it into compounding
 * factors for a tenor in days. Every Factor overload reduces to Factor(double tenorDays), and both
 * Rate methods return the same value for any tenor or date. ArcFactor goes the other way,
 * recovering a rate from a factor and a tenor.
 */
using System;
using DbObjects;

namespace Raldevel.Curves
{
    public class CRate : IRate, IFactor
    {

        double Value_;
        enmBases Basis_;

        public CRate(double value)
            : this(value, enmBases.ACT365)
        {
        }

        public CRate(double value, enmBases basis)
        {
            Value = value;
            Basis = basis;
        }

        #region IReturn Members

        public double Value
        {
            get { return Value_; }
            set { Value_ = value; }
        }

        #endregion

        
        public enmBases Basis { get { return Basis_; } set { Basis_ = value; } }
        protected int BasisDays
		{
            get
			{
                int o = CCalculationsDateTime.Instance.GetDaysInYear(Basis);

                return o;
			}
		}

        #region IFactor Members

        /// <summary>
        /// Compounds annually over |tenor|/BasisDays years and inverts for negative tenors: if the
        /// basis gives 365 days and Value is 0.05, 730 days gives 1.05^2 = 1.1025 and -730 days
        /// gives about 0.907.
        /// </summary>
        public double Factor(double tenorDays)
        {
            double o = Math.Abs(tenorDays / BasisDays);

            double v = Math.Pow(1 + Value, o);

            double r = v;
            if (tenorDays < 0.0)
                r = 1 / (v);

            return r;

        }

        public double Factor(double daysFrom, double daysTill)
        {
            double o = Factor(daysTill - daysFrom);
            return o;
        }

        /// <summary>
        /// Only dateFrom and dateTill affect the result, using fractional TotalDays.
        /// </summary>
        public double Factor(DateTime dateCurrent, DateTime dateFrom, DateTime dateTill)
        {
            TimeSpan ts = dateTill - dateFrom;
            double days = ts.TotalDays;
            
            double o = Factor(days);
            return o;
        }

        #endregion

        #region IRate Members

        public double Rate(double tenor)
        {
            return Value_;
        }

        public double Rate(DateTime dateCurrent, DateTime dateTill)
        {
            return Value_;
        }

        #endregion

        /// <summary>
        /// Uses whole days from TimeSpan.Days, dropping time-of-day parts, unlike the three-date
        /// overload.
        /// </summary>
        public double Factor(DateTime dateFrom, DateTime dateTill)
        {
            TimeSpan ts = dateTill - dateFrom;
            double days = ts.Days;
            return Factor(days);
        }

        /// <summary>
        /// Simple-interest factor: 1 plus Value times |tenor|/BasisDays, with no compounding.
        /// </summary>
        double FactorSimplePercent(double tenor)
        {
            double o = 1 + Value_ * Math.Abs(tenor) / BasisDays;
            return o;
        }

        /// <summary>
        /// Divides by CCalculationsDateTime.Instance.DaysInYear rather than a basis; with 365 days
        /// per year, factor 1.1025 over 730 days gives 0.05, and a zero tenor returns 0.
        /// </summary>
        public static double ArcFactor(double factor, double tenorDays)
        {
            double diff = Math.Abs(tenorDays / CCalculationsDateTime.Instance.DaysInYear);
            double r = 0.0;

            if (diff > 0)
            {
                double v = Math.Pow(factor, 1.0 / diff);

                if (tenorDays < 0.0)
                    v = 1 / (v);
                r = v - 1;
            }

            return r;
        }

        public static double ArcFactor(double factor, DateTime dateFrom, DateTime dateTill)
        {
            TimeSpan ts = dateTill - dateFrom;
            double days = ts.Days;
            
            return ArcFactor(factor, days);
        }
    }
}
