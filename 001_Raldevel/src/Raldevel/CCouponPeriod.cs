/*
 * Holds one coupon period with its start, end and coupon amount, and prorates that amount linearly
 * by whole elapsed days.
 */
using System;

namespace Raldevel
{

public class CCouponPeriod
{
    private DateTime DateStart_;
    private DateTime DateEnd_;

    private double CouponAmount_;

    public CCouponPeriod(DateTime dateStart, DateTime dateEnd, double couponAmount)
    {
        DateStart = dateStart;
        DateEnd = dateEnd;
        CouponAmount = couponAmount;
    }

    public DateTime DateStart
    {
        get {return DateStart_;}
        set {DateStart_ = value;}
    }

    public DateTime DateEnd
    {
        get {return DateEnd_;}
        set {DateEnd_ = value;}
    }

    public int Days
    {
        get
        {
            TimeSpan period = DateEnd - DateStart;
            int days = period.Days;

            return days;
        }
    }

    public double CouponAmount
    {
        get { return CouponAmount_; }
        set { CouponAmount_ = value; }
    }

    /// <summary>
    /// Share of the coupon earned by the given date, e.g. a 182-day period with 91 days accrued and
    /// a coupon of 50 gives 91/182 × 50 = 25.
    /// </summary>
    public double AccruedInterest(DateTime date)
    {
        int adate = AccruedDays(date);
            
        double ratio = (double)adate / Days;
        double result = ratio * CouponAmount;

        return result;
    }

    public int AccruedDays(DateTime date)
    {
        TimeSpan period = date - DateStart;
        int result = period.Days;

        return result;
    }

    /// <summary>
    /// Start is exclusive and end inclusive, so a date equal to DateStart returns false and one
    /// equal to DateEnd returns true.
    /// </summary>
    public bool IncludesDate(DateTime date)
    {
        bool dateStart = (DateStart < date);
        bool dateEnd = (date <= DateEnd);

        bool result = dateStart && dateEnd;

        return result;
    }

}

}
