/*
 * Adds the option inputs (call or put, exercise style, strike and expiry) to the trade calculator,
 * and derives moneyness, intrinsic value and time value from them and the inherited price,
 * quantity and MV. Each input setter stores its value and then calls CalculateOrResetCalculation,
 * so results are either recalculated or reset to NaN. The current date and the expiry date guard
 * each other so that the current date stays strictly before expiry. Days and years to expiry hold
 * no state of their own; they are read from, and written through, DateExpiry. The property-info
 * overrides reorder the parameter list and put the moneyness figures ahead of the base results.
 */
using System;
using System.Collections.Generic;
using Settings;
using DraroVel.Formats;
using DraroVel.Validation;

namespace Calculators 
{
	public abstract class CCalculatorOptionBase : CCalculatorTradeBase
	{
		#region Inputs
		/// <summary>
		/// The option is either a call or put.
		/// </summary>
		private bool IsCall_ = true;
		/// <summary>
		/// Because the base constructor turns AutoCalculate off, changing this usually resets MV
		/// and the Greeks to NaN rather than leaving stale results.
		/// </summary>
		public bool IsCall
		{
			get { return IsCall_; }
			set 
			{ 
				IsCall_ = value; 
				CalculateOrResetCalculation();
			}
		}

		/// <summary>
		/// The option is either a call or put.
		/// </summary>
		public Raldevel.Trades.enmCallPut CallPut
		{
			get { return IsCall ? Raldevel.Trades.enmCallPut.Call : Raldevel.Trades.enmCallPut.Put; }
			// Any value other than Call makes the option a put; the write goes through IsCall, so
			// it also recalculates or resets.
			set { IsCall = value == Raldevel.Trades.enmCallPut.Call; }
		}

		/// <summary>
		/// The option is european.
		/// </summary>
		private bool IsEuropean_ = true;
		public bool IsEuropean
		{
			get { return IsEuropean_; }
			set 
			{ 
				IsEuropean_ = value; 
				CalculateOrResetCalculation();
			}
		}

		/// <summary>
		/// The option is either american or european.
		/// </summary>
		public Raldevel.Trades.enmAmericanEuropean AmericanEuropean
		{
			get { return IsEuropean ? Raldevel.Trades.enmAmericanEuropean.European : Raldevel.Trades.enmAmericanEuropean.American; }
			// Any value other than European means American; the write goes through IsEuropean.
			set { IsEuropean = value == Raldevel.Trades.enmAmericanEuropean.European; }
		}

		/// <summary>
		/// The strike of the option.
		/// </summary>
		private double Strike_;
		public double Strike
		{
			get { return Strike_; }
			set 
			{ 
				// Only negative strikes are rejected, so a strike of zero is accepted.
				if (value < 0)
					throw new UserException("The strike must be a positive number.");
				Strike_ = value;
				CalculateOrResetCalculation();
			}
		}

		/// <summary>
		/// The expiry date of the option.
		/// </summary>
		private DateTime DateExpiry_ = DateTime.Today.AddYears(1);
		/// <summary>
		/// Defaults to one year from today; setting it equal to DateCurrent throws because the
		/// check is strict.
		/// </summary>
		public virtual DateTime DateExpiry
		{
			get { return DateExpiry_; }
			set 
			{
				if (value <= DateCurrent)
					throw new UserException("The expiry date must be greater than the current date.");
				DateExpiry_ = value;
				CalculateOrResetCalculation();
			}
		}
		/// <summary>
		/// The days to expiry of the option.
		/// </summary>
		public double DaysToExpiry
		{
			// Fractional days; for example, a current date of today with the default expiry gives
			// 365 or 366.
			get { return (DateExpiry - DateCurrent).TotalDays; }
			// Writes through the DateExpiry setter, so a zero or negative number of days throws
			// there.
			set { DateExpiry = DateCurrent.AddDays(value); }
		}
		/// <summary>
		/// The years to expiry of the option.
		/// </summary>
		public double YearsToExpiry
		{
			get { return Raldevel.CCalculationsOptions.Instance.GetTimeToExpiry(DateCurrent, DateExpiry); }
			// Also writes through DateExpiry, so the same later-than-current-date check applies.
			set { DateExpiry = Raldevel.CCalculations.Instance.CalculationsDateTime.GetDateTill(DateCurrent, value); }
		}
		#endregion

		#region Outputs
		public Raldevel.enmMoneynessStatus MoneynessStatus 
		{
			get 
			{
				double intrinsicValue = IntrinsicValue;
				// At the money requires exact equality of Strike and Price and is tested first;
				// otherwise a positive intrinsic value means in the money, and zero or less means
				// out of the money.
				return Strike == Price ? 
					Raldevel.enmMoneynessStatus.AtTheMoney 
					: intrinsicValue > 0 ? Raldevel.enmMoneynessStatus.InTheMoney : Raldevel.enmMoneynessStatus.OutOfTheMoney;
			} 
		}

		public virtual double IntrinsicValue {get{ return Raldevel.COption.IntrinsicValue(IsCall, Strike, Price);}}
		/// <summary>
		/// MV covers the whole quantity while IntrinsicValue is per option, so the intrinsic value
		/// is scaled first; for example, MV 50 for 10 options with intrinsic value 4 gives 50 - 40
		/// = 10.
		/// </summary>
		public double TimeValue { get { return MV - IntrinsicValue * Quantity; } }
		#endregion

		/// <summary>
		/// The current date of the valuations.
		/// </summary>
		public override DateTime DateCurrent
		{
			get 
			{ 
				return base.DateCurrent; 
			}
			set 
			{
				// Mirrors the expiry check, so together the two setters keep DateCurrent <
				// DateExpiry.
				if (value >= DateExpiry)
					throw new UserException("The current date must be smaller than the expiry date.");
				base.DateCurrent = value;
			}
		}

		#region UI Support
		protected override void AfterSetAsset()
		{
			base.AfterSetAsset();
			// After the base has loaded Price for the new asset, the strike is moved to it so that
			// the option starts at the money; this setter triggers its own recalculation or reset.
			Strike = Price;
		}

		protected override CPropertyInfoCollection ParametersPropertiesInfo
		{
			get 
			{
				CPropertyInfoCollection propertiesInfo = base.ParametersPropertiesInfo;
				// Quantity is removed here and added again below so that it appears after the
				// option parameters.
				propertiesInfo.Remove("Quantity");
				propertiesInfo.Add("CallPut", "Call / Put", "Indicates whether the option is a call or put.", ParametersCategoryName, typeof(Raldevel.Trades.enmCallPut), true);
				propertiesInfo.Add("AmericanEuropean", "American / European", "Indicates whether the option is european or american. Only european options are currently supported.", ParametersCategoryName, typeof(Raldevel.Trades.enmAmericanEuropean), false);
				propertiesInfo.Add("Strike", "Strike", "The strike of the option.", ParametersCategoryName, typeof(double), true);

				propertiesInfo.Add("DateCurrent", "Current Date", "The date when the option is valued.", ParametersCategoryName, typeof(DateTime), true);
				propertiesInfo.Add("DateExpiry", "Expiry Date", "The expiry date of the option.", ParametersCategoryName, typeof(DateTime), true);
				propertiesInfo.Add("DaysToExpiry", "Days to Expiry", "The number of days to the option expiry.", ParametersCategoryName, typeof(double), true);
				propertiesInfo.Add("YearsToExpiry", "Years to Expiry", "The number of years to the option expiry.", ParametersCategoryName, typeof(double), true);
				propertiesInfo.Add("Quantity", "Quantity", "The number of options.", ParametersCategoryName, typeof(double), true);
				return propertiesInfo;
			}
		}

		protected override CPropertyInfoCollection ResultsPropertiesInfo
		{
			get 
			{
				CPropertyInfoCollection propertiesInfo = new CPropertyInfoCollection();
				string[] categoryNames = {ResultsMainSubcategoryName, ResultsCategoryName};
				propertiesInfo.Add("MoneynessStatus", "Moneyness Status", "Indicates whether the option is in-the-money, out-of-the-money or at-the-money.", categoryNames, typeof(Raldevel.enmMoneynessStatus), false);
				propertiesInfo.Add("IntrinsicValue", "Intrinsic Value", "The intrinsic value of the option.", categoryNames, typeof(double), false);
				propertiesInfo.Add("TimeValue", "Time Value", "The time value of the option.", categoryNames, typeof(double), false);
				// The base MV and Greeks entries come after the main moneyness entries.
				propertiesInfo.Add(base.ResultsPropertiesInfo);
				return propertiesInfo;
			}
		}

		protected const string ResultsMainSubcategoryName = "Main";

		#endregion
	}
}
