/*
 * Computes an Asian option payoff along one price path. Prices are read at the monitoring dates
 * and averaged arithmetically or geometrically. In the average-price form the average is compared
 * with the fixed strike; in the average-strike form it is compared with the price at expiry. A
 * negative difference is floored at zero. Static factories build instances from explicit
 * monitoring dates, from a count of points turned into dates by
 * CPathDependentDerivativesCalculations, or with demo defaults.
 */
using System;
using System.Collections.Generic;
using CovariancesCalculation.TimeSeries;
using BaseClasses;

namespace StructuredProducts
{
	public class CAsianOptionPayoff : CPathDependentOptionPayoff
	{
		/// <summary>
		/// Both flags start true, so a payoff built without setting them is an arithmetic
		/// average-price option.
		/// </summary>
		private bool IsAveragePrice_ = true;
		private bool IsArithmeticAverage_ = true;

		public CAsianOptionPayoff()	{}

		public CAsianOptionPayoff(
			bool isCall, double strike, bool isAveragePrice,
			DateTime dateExpiry, IEnumerable<DateTime> monitoringDates) 
			: base(isCall, strike, dateExpiry, monitoringDates)
		{
			// Only the average-price flag is taken here; IsArithmeticAverage keeps its default of
			// true.
			IsAveragePrice = isAveragePrice;
		}

		public bool IsAveragePrice
		{
			get
			{
				return IsAveragePrice_;
			}

			set
			{
				IsAveragePrice_ = value;
			}
		}

		public bool IsArithmeticAverage
		{
			get
			{
				return IsArithmeticAverage_;
			}

			set
			{
				IsArithmeticAverage_ = value;
			}
		}

		public override double GetPayoff(CTimeSeries timeSeries)
		{
			List<double> MonitoringPrices =
				GetPricesAtMonitoringDates(timeSeries);
			double AveragePrice = 0;

			if (IsArithmeticAverage)
			{
				double sum = 0;
				foreach (double price in MonitoringPrices)
				{
					sum += price;
				}
				// With no prices the sum stays 0 and so does the average; with one price the
				// average is that price, and 100, 110, 120 average to 110.
				AveragePrice = MonitoringPrices.Count <= 1 ?
					sum : (sum / MonitoringPrices.Count);
			}
			else
			{
				// The product is used only for zero or one price (1, or the price itself); for
				// more prices the mean of the logs is taken, so 100 and 400 give exp((ln 100 + ln
				// 400) / 2) = 200 without multiplying the prices together.
				double prod = 1; double logSum = 0;
				foreach (double price in MonitoringPrices)
				{
					prod *= price;
					logSum += System.Math.Log(price);
				}
				AveragePrice =
					MonitoringPrices.Count <= 1 ?
					prod :
					System.Math.Exp(logSum / MonitoringPrices.Count);
			}

			double diff = 0;
			// An average-price call with average 110 and strike 105 pays 5, while the put pays 0
			// after the floor.
			if (IsAveragePrice)
			{
				if (IsCall) diff = AveragePrice - Strike;
				else diff = Strike - AveragePrice;
			}
			else
			{
				// The average-strike form ignores Strike: a call with expiry price 120 and average
				// 110 pays 10.
				double assetPriceAtExpiry =
					timeSeries.GetValueAtDate(DateExpiry);
				double assetPrice = AveragePrice;
				if (IsCall) diff = assetPriceAtExpiry - assetPrice;
				else diff = assetPrice - assetPriceAtExpiry;
			}
			if (diff < 0) diff = 0;
			return diff;
		}

		public static CAsianOptionPayoff 
			CreateAsianOptionPayoff(bool isCall, double strike, 
			bool isAveragePriceOption, DateTime dateExpiry, 
			params DateTime[] monitoringDates)
		{
			CAsianOptionPayoff o = CreateAsianOptionPayoff(
				isCall, strike, isAveragePriceOption, dateExpiry,
				new List<DateTime>(monitoringDates));
			return o;
		}

		public static CAsianOptionPayoff
			CreateAsianOptionPayoff(
			bool isCall, double strike, bool isAveragePriceOption, 
			DateTime dateExpiry, List<DateTime> monitoringDates)
		{
			// Goes through the count-based overload with the issue date equal to the expiry and
			// zero points, then assigns the given list as MonitoringDates.
			CAsianOptionPayoff o = CreateAsianOptionPayoff(
				isCall, strike, isAveragePriceOption, dateExpiry, dateExpiry, 0);
			o.MonitoringDates = monitoringDates;
			return o;
		}

		public static CAsianOptionPayoff
			CreateAsianOptionPayoff()
		{
			CAsianOptionPayoff o = new CAsianOptionPayoff();
			// Demo defaults are an expiry one year from today and five monitoring dates 10 to 50
			// days before it, added latest first.
			o.DateExpiry = DateTime.Today.AddDays(365);
			o.MonitoringDates.AddRange(
				new DateTime[]
			{
				o.DateExpiry.AddDays(-10),
				o.DateExpiry.AddDays(-20),
				o.DateExpiry.AddDays(-30),
				o.DateExpiry.AddDays(-40),
				o.DateExpiry.AddDays(-50)
			});
			return o;
		}

		public static CAsianOptionPayoff
			CreateAsianOptionPayoff(bool isCall, double strike, bool isAveragePriceOption, 
			DateTime dateOptionIssue, DateTime dateExpiry, int monitoringPointsNumber)
		{
			List<DateTime> monitoringDates =
				CPathDependentDerivativesCalculations.Instance.CreateMonitoringDates(
				dateOptionIssue, dateExpiry, monitoringPointsNumber);
			CAsianOptionPayoff res =
				new CAsianOptionPayoff(isCall, strike, isAveragePriceOption,
					dateExpiry, monitoringDates);
			return res;
		}
	}
}
