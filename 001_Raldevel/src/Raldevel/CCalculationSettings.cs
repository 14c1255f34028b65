/*
 * Holds the pricing, volatility-surface, futures and structured-product options for the
 * calculation code. Several fields start from the current static values of the calculation
 * classes, and ApplySettings writes seven of them back. Creating an instance therefore mirrors the
 * live configuration, and applying it pushes edits out. PropertiesInfo describes each property
 * with a caption, description, group and type, and PropertiesToSave lists the names to persist.
 * Both refer to properties only by string, so renaming a property means updating both lists.
 */
using System;
using BaseClasses;
using DevExpress.XtraEditors.Repository;
using DbObjects;

namespace Raldevel
{
	public class CCalculationSettings 
		: CSettingsSimple, Settings.IPropertiesInfo, DbCollection.IPersistentInfo
	{
		#region Fields

		/// <summary>
		/// Plain default; ApplySettings does not push it anywhere, unlike the fields copied from
		/// static state below.
		/// </summary>
		bool UseYieldCurvesForMvCalculation_ = true;
		bool UseVolatilitySurfacesForMvCalculation_ = true;
		/// <summary>
		/// Initialised from the current global option method, so a new instance reflects whatever
		/// was last applied.
		/// </summary>
		enmCalculationsOptionsMethod CalculationsOptionsMethod_ = CCalculationsOptions.CalculationsOptionsMethod;
		
		Charting3D.enmInterpolationAlgorithm InterpolationAlgorithm_ = Charting3D.CInterpolationCalculation.InterpolationAlgorithm;
		Charting3D.CMoneynessCalculation.enmMoneynessMethod MoneynessCalculationMethod_ = Charting3D.CMoneynessCalculation.MethodToUseEnum;
		bool UsePortfolioGreeksAnalyticalCalculation_ = CCalculationsGreeks.UseAnalyticalCalculation;
		bool ReturnIntrinsicOptionValueWhenZeroTimeToExpiry_ = true;
		/// <summary>
		/// Stored as a fraction; PropertiesInfo attaches the percent format string to it.
		/// </summary>
		double PercentChangeToUseInNumericalGreeksCalculation_ = 0.0001;
		int PathDependentOptionsMonteCarloIterationsNumber_ = 100;
		/// <summary>
		/// Read from CCalculations.Instance at construction, so creating this object needs that
		/// instance and its flow settings to be available.
		/// </summary>
		bool CalculateDirtyPrices_ = CCalculations.Instance.CalculationsFlows.SecurityFlowMv.CalculateDirtyPrices;
		bool CalculateBackwardPrices_ = CCalculations.Instance.CalculationsFlows.SecurityFlowMv.CalculateBackwardPrices;
		enmFORTSOptionsPricingMethod FORTSOptionsPricingMethod_ = enmFORTSOptionsPricingMethod.American;
		bool UseSimpleOptionFlowMvCalculation_ = CCalculations.Instance.CalculationsFlows.UseSimpleOptionFlowMvCalculation;
		bool UseExactIndexFuturesMvCalculation_ = true;
		bool CalculateFuturesPrices_ = false;
		bool UseSaturdayUsdRurCbFxRateForMonday_ = false;
		/// <summary>
		/// Left null here; the getter substitutes CCalendar.NullCalendar on first read.
		/// </summary>
		CCalendar CalendarForForts_ = null;
		bool AddAdditionalSpecialPricesForBinaryOptions_ = true;
		double MinimumDistanceBetweenXPoints_ = 0.0001;
		#endregion

		#region Constructor(s)

		/// <summary>
		/// All defaults come from the field initialisers, so the constructor has nothing to do.
		/// </summary>
		public CCalculationSettings()
		{
		}
		#endregion

		#region Properties

		public bool UseYieldCurvesForMvCalculation
		{
			get
			{
				return UseYieldCurvesForMvCalculation_;
			}
			set
			{
				UseYieldCurvesForMvCalculation_ = value;
			}
		}

		public bool UseVolatilitySurfacesForMvCalculation
		{
			get
			{
				return UseVolatilitySurfacesForMvCalculation_;
			}
			set
			{
				UseVolatilitySurfacesForMvCalculation_ = value;
			}
		}

		/// <summary>
		/// Written to CCalculationsOptions by ApplySettings.
		/// </summary>
		public enmCalculationsOptionsMethod CalculationsOptionsMethod
		{
			get
			{
				return CalculationsOptionsMethod_;
			}
			set
			{
				CalculationsOptionsMethod_ = value;
			}
		}
		/// <summary>
		/// Written to CInterpolationCalculation by ApplySettings.
		/// </summary>
		public Charting3D.enmInterpolationAlgorithm InterpolationAlgorithm
		{
			get
			{
				return InterpolationAlgorithm_;
			}
			set
			{
				InterpolationAlgorithm_ = value;
			}
		}

		/// <summary>
		/// Written to CMoneynessCalculation.MethodToUseEnum by ApplySettings.
		/// </summary>
		public Charting3D.CMoneynessCalculation.enmMoneynessMethod MoneynessCalculationMethod
		{
			get
			{
				return MoneynessCalculationMethod_;
			}
			set
			{
				MoneynessCalculationMethod_ = value;
			}
		}

		/// <summary>
		/// Written to CCalculationsGreeks.UseAnalyticalCalculation by ApplySettings.
		/// </summary>
		public bool UsePortfolioGreeksAnalyticalCalculation
		{
			get
			{
				return UsePortfolioGreeksAnalyticalCalculation_;
			}
			set
			{
				UsePortfolioGreeksAnalyticalCalculation_ = value;
			}
		}

		public bool ReturnIntrinsicOptionValueWhenZeroTimeToExpiry
		{
			get
			{
				return ReturnIntrinsicOptionValueWhenZeroTimeToExpiry_;
			}
			set
			{
				ReturnIntrinsicOptionValueWhenZeroTimeToExpiry_ = value;
			}
		}

		/// <summary>
		/// The setter accepts any value without a range check.
		/// </summary>
		public double PercentChangeToUseInNumericalGreeksCalculation
		{
			get
			{
				return PercentChangeToUseInNumericalGreeksCalculation_;
			}
			set
			{
				PercentChangeToUseInNumericalGreeksCalculation_ = value;
			}
		}

		/// <summary>
		/// The setter accepts any value without a range check; ApplySettings does not push it.
		/// </summary>
		public int PathDependentOptionsMonteCarloIterationsNumber
		{
			get
			{
				return PathDependentOptionsMonteCarloIterationsNumber_;
			}
			set
			{
				PathDependentOptionsMonteCarloIterationsNumber_ = value;
			}
		}

		/// <summary>
		/// Written to the security flow market-value settings of CCalculations.Instance by
		/// ApplySettings.
		/// </summary>
		public bool CalculateDirtyPrices
		{
			get
			{
				return CalculateDirtyPrices_;
			}
			set
			{
				CalculateDirtyPrices_ = value;
			}
		}

		/// <summary>
		/// Written alongside CalculateDirtyPrices by ApplySettings.
		/// </summary>
		public bool CalculateBackwardPrices
		{
			get
			{
				return CalculateBackwardPrices_;
			}
			set
			{
				CalculateBackwardPrices_ = value;
			}
		}

		/// <summary>
		/// Defaults to American; it is only stored here and not pushed by ApplySettings.
		/// </summary>
		public enmFORTSOptionsPricingMethod FORTSOptionsPricingMethod
		{
			get
			{
				return FORTSOptionsPricingMethod_;
			}
			set
			{
				FORTSOptionsPricingMethod_ = value;
			}
		}

		/// <summary>
		/// Written to CCalculations.Instance.CalculationsFlows by ApplySettings.
		/// </summary>
		public bool UseSimpleOptionFlowMvCalculation
		{
			get
			{
				return UseSimpleOptionFlowMvCalculation_;
			}
			set
			{
				UseSimpleOptionFlowMvCalculation_ = value;
			}
		}

		public bool UseExactIndexFuturesMvCalculation
		{
			get
			{
				return UseExactIndexFuturesMvCalculation_;
			}
			set
			{
				UseExactIndexFuturesMvCalculation_ = value;
			}
		}

		public bool CalculateFuturesPrices
		{
			get
			{
				return CalculateFuturesPrices_;
			}
			set
			{
				CalculateFuturesPrices_ = value;
			}
		}

		/// <summary>
		/// Saved through PropertiesToSave, but listed in PropertiesInfo only while
		/// ShowDebugSettings is on.
		/// </summary>
		public bool UseSaturdayUsdRurCbFxRateForMonday
		{
			get
			{
				return UseSaturdayUsdRurCbFxRateForMonday_;
			}
			set
			{
				UseSaturdayUsdRurCbFxRateForMonday_ = value;
			}
		}

		/// <summary>
		/// Never returns null: a null stored value, including one set explicitly, is replaced by
		/// CCalendar.NullCalendar and kept.
		/// </summary>
		public CCalendar CalendarForForts
		{
			get
			{
				if (CalendarForForts_ == null)
					CalendarForForts_ = CCalendar.NullCalendar;
				return CalendarForForts_;
			}
			set
			{
				CalendarForForts_ = value;
			}
		}

		public bool AddAdditionalSpecialPricesForBinaryOptions
		{
			get
			{
				return AddAdditionalSpecialPricesForBinaryOptions_;
			}
			set
			{
				AddAdditionalSpecialPricesForBinaryOptions_ = value;
			}
		}

		public double MinimumDistanceBetweenXPoints
		{
			get
			{
				return MinimumDistanceBetweenXPoints_;
			}
			set
			{
				MinimumDistanceBetweenXPoints_ = value;
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Copies seven settings into static members of the calculation classes. The remaining
		/// twelve properties are only stored on this object.
		/// </summary>
		public override void ApplySettings()
		{
			CCalculationsOptions.CalculationsOptionsMethod = this.CalculationsOptionsMethod;
			Charting3D.CInterpolationCalculation.InterpolationAlgorithm = this.InterpolationAlgorithm;
			CCalculationsGreeks.UseAnalyticalCalculation = this.UsePortfolioGreeksAnalyticalCalculation;
			CCalculations.Instance.CalculationsFlows.SecurityFlowMv.CalculateDirtyPrices = this.CalculateDirtyPrices;
			CCalculations.Instance.CalculationsFlows.SecurityFlowMv.CalculateBackwardPrices = this.CalculateBackwardPrices;
			CCalculations.Instance.CalculationsFlows.UseSimpleOptionFlowMvCalculation = this.UseSimpleOptionFlowMvCalculation;
			Charting3D.CMoneynessCalculation.MethodToUseEnum = this.MoneynessCalculationMethod;
		}
		#endregion

		#region IPropertiesInfo Members
		
		/// <summary>
		/// Builds a new collection on every read, grouped into pricing, volatility surface,
		/// futures, derivatives, structured products and debug sections. Each Add takes the
		/// property name, caption, description, group and type.
		/// </summary>
		public Settings.CPropertyInfoCollection PropertiesInfo
		{
			get
			{
				Settings.CPropertyInfoCollection pc = new Settings.CPropertyInfoCollection();

				string GroupName = "Pricing Settings";
				
				// The first argument must equal the property name exactly, because entries are
				// found by string.
				pc.Add("CalculationsOptionsMethod", "Options Functions", "Select the option functions to use for options premium and greeks calculations.", GroupName, typeof(enmCalculationsOptionsMethod), true);
				pc.Add("UseSimpleOptionFlowMvCalculation", "Simple Option Strike Ccy Method", "If checked, a simplified algorithm will be used to calculate option premiums when the strike currency does not match the option asset currency.", GroupName, typeof(bool), true);
				pc.Add("UsePortfolioGreeksAnalyticalCalculation", "Analytical Portfolio Greeks", "If checked, portfolio greeks will be calculated analytically. Otherwise, numerical calculation will be used.", GroupName, typeof(bool), true);
				pc.Add("ReturnIntrinsicOptionValueWhenZeroTimeToExpiry", "Return Intrinsic Option Value When Zero Time To Expiry", "", GroupName, typeof(bool), true);
				pc.Add("PercentChangeToUseInNumericalGreeksCalculation", "Percent Change (for Numerical Greeks Calculation)", "The percent amount by which market variables values are changed during numerical calculation of greeks.", GroupName, typeof(double), true);
				// GetPropertyInfo finds the entry just added by the same name, so this must follow
				// its Add.
				pc.GetPropertyInfo("PercentChangeToUseInNumericalGreeksCalculation").FormatString =  
					DraroVel.Formats.CFormats.Instance.Percent;

				pc.Add("CalculateDirtyPrices", "Calculate Dirty Prices", "", GroupName, typeof(bool), true);
				pc.Add("CalculateBackwardPrices", "Calculate Backward Prices", "", GroupName, typeof(bool), true);
				pc.Add("FORTSOptionsPricingMethod", "Pricing Method for FORTS Options", "", GroupName, typeof(enmFORTSOptionsPricingMethod), true);

				string GroupName2 = "Volatility Surface";
				pc.Add("UseYieldCurvesForMvCalculation", "Use Yield Curves for MV Calculation", "", GroupName2, typeof(bool), true);
				pc.Add("UseVolatilitySurfacesForMvCalculation", "Use Volatility Surfaces for MV Calculation", "", GroupName2, typeof(bool), true);
				pc.Add("InterpolationAlgorithm", "Interpolation Algorithm", "Select the interpolation algorithm for volatility surface.", GroupName2, typeof(Charting3D.enmInterpolationAlgorithm), true);
				pc.Add("MoneynessCalculationMethod", "Moneyness Calculation Method", "", GroupName2, typeof(Charting3D.CMoneynessCalculation.enmMoneynessMethod), true);

				string GroupName3 = "Futures Calculations";
				pc.Add("UseExactIndexFuturesMvCalculation", "Use Exact FORTS RTS Index Futures MV Calculation", "If true, PLaNETa will calculate the market value (variation margin) of RTS Index futures traded on FORTS using FORTS specific calculation method (Daily Variation Magin = (Futures Price Today - Futures Price Yesterday) x 0.02 x USD/RUR). Otherwise, a simplified method will be used.", GroupName3, typeof(bool), true);
				pc.Add("CalculateFuturesPrices", "Calculate Futures Prices", "", GroupName3, typeof(bool), true);
				pc.Add("CalendarForForts", "Calendar For FORTS", "", GroupName3, typeof(CCalendar), true);

				pc.Add("PathDependentOptionsMonteCarloIterationsNumber", "Path Dependent Options Monte Carlo Iterations Number", "", "Derivatives Calculation", typeof(int), true);

				string GroupName4 = "Structured Products Valuation";
				pc.Add("AddAdditionalSpecialPricesForBinaryOptions", "Add Additional Special Prices For Binary Options", "", GroupName4, typeof(bool), true);
				pc.Add("MinimumDistanceBetweenXPoints", "Minimum Distance Between X Points", "", GroupName4, typeof(double), true);

				string GroupName5 = "Debug Settings";

				// Reads the global App settings, so the debug entry appears only while
				// ShowDebugSettings is on.
				if (App.ApplicationSettings.MiscSettings.ShowDebugSettings)
				{
					pc.Add("UseSaturdayUsdRurCbFxRateForMonday", "Use Saturday USD/RUR CB FxRate for Monday", "", GroupName5, typeof(bool), true);
				}

				return pc;
			}
		}

		public string[] PropertiesToSave {
			get
			{
				// Fixed size of 19, one slot per property of this class. Adding a setting means
				// enlarging the array as well as adding a slot, otherwise the extra assignment
				// throws IndexOutOfRangeException.
				string[] propertiesToSave = new string[19];
				propertiesToSave[0] = "CalculationsOptionsMethod";
				propertiesToSave[1] = "UseSimpleOptionFlowMvCalculation";
				propertiesToSave[2] = "UsePortfolioGreeksAnalyticalCalculation";
				propertiesToSave[3] = "ReturnIntrinsicOptionValueWhenZeroTimeToExpiry";
				propertiesToSave[4] = "PercentChangeToUseInNumericalGreeksCalculation";
				propertiesToSave[5] = "CalculateDirtyPrices";
				propertiesToSave[6] = "CalculateBackwardPrices";
				propertiesToSave[7] = "FORTSOptionsPricingMethod";
				propertiesToSave[8] = "UseYieldCurvesForMvCalculation";
				propertiesToSave[9] = "UseVolatilitySurfacesForMvCalculation";
				propertiesToSave[10] = "InterpolationAlgorithm";
				propertiesToSave[11] = "MoneynessCalculationMethod";

				propertiesToSave[12] = "UseExactIndexFuturesMvCalculation";
				propertiesToSave[13] = "CalculateFuturesPrices";
				propertiesToSave[14] = "CalendarForForts";

				propertiesToSave[15] = "AddAdditionalSpecialPricesForBinaryOptions";
				propertiesToSave[16] = "MinimumDistanceBetweenXPoints";
				propertiesToSave[17] = "PathDependentOptionsMonteCarloIterationsNumber";
				propertiesToSave[18] = "UseSaturdayUsdRurCbFxRateForMonday";

				return propertiesToSave;
			}
		}

		#endregion

		#region Object Overrides

		/// <summary>
		/// CApplicationSettings uses this text as the key in GetSettingsValue and SetSettingsValue,
		/// so callers passing a different name find nothing.
		/// </summary>
		public override string ToString()
		{
			return "Calculation Settings";
		}
		#endregion

		#region Other Methods

		/// <summary>
		/// Maps True to true and False to false, and returns defaultValue for any other value.
		/// Example: value False with defaultValue true gives false.
		/// </summary>
		public static bool FromBoolWithDefaultToBool(enmBoolWithDefault value, bool defaultValue)
		{
			bool ret = defaultValue;
			if (value == enmBoolWithDefault.True) ret = true;
			else if (value == enmBoolWithDefault.False) ret = false;
			return ret;
		}

		#endregion
	}
}
