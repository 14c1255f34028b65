/*
 * Holds point, strategy and argument types for structured products. CStrategyPoints is a list of
 * (x, y) points with checks for order, lookup, copying and order-insensitive equality.
 * COptionsStrategy sums value, delta and payoff over its derivative payoffs through
 * CCalculationsStructuredProducts. COptionValuationArguments groups the inputs of a single option
 * valuation and comes with preset defaults.
 */
using System;
using System.Collections.Generic;

namespace StructuredProducts
{
	public class CStrategyPoints
	{
		List<CPoint> Points_;

		public CStrategyPoints()
		{}

		#region Public Interface

		/// <summary>
		/// Created on first access, so this never returns null.
		/// </summary>
		public List<CPoint> Points
		{
			get
			{
				if (Points_ == null)
					Points_ = new List<CPoint>();
				return Points_;
			}
		}
		public void Add(CPoint value)
		{
			Points.Add(value);
		}

		public void Add(double x, double y)
		{
			CPoint p = new CPoint(x, y);
			Add(p);
		}

		/// <summary>
		/// True when X never decreases from one point to the next. Equal X values are allowed, and
		/// an empty or one-point list counts as sorted. Example: X values 1, 1, 3 give true; 1, 3,
		/// 2 stop at 2 and give false.
		/// </summary>
		public bool IsSorted
		{
			get
			{
				bool	isSorted	=	true;
				CPoint	held		=	null;

				foreach (CPoint point in Points)
				{
					if (held == null)
						held	= point;
					else
					{
						if (point.X >= held.X)
							held	= point;
						else
						{
							isSorted	=	false;
							break;
						}
					}
				}

				return isSorted;
			}
		}

		public bool ContainsX(double x)
		{
			bool containsX = false;

			foreach (CPoint point in Points)
			{
				// Exact double comparison, so a value that differs only by rounding is not found.
				if( point.X == x)
				{
					containsX = true;
					break;
				}
			}
			return containsX;
		}

		public object Clone()
		{
			CStrategyPoints	strategyPoints	=	new CStrategyPoints();
			
			foreach (CPoint point in Points)
			{
				// Each point is cloned, so the copy can change without touching this list.
				CPoint	p	=	(CPoint) point.Clone();
				strategyPoints.Add(p);
			}
			
			return strategyPoints;
		}

		public override string ToString()
		{
			string s = "";

			foreach (CPoint point in Points)
			{
				string s1 = point.ToString();
				// Each point is followed by a CRLF; an empty list gives an empty string.
				s = s + s1 + "\r\n";
			}

			return s;
		}

		public override bool Equals(object obj)
		{
			bool isEqual = false;

			CStrategyPoints strategyPoints = obj as CStrategyPoints;

			if (strategyPoints != null)
			{
				if (Points.Count == strategyPoints.Points.Count)
				{
					// Sorts copies, so order does not matter and the stored lists stay untouched;
					// CPoint must be sortable or List.Sort throws. Lists of different lengths, or
					// an argument that is not a CStrategyPoints, give false.
					List<CPoint> points1 = new List<CPoint>(Points);
					List<CPoint> points2 = new List<CPoint>(strategyPoints.Points);

					points1.Sort();
					points2.Sort();

					isEqual = true;

					for (int i = 0; i < Points.Count; i++)
					{
						if (!points1[i].Equals(points2[i]))
						{
							isEqual = false;
							break;
						}
					}
				}
			}

			return isEqual;
		}

		#endregion
	}

	public class COptionsStrategy
	{
		List<CDerivativePayoff> DerivativesPayoffs_;

		public COptionsStrategy()
		{}

		#region Public Interface

		/// <summary>
		/// Created on first access, so this never returns null.
		/// </summary>
		public List<CDerivativePayoff> DerivativesPayoffs
		{
			get
			{
				if (DerivativesPayoffs_ == null)
					DerivativesPayoffs_ = new List<CDerivativePayoff>();
				return DerivativesPayoffs_;
			}
		}

		public void AddOptionsStrategy(COptionsStrategy optionsStrategy)
		{
			foreach (CDerivativePayoff dp in optionsStrategy.DerivativesPayoffs)
			{
				DerivativesPayoffs.Add(dp);
			}
		}

		public double GetValue(double price, double volatility, double rate, double timeToExpiry)
		{
			return GetValue(price, volatility, rate, timeToExpiry, Log.COperationLogSimple.Empty);
		}

		public double GetValue(double price, double volatility, double rate, double timeToExpiry, Log.COperationLogSimple opl)
		{
			double total = 0.0;

			// The strategy value is the plain sum of each payoff's vanilla-or-binary value; an
			// empty strategy gives 0.
			foreach (CDerivativePayoff dp in DerivativesPayoffs)
			{
				double val = CCalculationsStructuredProducts.Instance.CalculateVanillaOrBinaryOptionValue(dp,
					price, volatility, rate, timeToExpiry, opl);
				total += val;
			}

			return total;
		}

		public double GetValue(double price, double volatility, double rate, double timeToExpiry, 
		                       bool returnIntrinsicOptionValueWhenZeroTimeToExpiry)
		{
			double val;

			// Only an exact zero time with the flag set switches to the intrinsic payoff at the
			// current price. Any other time, however small, goes through the valuation.
			if (returnIntrinsicOptionValueWhenZeroTimeToExpiry && timeToExpiry == 0)
				val = GetPayoff(price);
			else
				val = GetValue(price, volatility, rate, timeToExpiry);

			return val;
		}

		public double GetValue(double price, Raldevel.CMarketObject volatilityMo, Raldevel.CMarketObject rateMo, 
							   double timeToExpiry, Log.COperationLogSimple opl)
		{
			double total = 0.0;

			// Logs a header and the option count, a separator after each option, and the total.
			opl.Add("Calculating MV of options strategy.");
			opl.Add("The options strategy contains {0} options.", DerivativesPayoffs.Count);

			foreach (CDerivativePayoff dp in DerivativesPayoffs)
			{
				double val = CCalculationsStructuredProducts.Instance.CalculateVanillaOrBinaryOptionValue(dp,
					price, volatilityMo, rateMo, timeToExpiry, opl);
				opl.AddSeparator();
				total += val;
			}

			opl.Add("Options Strategy MV = {0}.", total);

			return total;
		}

		public double GetValue(double price, Raldevel.CMarketObject volatilityMo, Raldevel.CMarketObject rateMo, double timeToExpiry,
		                       bool returnIntrinsicOptionValueWhenZeroTimeToExpiry, Log.COperationLogSimple opl)
		{
			double val;

			if (returnIntrinsicOptionValueWhenZeroTimeToExpiry && timeToExpiry == 0)
				val = GetPayoff(price);
			else
				val = GetValue(price, volatilityMo, rateMo, timeToExpiry, opl);

			return val;
		}


		public double GetDelta(double price, double volatility, double rate, double timeToExpiry)
		{
			double total = 0.0;

			foreach (CDerivativePayoff dp in DerivativesPayoffs)
			{
				// Sums each payoff's delta as returned by CCalculationsStructuredProducts.
				double deltaComponent = CCalculationsStructuredProducts.Instance.CalculateVanillaOrBinaryOptionDelta(dp,
					price, volatility, rate, timeToExpiry);

				total += deltaComponent;
			}

			return total;
		}

		public double GetDeltaNumerical(double price, double volatility, double rate, double timeToExpiry)
		{
			// Forward difference with a bump of 0.001% of the price. At price 100 the bump is
			// 0.001, and delta is (V(100.001) - V(100)) / 0.001. A price of 0 gives a zero bump,
			// so the result is not a finite number.
			double deltaIncrement  = price * 0.00001;
			double mp              = price + deltaIncrement;

			double vs1             = GetValue(price, volatility, rate, timeToExpiry);
			double vs2             = GetValue(mp, volatility, rate, timeToExpiry);
			double numerator       = vs2 - vs1;
			double denominator     = deltaIncrement;
			double deltaNumerical  = numerator / denominator;

			return deltaNumerical;
		}

		public double GetPayoff(double finalPrice)
		{
			double total = 0.0;
			foreach (CDerivativePayoff dp in DerivativesPayoffs)
			{
				// Final payoffs summed over all payoffs, with no time value.
				double val = dp.GetPayoff(finalPrice);
				total += val;
			}

			return total;
		}

		public string Description
		{
			get
			{
				string description = "";

				foreach (CDerivativePayoff dp in DerivativesPayoffs)
				{
					description = description + dp.ParametersDescription +  "\n\r";
				}

				return description;
			}
		}

		#endregion
	}

	public class COptionValuationArguments
	{
		/// <summary>
		/// Without arguments the fields keep their defaults: price and strike 100, volatility 0.30,
		/// one year to expiry and a rate of 0.06.
		/// </summary>
		public COptionValuationArguments()
		{}

		public COptionValuationArguments(double price, double strike, double volatility, 
											double yearsToExpiry, double risklessRate)
		{
			Price = price;
			Strike = strike;
			Volatility = volatility;
			YearsToExpiry = yearsToExpiry;
			RisklessRate = risklessRate;
		}

		#region Public Interface

		public double Price
		{
			set { Price_ = value; }
			get { return Price_; }
		}

		public double Strike
		{
			set { Strike_ = value; }
			get { return Strike_; }
		}

		public double Volatility
		{
			set { Volatility_ = value; }
			get { return Volatility_; }
		}

		public double YearsToExpiry
		{
			set { YearsToExpiry_ = value; }
			get { return YearsToExpiry_; }
		}

		public double RisklessRate
		{
			set { RisklessRate_ = value; }
			get { return RisklessRate_; }
		}
		#endregion

		#region Private Fields

		double Price_ = 100.0;
		double Strike_ = 100.0;
		double Volatility_ = 0.30;
		double YearsToExpiry_ = 1.0;
		double RisklessRate_ = 0.06;

		#endregion
	}
}
