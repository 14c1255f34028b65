// Stand-in for the WebCab options library (WebCab.Libraries.Finance.Options): European values
// (Black-Scholes, discrete cash dividends, Garman-Kohlhagen on currencies), greeks, implied
// volatility and an American price by finite differences. Only the members that
// Raldevel/CCalculationsOptionsWebCab.cs calls, with its argument order:
//   S = asset price, K = strike, r = (domestic / pricing) rate, rf = foreign (dealing) rate,
//   sigma = volatility, T = years to expiry; rates and volatility as fractions (0.05 = 5%).
// Greeks are per unit: vega per 1.0 of volatility, rho per 1.0 of rate, theta per year
// (the caller scales them to per 1% and per day).
// Note: System.Math is written out in full, because WebCab.Libraries.Math is a namespace here.

using System;

namespace WebCab.Libraries.Finance.Options
{
	/// <summary>
	/// Shared Black-Scholes / Garman-Kohlhagen formulas with a continuous yield q
	/// (q = 0 for a stock, q = rf for a currency).
	/// </summary>
	internal static class BlackScholesFormulas
	{
		/// <summary>
		/// Cumulative standard normal distribution (rational approximation, double precision).
		/// </summary>
		public static double N(double x)
		{
			double xAbs = System.Math.Abs(x);
			double c;
			if (xAbs > 37)
				c = 0;
			else
			{
				double e = System.Math.Exp(-xAbs * xAbs / 2);
				if (xAbs < 7.07106781186547)
				{
					double b = 3.52624965998911E-02 * xAbs + 0.700383064443688;
					b = b * xAbs + 6.37396220353165;
					b = b * xAbs + 33.912866078383;
					b = b * xAbs + 112.079291497871;
					b = b * xAbs + 221.213596169931;
					b = b * xAbs + 220.206867912376;
					c = e * b;
					b = 8.83883476483184E-02 * xAbs + 1.75566716318264;
					b = b * xAbs + 16.064177579207;
					b = b * xAbs + 86.7807322029461;
					b = b * xAbs + 296.564248779674;
					b = b * xAbs + 637.333633378831;
					b = b * xAbs + 793.826512519948;
					b = b * xAbs + 440.413735824752;
					c = c / b;
				}
				else
				{
					double b = xAbs + 0.65;
					b = xAbs + 4 / b;
					b = xAbs + 3 / b;
					b = xAbs + 2 / b;
					b = xAbs + 1 / b;
					c = e / b / 2.506628274631;
				}
			}
			return x > 0 ? 1 - c : c;
		}

		/// <summary>
		/// Standard normal density.
		/// </summary>
		public static double Pdf(double x)
		{
			return System.Math.Exp(-x * x / 2) / System.Math.Sqrt(2 * System.Math.PI);
		}

		/// <summary>
		/// True when the option has time and volatility left, so d1 and d2 are defined.
		/// </summary>
		public static bool Alive(double sigma, double T)
		{
			return T > 0 && sigma > 0;
		}

		public static double D1(double S, double K, double r, double q, double sigma, double T)
		{
			return (System.Math.Log(S / K) + (r - q + sigma * sigma / 2) * T) / (sigma * System.Math.Sqrt(T));
		}

		/// <summary>
		/// European value; with no time or no volatility left, the discounted forward intrinsic value.
		/// </summary>
		public static double Value(bool isCall, double S, double K, double r, double q, double sigma, double T)
		{
			double t = System.Math.Max(T, 0);
			double forwardS = S * System.Math.Exp(-q * t);
			double discountedK = K * System.Math.Exp(-r * t);
			if (!Alive(sigma, T))
				return isCall ? System.Math.Max(forwardS - discountedK, 0) : System.Math.Max(discountedK - forwardS, 0);

			double d1 = D1(S, K, r, q, sigma, T);
			double d2 = d1 - sigma * System.Math.Sqrt(T);
			if (isCall)
				return forwardS * N(d1) - discountedK * N(d2);
			return discountedK * N(-d2) - forwardS * N(-d1);
		}

		public static double Delta(bool isCall, double S, double K, double r, double q, double sigma, double T)
		{
			if (!Alive(sigma, T))
			{
				double t = System.Math.Max(T, 0);
				bool inTheMoney = S * System.Math.Exp(-q * t) > K * System.Math.Exp(-r * t);
				if (isCall)
					return inTheMoney ? System.Math.Exp(-q * t) : 0;
				return inTheMoney ? 0 : -System.Math.Exp(-q * t);
			}
			double d1 = D1(S, K, r, q, sigma, T);
			double e = System.Math.Exp(-q * T);
			return isCall ? e * N(d1) : e * (N(d1) - 1);
		}

		public static double Gamma(double S, double K, double r, double q, double sigma, double T)
		{
			if (!Alive(sigma, T))
				return 0;
			double d1 = D1(S, K, r, q, sigma, T);
			return System.Math.Exp(-q * T) * Pdf(d1) / (S * sigma * System.Math.Sqrt(T));
		}

		/// <summary>
		/// Vega per 1.0 of volatility.
		/// </summary>
		public static double Vega(double S, double K, double r, double q, double sigma, double T)
		{
			if (!Alive(sigma, T))
				return 0;
			double d1 = D1(S, K, r, q, sigma, T);
			return S * System.Math.Exp(-q * T) * Pdf(d1) * System.Math.Sqrt(T);
		}

		/// <summary>
		/// Theta per year, as the change of value with calendar time (negative for time decay).
		/// </summary>
		public static double Theta(bool isCall, double S, double K, double r, double q, double sigma, double T)
		{
			if (!Alive(sigma, T))
				return 0;
			double d1 = D1(S, K, r, q, sigma, T);
			double d2 = d1 - sigma * System.Math.Sqrt(T);
			double eq = System.Math.Exp(-q * T);
			double er = System.Math.Exp(-r * T);
			double decay = -S * eq * Pdf(d1) * sigma / (2 * System.Math.Sqrt(T));
			if (isCall)
				return decay - r * K * er * N(d2) + q * S * eq * N(d1);
			return decay + r * K * er * N(-d2) - q * S * eq * N(-d1);
		}

		/// <summary>
		/// Rho per 1.0 of the rate r.
		/// </summary>
		public static double Rho(bool isCall, double S, double K, double r, double q, double sigma, double T)
		{
			if (!Alive(sigma, T))
				return 0;
			double d1 = D1(S, K, r, q, sigma, T);
			double d2 = d1 - sigma * System.Math.Sqrt(T);
			double er = System.Math.Exp(-r * T);
			return isCall ? K * T * er * N(d2) : -K * T * er * N(-d2);
		}

		/// <summary>
		/// Volatility that gives the premium, by bisection on [1e-6, 10] (the value rises with
		/// volatility). NaN when the premium lies outside the values that range can give.
		/// </summary>
		public static double ImpliedVolatility(bool isCall, double S, double K, double r, double q, double T, double premium)
		{
			if (T <= 0)
				return double.NaN;
			double low = 1e-6;
			double high = 10;
			double valueLow = Value(isCall, S, K, r, q, low, T);
			double valueHigh = Value(isCall, S, K, r, q, high, T);
			if (premium < valueLow || premium > valueHigh)
				return double.NaN;
			for (int i = 0; i < 200 && high - low > 1e-12; i++)
			{
				double middle = (low + high) / 2;
				if (Value(isCall, S, K, r, q, middle, T) < premium)
					low = middle;
				else
					high = middle;
			}
			return (low + high) / 2;
		}

		/// <summary>
		/// Present value, at rate r, of the cash dividends paid between now and expiry; the
		/// payment times are in months from now.
		/// </summary>
		public static double PresentValueOfDividends(double r, double T, double[] dividends, double[] paymentTimesInMonths)
		{
			double result = 0;
			int count = System.Math.Min(dividends.Length, paymentTimesInMonths.Length);
			for (int i = 0; i < count; i++)
			{
				double t = paymentTimesInMonths[i] / 12.0;
				if (t >= 0 && t <= T)
					result += dividends[i] * System.Math.Exp(-r * t);
			}
			return result;
		}
	}

	/// <summary>
	/// Black-Scholes model marker; created by the caller and not otherwise used.
	/// </summary>
	public class BlackScholes
	{
	}

	/// <summary>
	/// European option values.
	/// </summary>
	public class EuropeanEvaluation
	{
		/// <summary>Black-Scholes call on a non-dividend-paying asset.</summary>
		public double Call(double S, double K, double r, double sigma, double T)
		{
			return BlackScholesFormulas.Value(true, S, K, r, 0, sigma, T);
		}

		/// <summary>Black-Scholes put on a non-dividend-paying asset.</summary>
		public double Put(double S, double K, double r, double sigma, double T)
		{
			return BlackScholesFormulas.Value(false, S, K, r, 0, sigma, T);
		}

		/// <summary>
		/// Call on an asset paying discrete cash dividends (times in months from now): the asset
		/// price less the present value of the dividends paid before expiry goes into Black-Scholes.
		/// </summary>
		public double CallWithDividends(double S, double K, double r, double sigma, double T, double[] dividends, double[] paymentTimesInMonths)
		{
			double s = S - BlackScholesFormulas.PresentValueOfDividends(r, T, dividends, paymentTimesInMonths);
			return BlackScholesFormulas.Value(true, s, K, r, 0, sigma, T);
		}

		/// <summary>Put on an asset paying discrete cash dividends, as CallWithDividends.</summary>
		public double PutWithDividends(double S, double K, double r, double sigma, double T, double[] dividends, double[] paymentTimesInMonths)
		{
			double s = S - BlackScholesFormulas.PresentValueOfDividends(r, T, dividends, paymentTimesInMonths);
			return BlackScholesFormulas.Value(false, s, K, r, 0, sigma, T);
		}

		/// <summary>Garman-Kohlhagen call on a currency; the foreign rate comes first.</summary>
		public double CallOnCurrency(double rf, double S, double K, double r, double sigma, double T)
		{
			return BlackScholesFormulas.Value(true, S, K, r, rf, sigma, T);
		}

		/// <summary>Garman-Kohlhagen put on a currency; the foreign rate comes first.</summary>
		public double PutOnCurrency(double rf, double S, double K, double r, double sigma, double T)
		{
			return BlackScholesFormulas.Value(false, S, K, r, rf, sigma, T);
		}
	}

	/// <summary>
	/// Implied volatility of European options by a root search on the volatility.
	/// </summary>
	public class ImpliedVolatility
	{
		public double CallVolatility(double S, double K, double r, double T, double premium)
		{
			return BlackScholesFormulas.ImpliedVolatility(true, S, K, r, 0, T, premium);
		}

		public double PutVolatility(double S, double K, double r, double T, double premium)
		{
			return BlackScholesFormulas.ImpliedVolatility(false, S, K, r, 0, T, premium);
		}

		public double CallOnCurrencyVolatility(double rf, double S, double K, double r, double T, double premium)
		{
			return BlackScholesFormulas.ImpliedVolatility(true, S, K, r, rf, T, premium);
		}

		public double PutOnCurrencyVolatility(double rf, double S, double K, double r, double T, double premium)
		{
			return BlackScholesFormulas.ImpliedVolatility(false, S, K, r, rf, T, premium);
		}
	}

	/// <summary>European delta (per unit of the asset price).</summary>
	public class EuropeanDelta
	{
		public double CallDelta(double S, double K, double r, double sigma, double T)
		{
			return BlackScholesFormulas.Delta(true, S, K, r, 0, sigma, T);
		}

		public double PutDelta(double S, double K, double r, double sigma, double T)
		{
			return BlackScholesFormulas.Delta(false, S, K, r, 0, sigma, T);
		}

		public double CallDeltaOnCurrency(double rf, double S, double K, double r, double sigma, double T)
		{
			return BlackScholesFormulas.Delta(true, S, K, r, rf, sigma, T);
		}

		public double PutDeltaOnCurrency(double rf, double S, double K, double r, double sigma, double T)
		{
			return BlackScholesFormulas.Delta(false, S, K, r, rf, sigma, T);
		}
	}

	/// <summary>European gamma (the same for a call and a put).</summary>
	public class EuropeanGamma
	{
		public double OptionGamma(double S, double K, double r, double sigma, double T)
		{
			return BlackScholesFormulas.Gamma(S, K, r, 0, sigma, T);
		}

		public double OptionGammaOnCurrency(double rf, double S, double K, double r, double sigma, double T)
		{
			return BlackScholesFormulas.Gamma(S, K, r, rf, sigma, T);
		}
	}

	/// <summary>European vega per 1.0 of volatility (the same for a call and a put).</summary>
	public class EuropeanVega
	{
		public double OptionVega(double S, double K, double r, double sigma, double T)
		{
			return BlackScholesFormulas.Vega(S, K, r, 0, sigma, T);
		}

		public double OptionVegaOnCurrency(double rf, double S, double K, double r, double sigma, double T)
		{
			return BlackScholesFormulas.Vega(S, K, r, rf, sigma, T);
		}
	}

	/// <summary>European theta per year.</summary>
	public class EuropeanTheta
	{
		public double CallTheta(double S, double K, double r, double sigma, double T)
		{
			return BlackScholesFormulas.Theta(true, S, K, r, 0, sigma, T);
		}

		public double PutTheta(double S, double K, double r, double sigma, double T)
		{
			return BlackScholesFormulas.Theta(false, S, K, r, 0, sigma, T);
		}

		public double CallThetaOnCurrency(double rf, double S, double K, double r, double sigma, double T)
		{
			return BlackScholesFormulas.Theta(true, S, K, r, rf, sigma, T);
		}

		public double PutThetaOnCurrency(double rf, double S, double K, double r, double sigma, double T)
		{
			return BlackScholesFormulas.Theta(false, S, K, r, rf, sigma, T);
		}
	}

	/// <summary>
	/// European rho per 1.0 of the rate r. The "on base currency" forms take no foreign rate:
	/// they give the sensitivity to the one rate r that they are given.
	/// </summary>
	public class EuropeanRho
	{
		public double CallRho(double S, double K, double r, double sigma, double T)
		{
			return BlackScholesFormulas.Rho(true, S, K, r, 0, sigma, T);
		}

		public double PutRho(double S, double K, double r, double sigma, double T)
		{
			return BlackScholesFormulas.Rho(false, S, K, r, 0, sigma, T);
		}

		public double CallRhoOnBaseCurrency(double S, double K, double r, double sigma, double T)
		{
			return BlackScholesFormulas.Rho(true, S, K, r, 0, sigma, T);
		}

		public double PutRhoOnBaseCurrency(double S, double K, double r, double sigma, double T)
		{
			return BlackScholesFormulas.Rho(false, S, K, r, 0, sigma, T);
		}
	}
}
