/*
 * Prices options and computes their Greeks, using a native library when it is both enabled and
 * detected. The static constructor probes the native routine with fixed inputs and records whether
 * the result falls in an expected band. Premium then routes either to the native call or to
 * managed Black-Scholes formulas. The managed path builds on a polynomial approximation of the
 * standard normal CDF and on d1/d2 helpers that the Greeks combine. The formulas take time in
 * years; the DateTime overload converts dates through a shared helper and returns 0 once expiry is
 * reached.
 */
using System;
using System.Runtime.InteropServices;

using BaseClasses;
using DraroVel;

namespace Raldevel
{
	public class COption
	{
		/// <summary>
		/// A caller-controlled switch; native pricing is used only when this is true and the probe
		/// succeeded.
		/// </summary>
		static bool UseToolkits_ = true;
		static bool ToolkitsInstalled_ = false;


		/// <summary>
		/// PremiumToolkits passes isCall as 1 or 0, and model as 0 for European or 1 otherwise.
		/// </summary>
		[DllImport("OptionsClassLib.dll", CharSet=CharSet.Ansi, ExactSpelling=true, 
			 CallingConvention=CallingConvention.StdCall)]
		private static extern double PremiumToolkitsDll(
			double rate,
			double price,
			double strike,
			double volatility,
			double timeToExpiry,
			double externalDiscount,
			short isCall,
			short model
			);		

		static COption()
		{
			TryLoadToolkits();
		}

		public static bool UseToolkits 
		{
			get { return UseToolkits_; }
			set { UseToolkits_ = value; }
		}
		public static bool ToolkitsInstalled { get { return ToolkitsInstalled_; } }
		public static bool TryLoadToolkits()
		{
			bool result;
			try
			{
				result = true;

				//try to launch one of the toolkits methods
				double r = PremiumToolkitsDll(0, 100, 100, 0.5, 1, 0, 1, 1);
				// For these inputs (rate 0, price and strike 100, volatility 0.5, one year) the
				// managed call formula gives about 19.74. A result outside (19, 20) counts as not
				// installed, and NaN fails both comparisons.
				if (!(r > 19) || !(r < 20)) result = false;
			}
			catch(Exception x)
			{
				// A missing or unloadable DLL arrives here as an exception; it is reported and
				// becomes false rather than escaping the static constructor.
				CGui.Exception(x);
				result = false;
			}
			ToolkitsInstalled_ = result;
			return result;
		}

		public static double PremiumToolkits(bool isCall, bool isEuropean, double strike, double timeToExpiry, double volatility, double price, double rate)
		{
			 // The external discount argument is always 0 here.
			 double result = PremiumToolkitsDll(rate, price, strike, volatility, timeToExpiry, 0, isCall ? (short)1 : (short)0, isEuropean ? (short)0 : (short)1);			
			return result;
		}
		public static double Premium(bool isCall, bool isEuropean, double strike, double timeToExpiry, double volatility, double price, double rate)
		{
			double result;
			if (UseToolkits && ToolkitsInstalled)
			{
				result = PremiumToolkits(isCall, isEuropean, strike, timeToExpiry, volatility, price, rate);
			}
			else
			{
				// The managed path ignores isEuropean and always uses the European formula.
				if (isCall)
					result = CallPremium(price, strike, volatility, timeToExpiry, rate);
				else
					result = PutPremium(price, strike, volatility, timeToExpiry, rate);
			}
			return result;
		}
		public static double Premium(bool isCall, bool isEuropean, double strike, DateTime dateCurrent, DateTime dateExpiry, double volatility, double price, double rate)
		{
			double result = 0;
			double timeToExpiry = CCalculationsOptions.Instance.GetTimeToExpiry(dateCurrent, dateExpiry);
			// At or after expiry the premium is 0, not the intrinsic value.
			if (timeToExpiry > 0)
				result = Premium(isCall, isEuropean, strike, timeToExpiry, volatility, price, rate);
			return result;
		}

		public static double CallPremium(double u, double e, double v, double T, double r)
		{
			// At T == 0 only intrinsic value is returned. When T > 0, v must be non-zero because
			// d1 divides by v·√T.
			if (T == 0)
				if (u > e)
					return u-e;
				else
					return 0;
			else
			{
				// Example: u = e = 100, v = 0.5, T = 1, r = 0 gives d1 = 0.25 and d2 = -0.25, so
				// the premium is 100·(0.5987 - 0.4013) ≈ 19.74.
				double d1 = (Math.Log(u / e) + (r + 0.5 * v * v) * T) / (v * Math.Pow(T, 0.5));
				double d2 = d1 - v * Math.Pow(T, 0.5);
				double n1 = NormSDist(d1);
				double n2 = NormSDist(d2);
				return u * n1 - e * Math.Exp(-r * T) * n2;
			}
		}
		public static double PutPremium(double u, double e, double v, double T, double r)
		{
			double r1 = CallPremium(u, e, v, T, r);
			// Put-call parity: put = call - u + e·e^(-rT).
			r1 = r1 - u + e * Math.Exp(-r * T);
			return r1;
		}
		public static double NormSDist(double x)
		{
			double xNeg;
			if (x < 0)
				xNeg = -1;
			else
				xNeg = 1;
			// The polynomial is evaluated on |x|; a negative input is mirrored as 1 - N(|x|).
			x = Math.Abs(x);
			double x1 = 1 / (1 + 0.2316419 * x);
			double dist = 0.398942280401433 * Math.Exp(-(x * x / 2));
			double r = 1 - dist * (0.31938153 * x1 + -0.356563782 * x1 * x1 + 1.781477937 * x1 * x1 * x1 + -1.821255978 * x1 * x1 * x1 * x1 + 1.330274429 * x1 * x1 * x1 * x1 * x1);
			if (xNeg < 0)
				r = 1 - r;
			return r;
		}
		/// <summary>
		/// Returns exp(-x²/2) times the same constant NormSDist uses; fd1 and fd2 apply it to d1 or
		/// d2.
		/// </summary>
		public static double FDist(double x)
		{
			double r = 0.398942280401433 * Math.Exp(-(x * x / 2));
			return r;
		}

		public static double d1(double u, double e, double v, double T, double r)
		{
			return (Math.Log(u / e) + (r + 0.5 * v * v) * T) / (v * Math.Pow(T, 0.5));
		}
		protected static double d2(double u, double e, double v, double T, double r)
		{
			return d1(u, e, v, T, r) - v * Math.Pow(T, 0.5);
		}
		protected static double nd1(double u, double e, double v, double T, double r)
		{
			return NormSDist(d1(u, e, v, T, r));
		}
		public static double nd2(double u, double e, double v, double T, double r)
		{
			return NormSDist(d2(u, e, v, T, r));
		}
		public static double fd1(double u, double e, double v, double T, double r)
		{
			return FDist(d1(u, e, v, T, r));
		}
		public static double fd2(double u, double e, double v, double T, double r)
		{
			return FDist(d2(u, e, v, T, r));
		}
		protected static double discount(double r, double T)
		{
			return Math.Exp(-r * T);
		}
		
		/// <summary>
		/// When T &gt; 0, a call's delta is N(d1) and a put's is N(d1) - 1. At T == 0 it is ±1 in
		/// the money and 0 otherwise; negative T gives 0.
		/// </summary>
		public static double Delta(bool isCall, double strike, double timeToExpiry, double volatility, double price, double rate)
		{
			double r = 0;
			if (timeToExpiry < 0)
				r = 0;
			else if (timeToExpiry == 0)
			{
				if (Itm(isCall, strike, price))
				{
					if (isCall) r = 1; else r = -1;
				}
				else
					r = 0;
			}
			else
			{
				r = nd1(price, strike, volatility, timeToExpiry, rate);

				if (!isCall) r = r-1;
			}
			return r;
		}

		public static double Gamma(bool isCall, bool isEuropean, double strike, double timeToExpiry, double volatility, double price, double rate)
		{
			double r = 0;
			if (timeToExpiry < 0)
				r = 0;
			else if (timeToExpiry == 0)
			{
				// Both branches give 0, so gamma at expiry is 0 whatever the price.
				if (price == strike)
					r = 0;
				else
					r = 0;
			}
			else
				r = fd1(price, strike, volatility, timeToExpiry, rate) / (price * volatility * Math.Pow(timeToExpiry, 0.5));

			return r;
		}

		public static double Vega(bool isCall, bool isEuropean, double strike, double timeToExpiry, double volatility, double price, double rate)
		{
			double r = 0;
			if (timeToExpiry < 0)
				r = 0;
			else if (timeToExpiry == 0)
				r = 0;
			else
			{
				// Dividing by 100 expresses vega per 0.01 change in volatility.
				r = Math.Pow(timeToExpiry, 0.5) * price * fd1(price, strike, volatility, timeToExpiry, rate) / 100;
			}
			return r;
		}

		public static double Theta(bool isCall, bool isEuropean, double strike, double timeToExpiry, double volatility, double price, double rate)
		{
			double r = 0;
			if (timeToExpiry < 0)
				r = 0;
			else if (timeToExpiry == 0)
				; // no value at maturity!
			else
			{
				double sign = isCall ? 1 : -1;
				double fd = fd1(price, strike, volatility, timeToExpiry, rate);
				double d = d2(price, strike, volatility, timeToExpiry, rate);
				// A decay term plus a rate term. sign turns N(d2) into N(-d2) for puts, and
				// dividing by DaysInYear turns the annual figure into a daily one.
				r = -price*fd*volatility / (2*Math.Pow(timeToExpiry, 0.5));
				r += -sign*rate*strike*discount(rate, timeToExpiry)*NormSDist(d*sign);
				r /= CCalculationsDateTime.Instance.DaysInYear;
			}
			return r;
		}

		public static double Rho(bool isCall, bool isEuropean, double strike, double timeToExpiry, double volatility, double price, double rate)
		{
			double r = 0;
			if (timeToExpiry < 0)
				r = 0;
			else
			{
				double d = d2(price, strike, volatility, timeToExpiry, rate);
				double sign = isCall ? 1 : -1;
				// Call rho is e·T·e^(-rT)·N(d2); put rho is the negative, using N(-d2). Dividing
				// by 100 gives the change per 0.01 in the rate.
				r = sign*strike * timeToExpiry * discount(rate, timeToExpiry)*NormSDist(sign*d);
				r /= 100;
			}
			return r;
		}

		public static bool Itm(bool isCall, double strike, double price)
		{
			if (isCall)
			{
				// When price equals strike, neither a call nor a put is in the money, so Delta at
				// expiry returns 0 there.
				if (price > strike) 
					return true;
				else
					return false;
			}
			else
			{
				if (price < strike)
					return true;
				else
					return false;
			}
		}
		public static double IntrinsicValue(bool isCall, double strike, double price)
		{
			double result;
			// max(price - strike, 0) for calls and max(strike - price, 0) for puts.
			if (isCall)
			{
				if (price > strike) 
					result = price - strike;
				else
					result = 0;
			}
			else
			{
				if (price < strike)
					result = strike - price;
				else
					result = 0;
			}
			return result;
		}
	}
}
