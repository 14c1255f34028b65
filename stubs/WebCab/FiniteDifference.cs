// Stand-in for the WebCab options library (WebCab.Libraries.Finance.Options): the finite-difference
// PDE pricer for American (and European) vanilla options, as Raldevel/CCalculationsOptionsWebCab.cs
// calls it:
//   new SimplePayoff(optionType /*0 call, 1 put*/, payoffStyle /*0 plain*/, strike)
//   new SimpleBoundaries(boundaryType /*1 fixed values*/, optionType, payoffStyle, strike, maximumAssetPrice, r, q)
//   new FiniteDifference(payoff, boundaries).FiniteDifferencing(scheme, exercise /*1 American, 0 European*/,
//       T, S, q, r, sigma, maximumAssetPrice, timeSteps, assetPriceSteps, tolerance)
// The Black-Scholes PDE is solved on the caller's grid (asset price 0..maximumAssetPrice in
// assetPriceSteps steps, T in timeSteps steps) by Crank-Nicolson; early exercise is handled by
// projected SOR iterated until the largest change is below the tolerance. The stand-in uses this
// one scheme whatever scheme number is passed.

using System;

namespace WebCab.Libraries.Finance.Options
{
	/// <summary>
	/// Vanilla payoff at expiry (and the early-exercise value of an American option).
	/// </summary>
	public class SimplePayoff
	{
		private int OptionType_;
		private int PayoffStyle_;
		private double Strike_;

		/// <param name="optionType">0 = call, 1 = put</param>
		/// <param name="payoffStyle">0 = plain vanilla payoff</param>
		public SimplePayoff(int optionType, int payoffStyle, double strike)
		{
			OptionType_ = optionType;
			PayoffStyle_ = payoffStyle;
			Strike_ = strike;
		}

		internal bool IsCall
		{
			get { return OptionType_ == 0; }
		}

		internal double Strike
		{
			get { return Strike_; }
		}

		internal double Value(double S)
		{
			return IsCall ? System.Math.Max(S - Strike_, 0) : System.Math.Max(Strike_ - S, 0);
		}
	}

	/// <summary>
	/// Values at the edges of the asset-price grid (S = 0 and S = maximum asset price) at a given
	/// time to expiry.
	/// </summary>
	public class SimpleBoundaries
	{
		private int BoundaryType_;
		private int OptionType_;
		private int PayoffStyle_;
		private double Strike_;
		private double MaximumAssetPrice_;
		private double Rate_;
		private double DividendYield_;

		/// <param name="boundaryType">1 = fixed (Dirichlet) values at both edges</param>
		/// <param name="optionType">0 = call, 1 = put</param>
		/// <param name="payoffStyle">0 = plain vanilla payoff</param>
		public SimpleBoundaries(int boundaryType, int optionType, int payoffStyle, double strike, double maximumAssetPrice, double rate, double dividendYield)
		{
			BoundaryType_ = boundaryType;
			OptionType_ = optionType;
			PayoffStyle_ = payoffStyle;
			Strike_ = strike;
			MaximumAssetPrice_ = maximumAssetPrice;
			Rate_ = rate;
			DividendYield_ = dividendYield;
		}

		/// <summary>
		/// Value at S = 0: nothing for a call; the discounted strike for a European put, the
		/// strike itself for an American put (exercised at once).
		/// </summary>
		internal double Lower(double timeToExpiry, bool isAmerican)
		{
			if (OptionType_ == 0)
				return 0;
			return isAmerican ? Strike_ : Strike_ * System.Math.Exp(-Rate_ * timeToExpiry);
		}

		/// <summary>
		/// Value at the maximum asset price: the deep in-the-money call (forward less discounted
		/// strike, or the exercise value if larger for an American call); nothing for a put.
		/// </summary>
		internal double Upper(double timeToExpiry, bool isAmerican)
		{
			if (OptionType_ != 0)
				return 0;
			double forward = MaximumAssetPrice_ * System.Math.Exp(-DividendYield_ * timeToExpiry) - Strike_ * System.Math.Exp(-Rate_ * timeToExpiry);
			if (isAmerican)
				return System.Math.Max(forward, MaximumAssetPrice_ - Strike_);
			return System.Math.Max(forward, 0);
		}
	}

	/// <summary>
	/// Finite-difference pricer of the Black-Scholes PDE for a payoff and its boundaries.
	/// </summary>
	public class FiniteDifference
	{
		private SimplePayoff Payoff_;
		private SimpleBoundaries Boundaries_;

		public FiniteDifference(SimplePayoff payoff, SimpleBoundaries boundaries)
		{
			Payoff_ = payoff;
			Boundaries_ = boundaries;
		}

		/// <summary>
		/// Option value at the asset price S.
		/// </summary>
		/// <param name="scheme">scheme number of the library; the stand-in always uses Crank-Nicolson</param>
		/// <param name="exercise">1 = American (early exercise allowed), 0 = European</param>
		/// <param name="T">years to expiry</param>
		/// <param name="S">current asset price</param>
		/// <param name="q">continuous dividend yield (the foreign rate for a currency)</param>
		/// <param name="r">risk-free rate</param>
		/// <param name="sigma">volatility</param>
		/// <param name="maximumAssetPrice">upper edge of the asset-price grid</param>
		/// <param name="timeSteps">number of time steps</param>
		/// <param name="assetPriceSteps">number of asset-price steps</param>
		/// <param name="tolerance">convergence tolerance of the projected SOR iteration</param>
		public double FiniteDifferencing(int scheme, int exercise, double T, double S, double q, double r, double sigma,
			double maximumAssetPrice, int timeSteps, int assetPriceSteps, double tolerance)
		{
			bool isAmerican = exercise == 1;
			if (T <= 0 || sigma <= 0 || maximumAssetPrice <= 0 || assetPriceSteps < 2)
			{
				// No time or no volatility left: the discounted forward intrinsic value, or the
				// exercise value now when early exercise is allowed and worth more.
				double european = BlackScholesFormulas.Value(Payoff_.IsCall, S, Payoff_.Strike, r, q, 0, T);
				return isAmerican ? System.Math.Max(Payoff_.Value(S), european) : european;
			}

			int M = assetPriceSteps;
			int N = System.Math.Max(timeSteps, 1);
			double dS = maximumAssetPrice / M;
			double dt = T / N;

			double[] payoff = new double[M + 1];
			double[] v = new double[M + 1];
			for (int j = 0; j <= M; j++)
			{
				payoff[j] = Payoff_.Value(j * dS);
				v[j] = payoff[j];
			}

			// Operator L V_j = a_j V_{j-1} + b_j V_j + c_j V_{j+1} at S_j = j dS.
			double[] a = new double[M + 1];
			double[] b = new double[M + 1];
			double[] c = new double[M + 1];
			for (int j = 1; j < M; j++)
			{
				double s2 = sigma * sigma * j * j;
				double drift = (r - q) * j;
				a[j] = 0.5 * s2 - 0.5 * drift;
				b[j] = -s2 - r;
				c[j] = 0.5 * s2 + 0.5 * drift;
			}

			double[] rhs = new double[M + 1];
			double[] next = new double[M + 1];
			double omega = 1.2;
			for (int n = 1; n <= N; n++)
			{
				double tau = n * dt;
				// Explicit half of Crank-Nicolson.
				for (int j = 1; j < M; j++)
					rhs[j] = v[j] + 0.5 * dt * (a[j] * v[j - 1] + b[j] * v[j] + c[j] * v[j + 1]);

				Array.Copy(v, next, M + 1);
				next[0] = Boundaries_.Lower(tau, isAmerican);
				next[M] = Boundaries_.Upper(tau, isAmerican);

				// Implicit half: (I - dt/2 L) V = rhs, by (projected) SOR.
				for (int iteration = 0; iteration < 10000; iteration++)
				{
					double change = 0;
					for (int j = 1; j < M; j++)
					{
						double diagonal = 1 - 0.5 * dt * b[j];
						double gaussSeidel = (rhs[j] + 0.5 * dt * (a[j] * next[j - 1] + c[j] * next[j + 1])) / diagonal;
						double value = next[j] + omega * (gaussSeidel - next[j]);
						if (isAmerican && value < payoff[j])
							value = payoff[j];
						change = System.Math.Max(change, System.Math.Abs(value - next[j]));
						next[j] = value;
					}
					if (change < tolerance)
						break;
				}

				double[] swap = v;
				v = next;
				next = swap;
			}

			return ValueAt(v, dS, S);
		}

		/// <summary>
		/// Quadratic interpolation of the grid values at S (the exercise boundary beyond the grid).
		/// </summary>
		private static double ValueAt(double[] v, double dS, double S)
		{
			int M = v.Length - 1;
			double position = S / dS;
			int j = (int)System.Math.Round(position);
			if (j < 1) j = 1;
			if (j > M - 1) j = M - 1;
			double x = position - j;
			double left = v[j - 1], middle = v[j], right = v[j + 1];
			return middle + x * (right - left) / 2 + x * x * (right - 2 * middle + left) / 2;
		}
	}
}
