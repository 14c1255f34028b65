/*
 * Prices a cash-or-nothing binary option on top of the shared option calculator base. Changing
 * CashFlow calls CalculateOrResetCalculation, the same refresh the constructor triggers.
 * PerformCalculation fills the value and five greeks from the analytic routines in
 * CCalculationsBinaryOption. CashFlow is the only input added to the base option parameters, and
 * it is slotted into the parameter editor list beside the exercise-style entry.
 */
namespace Calculators
{
	public class CCalculatorBinaryOption : CCalculatorOptionBase
	{
		private double CashFlow_ = 1;

		public CCalculatorBinaryOption()
		{
			// Automatic calculation is switched on before the first CalculateOrResetCalculation
			// call, when the cash flow still holds its default of 1.
			AutoCalculate = true;
			CalculateOrResetCalculation();
		}

		public double CashFlow
		{
			get
			{
				return CashFlow_;
			}

			set
			{
				// Zero is accepted; only amounts below zero throw the user-facing exception, and
				// the stored cash flow is then left unchanged.
				if (value < 0)
					throw new DraroVel.Validation.UserException("The cash flow must be a positive number.");

				CashFlow_ = value;
				CalculateOrResetCalculation();
			}
		}

		public override string TypeDescription
		{
			get
			{
				return "Binary Option";
			}
		}

		public override string HelpDescription
		{
			get
			{
				return "The calculator calculates the value and greeks of a Binary (digital, cash-or-nothing) Option using analytical formulae.";
			}
		}

		public override bool UseBorderInMenu
		{
			get
			{
				return true;
			}
		}

		public override double IntrinsicValue
		{
			get
			{
				return Raldevel.CCalculationsBinaryOption.IntrinsicValue(IsCall, Strike, Price, CashFlow);
			}
		}

		protected override void PerformCalculation()
		{
			// Each analytic routine returns a per-unit figure that is scaled by Quantity: a unit
			// value of 0.45 with Quantity 100 gives MV 45, and Delta, Gamma, Vega, Theta and Rho
			// scale the same way.
			MV = Raldevel.CCalculationsBinaryOption.CashOrNothingValue(IsCall, CashFlow, YearsToExpiry, Strike, Price, Volatility, Rate) * Quantity;
			Delta = Raldevel.CCalculationsBinaryOption.CashOrNothingDelta(IsCall, CashFlow, YearsToExpiry, Strike, Price, Volatility, Rate) * Quantity;
			Gamma = Raldevel.CCalculationsBinaryOption.CashOrNothingGamma(IsCall, CashFlow, YearsToExpiry, Strike, Price, Volatility, Rate) * Quantity;
			Vega = Raldevel.CCalculationsBinaryOption.CashOrNothingVega(IsCall, CashFlow, YearsToExpiry, Strike, Price, Volatility, Rate) * Quantity;
			Theta = Raldevel.CCalculationsBinaryOption.CashOrNothingTheta(IsCall, CashFlow, YearsToExpiry, Strike, Price, Volatility, Rate) * Quantity;
			Rho = Raldevel.CCalculationsBinaryOption.CashOrNothingRho(IsCall, CashFlow, YearsToExpiry, Strike, Price, Volatility, Rate) * Quantity;
		}

		override protected Settings.CPropertyInfoCollection ParametersPropertiesInfo
		{
			get
			{
				// The base parameter list is extended rather than rebuilt, so every inherited
				// option input stays in place.
				Settings.CPropertyInfoCollection PropInfos = base.ParametersPropertiesInfo;

				string name = "CashFlow";
				string labelText = "Cash Flow";
				string description = "The cash flow that will be paid out if the binary option is in-the-money at the expiry date.";
				// CashFlow goes into the parameters category directly after the entry the base
				// list holds under AmericanEuropean.
				PropInfos.AddAfter(
					new Settings.CPropertyInfo(name, labelText, description,
					new string[]{ParametersCategoryName}, true, typeof(double)), 
					PropInfos.GetPropertyInfo("AmericanEuropean"));
				return PropInfos;
			}
		}
	}
}
