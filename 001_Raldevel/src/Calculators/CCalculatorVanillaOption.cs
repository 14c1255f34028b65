using Settings;

namespace Calculators
{
	/// <summary>
	/// Calculator for a european vanilla option priced by the current options calculations
	/// (Raldevel.CCalculationsOptions); every result is scaled by Quantity.
	/// </summary>
	public class CCalculatorVanillaOption : CCalculatorOptionBase
	{
		/// <summary>
		/// AutoCalculate is set first, so the first calculation runs with the default inputs.
		/// </summary>
		public CCalculatorVanillaOption()
		{
			AutoCalculate = true;
			CalculateOrResetCalculation();
		}

		public override string TypeDescription
		{
			get { return "Vanilla Option"; }
		}

		public override string HelpDescription
		{
			get { return "The calculator calculates the value and greeks of a Vanilla (european call or put) Option using the Black-Scholes formulae."; }
		}

		/// <summary>
		/// Calculates one function of the option with the current inputs.
		/// </summary>
		private double Calculate(Raldevel.CCalculationsOptions.enmFunctions function)
		{
			return Raldevel.CCalculationsOptions.Instance.Calculate(function, Asset, IsCall, IsEuropean, Strike, DateCurrent, DateExpiry, Volatility, Price, Rate, 0.0, Log.COperationLogSimple.Empty) * Quantity;
		}

		protected override void PerformCalculation()
		{
			MV = Calculate(Raldevel.CCalculationsOptions.enmFunctions.FullMV);
			Delta = Calculate(Raldevel.CCalculationsOptions.enmFunctions.Delta);
			Gamma = Calculate(Raldevel.CCalculationsOptions.enmFunctions.Gamma);
			Vega = Calculate(Raldevel.CCalculationsOptions.enmFunctions.Vega);
			Theta = Calculate(Raldevel.CCalculationsOptions.enmFunctions.Theta);
			Rho = Calculate(Raldevel.CCalculationsOptions.enmFunctions.Rho);
		}
	}
}
