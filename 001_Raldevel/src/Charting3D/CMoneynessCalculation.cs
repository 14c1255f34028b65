/*
 * Converts a strike and a current price into the value used on a volatility surface's moneyness
 * axis, in one of two formulas. The abstract base holds each method's axis label, default step and
 * default value, plus a process-wide selector that falls back to the percent-strike singleton if
 * nothing has been assigned. The enum property translates that selector to and from a two-value
 * setting. Each subclass is a lazily created singleton whose CalculateMoneyness writes its formula
 * and result to the operation log.
 */
using Log;

using BaseClasses;

namespace Charting3D
{
	public abstract class CMoneynessCalculation
	{
		public enum enmMoneynessMethod { Moneyness, [DisplayName("% Strike")] PercentStrike }

		/// <summary>
		/// Shared by every caller in the process; stays null until assigned or first read through
		/// MethodToUse.
		/// </summary>
		static CMoneynessCalculation MethodToUse_;

		public abstract double CalculateMoneyness(double priceCurrent, double strike, COperationLogSimple opl);
		protected string ParameterName_ = "Moneyness";
		protected double DefaultStep_ = 0.05;
		protected double DefaultValue_ = 1;


		public string ParameterName { get { return ParameterName_; } set { ParameterName_ = value; } }
		public double DefaultStep { get { return DefaultStep_; } set { DefaultStep_ = value; } }
		public double DefaultValue { get { return DefaultValue_; } set { DefaultValue_ = value; } }

		public static CMoneynessCalculation MethodToUse
		{
			get
			{
				if (MethodToUse_ == null)
					MethodToUse_ = CMoneynessCalculationPercentStrike.Instance;
				return MethodToUse_;
			}
			set { MethodToUse_ = value; }
		}

		public static enmMoneynessMethod MethodToUseEnum
		{
			get
			{
				// Any method that is not the standard one, including any other subclass, reports
				// PercentStrike.
				enmMoneynessMethod res = MethodToUse is CMoneynessCalculationStandard ? enmMoneynessMethod.Moneyness : enmMoneynessMethod.PercentStrike;
				return res;
			}
			set
			{
				if (value == enmMoneynessMethod.Moneyness)
					MethodToUse = CMoneynessCalculationStandard.Instance;
				else
					MethodToUse = CMoneynessCalculationPercentStrike.Instance;
			}
		}

	}

	public class CMoneynessCalculationStandard : CMoneynessCalculation
	{
		public CMoneynessCalculationStandard()
		{
			// Standard moneyness is zero at the money, so its axis starts at 0; ParameterName
			// keeps the base value "Moneyness".
			DefaultValue = 0;
		}
		static CMoneynessCalculationStandard Instance_;
		public static CMoneynessCalculationStandard Instance
		{
			get
			{
				if (Instance_ == null) Instance_ = new CMoneynessCalculationStandard();
				return Instance_;
			}
		}
		public override double CalculateMoneyness(double priceCurrent, double strike, COperationLogSimple opl)
		{
			opl.Add("Calculating {0}.", ParameterName);
			// Example: strike 110 and price 100 give (110 - 100) / 100 = 0.1, and strike 90 gives
			// -0.1. A zero price yields infinity or NaN rather than throwing, since these are
			// doubles.
			double result = (strike - priceCurrent) / priceCurrent;
			opl.Add("Moneyness = (Strike - Current Price) / Current Price = ({0} - {1}) / {1} = {2}", strike, priceCurrent, result);
			return result;
		}
	}

	public class CMoneynessCalculationPercentStrike : CMoneynessCalculation
	{
		public CMoneynessCalculationPercentStrike()
		{
			DefaultValue = 1;
			ParameterName_ = "% Strike";
		}
		static CMoneynessCalculationPercentStrike Instance_;
		public static CMoneynessCalculationPercentStrike Instance
		{
			get
			{
				if (Instance_ == null) Instance_ = new CMoneynessCalculationPercentStrike();
				return Instance_;
			}
		}
		public override double CalculateMoneyness(double priceCurrent, double strike, COperationLogSimple opl)
		{
			opl.Add("Calculating {0}.", ParameterName);
			// Example: strike 110 and price 100 give 1.1. At the money the ratio is 1, which
			// matches DefaultValue.
			double result = strike / priceCurrent;
			opl.Add("{0} = Strike / Current Price = {1} / {2} = {3}", ParameterName, strike, priceCurrent, result);
			return result;
		}
	}
}
