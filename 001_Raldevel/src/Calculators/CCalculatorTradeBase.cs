/*
 * Holds the inputs, results and property-window metadata that trade calculators share on top of
 * the generic calculator base. Each market input setter validates the value, stores it and then
 * calls CalculateOrResetCalculation, while the results (MV and the Greeks) are plain settable
 * fields that are reset to NaN. Setting Asset loads price, rate and volatility either from the
 * market service or from the settings defaults, and then recalculates or resets. Quantity does not
 * trigger a calculation; instead it rescales the existing results in proportion. Property info is
 * assembled from four overridable category groups, and changes in the calculator's own settings
 * copy are relayed through UpdatePropertiesInfo.
 */
using System;
using System.Collections.Generic;
using Settings;
using DraroVel.Formats;
using DraroVel.Validation;
using Raldevel.Trades;
using Raldevel;

namespace Calculators 
{
	/// <summary>
	/// A calculator for a trade. 
	/// </summary>
	public abstract class CCalculatorTradeBase : DraroVel.CCalculatorBase, IPropertiesInfo, IUpdatePropertiesInfo
	{
		#region Inputs
		/// <summary>
		/// The sequential id of the calculator. 
		/// The first calculator has an id equal to zero.
		/// </summary>
		private int Id_ = 0;
		/// <summary>
		/// Id_ starts at zero and is only changed by Clone.
		/// </summary>
		public int Id
		{
			get { return Id_; }
		}

		/// <summary>
		/// The calculators settings. 
		/// </summary>
		private CCalculatorsSettings Settings_;
		public CCalculatorsSettings Settings
		{
			get
			{
				// The shared settings are lazily cloned, so each calculator edits its own copy,
				// and the handler forwards that copy's changes to this calculator's
				// UpdatePropertiesInfo listeners.
				if (Settings_ == null)
				{
					Settings_ = (CCalculatorsSettings)CCalculatorsSettings.Instance.Clone();
					Settings_.UpdatePropertiesInfo += new EventHandler(this.UpdatePropertiesInfoFromSettings);
				}
				return Settings_;
			}
		}

		/// <summary>
		/// The asset type. The only supported type is: Stock.
		/// </summary>
		public string AssetType
		{
			get { return "Stock"; }
		}

		/// <summary>
		/// The asset of the option.
		/// </summary>
		private DbObjects.CAsset Asset_;
		public DbObjects.CAsset Asset
		{
			get { return Asset_; }
			set 
			{ 
				Asset_ = value; 
				// AfterSetAsset runs before the recalculation so the loaded market data is in
				// place. With UseAssets on it reads Asset.Id, so the asset must not be null.
				AfterSetAsset();
				CalculateOrResetCalculation();
			}
		}

		/// <summary>
		/// Do something after the asset was set.
		/// </summary>
		protected virtual void AfterSetAsset()
		{
			if (Settings.UseAssets)
			{
				// Market data is fetched for today regardless of DateCurrent. Price and volatility
				// are keyed by asset id and the rate by the asset's pricing currency. Each
				// assignment goes through a validating setter, so a non-positive price or
				// volatility throws.
				Price = GetMarketData(CMarketObjectKeyFactory.Instance.CreatePriceKey(Asset.Id, DateTime.Today, true, Dataset.Id));
				Rate = GetMarketData(CMarketObjectKeyFactory.Instance.CreatePercentKey(Asset.CurrencyPricingId, DateTime.Today, true, Dataset.Id));
				Volatility = GetMarketData(CMarketObjectKeyFactory.Instance.CreateVolatilityKey(Asset.Id, DateTime.Today, true, Dataset.Id));
			}
			else
			{
				Price = Settings.DefaultPrice;
				Rate = Settings.DefaultRate;
				Volatility = Settings.DefaultVolatility;
			}
		}

		/// <summary>
		/// Gets market data.
		/// </summary>
		protected double GetMarketData(CMarketObjectKey key)
		{
			// The returned market object is cast to CPrice and then converted to double.
			double marketData = (double)(DbObjects.CPrice)App.Db.MarketService.GetMarketObject(key);
			return marketData;
		}

		protected DbObjects.CDataset Dataset
		{
			get { return CDefaultValues.Instance.DefaultDataset; }
		}

		/// <summary>
		/// Bridges the settings event to this calculator's own UpdatePropertiesInfo event.
		/// </summary>
		private void UpdatePropertiesInfoFromSettings(object sender, System.EventArgs e)
		{
			OnUpdatePropertiesInfo();
		}

		/// <summary>
		/// The current date of the valuations.
		/// </summary>
		private DateTime DateCurrent_ = DateTime.Today;
		public virtual DateTime DateCurrent
		{
			get { return DateCurrent_; }
			set 
			{
				// There is no range check here; the option override adds the before-expiry rule.
				DateCurrent_ = value;
				CalculateOrResetCalculation();
			}
		}

		/// <summary>
		/// The quantity of the option.
		/// </summary>
		private double Quantity_ = 1.0;

		/// <summary>
		/// Gets the quantity.
		/// </summary>
		public double Quantity
		{
			get { return Quantity_; }
			set
			{
				// A strictly positive value also keeps the ratio in BeforeSetQuantity from
				// dividing by zero, since the old value starts at 1.0 and can never become zero or
				// negative.
				if (value <= 0)
					throw new UserException("The quantity must be a positive number.");
				// The results are rescaled instead of recalculated. For example, going from 2 to 6
				// multiplies MV and each Greek by 3, and NaN results stay NaN.
				BeforeSetQuantity(Quantity_, value);
				Quantity_ = value;
			}
		}

		/// <summary>
		/// Do some processing before the quantity is set.
		/// </summary>
		private void BeforeSetQuantity(double oldValue, double newValue)
		{
			// MV is proportional to quantity.
			double factor = newValue/oldValue;
			MV *= factor;
			Delta *= factor;
			Gamma *= factor;
			Vega *= factor;
			Theta *= factor;
			Rho *= factor;
		}

		/// <summary>
		/// The price of the base asset.
		/// </summary>
		private double Price_; 
		public double Price
		{
			get { return Price_; }
			set 
			{ 
				if (value <= 0)
					throw new UserException("The price must be a positive number.");
				Price_ = value;
				CalculateOrResetCalculation();
			}
		}

		/// <summary>
		/// The domestic risk free interest rate.
		/// </summary>
		private double Rate_;
		public double Rate
		{
			get { return Rate_; }
			set 
			{ 
				// A zero rate is allowed, unlike zero price or zero volatility.
				if (value < 0)
					throw new UserException("The percent rate must be a positive number.");
				Rate_ = value;
				CalculateOrResetCalculation();
			}
		}


		/// <summary>
		/// The volatility of the base asset.
		/// </summary>
		private double Volatility_;
		public double Volatility
		{
			get { return Volatility_; }
			set 
			{
				if (value <= 0)
					throw new UserException("The volatility must be a positive number.");
				Volatility_ = value;
				CalculateOrResetCalculation();
			}
		}
		#endregion

		#region Results
		/// <summary>
		/// The market value of the option.
		/// </summary>
		private double MV_;
		public double MV
		{
			get { return MV_; }
			set { MV_ = value; }
		}

		/// <summary>
		/// The delta of the option.
		/// </summary>
		private double Delta_;
		public double Delta
		{
			get { return Delta_; }
			set { Delta_ = value; }
		}

		/// <summary>
		/// The gamma of the option.
		/// </summary>
		private double Gamma_;
		public double Gamma
		{
			get { return Gamma_; }
			set { Gamma_ = value; }
		}

		/// <summary>
		/// The vega of the option.
		/// </summary>
		private double Vega_;
		public double Vega
		{
			get { return Vega_; }
			set { Vega_ = value; }
		}

		/// <summary>
		/// The theta of the option.
		/// </summary>
		private double Theta_;
		public double Theta
		{
			get { return Theta_; }
			set { Theta_ = value; }
		}

		/// <summary>
		/// The rho of the option.
		/// </summary>
		private double Rho_;
		public double Rho
		{
			get { return Rho_; }
			set { Rho_ = value; }
		}
		#endregion

		#region Checkers
		public abstract string TypeDescription { get; }
		public abstract string HelpDescription { get; }
		/// <summary>
		/// For example, TypeDescription "X" with Id 2 gives "X 2".
		/// </summary>
		public virtual string FormDescription{get{return TypeDescription + " " + Id.ToString();}}
		/// <summary>
		/// For example, "Stock Option" becomes "Stock_Options_Calculator.htm".
		/// </summary>
		public virtual string HelpKeyword {get{string helpKeyword = TypeDescription + "s_Calculator.htm"; helpKeyword = helpKeyword.Replace(' ', '_'); return helpKeyword;}}
		public virtual List<BaseClasses.Pair<string, System.EventHandler>> Menu { get { return null; } }
		public virtual bool UseBorderInMenu { get { return false; } }

		#endregion

		public CCalculatorTradeBase()
		{
			// Turned off before Asset is set, so the setters called during construction reset the
			// results instead of calculating. AfterSetAsset is virtual, so derived overrides run
			// here before the derived constructor bodies do.
			AutoCalculate = false;
			// Reset the calculation results.
			ResetCalculation();
			Asset = CDefaultValues.Instance.DefaultAsset;
		}
		public virtual CCalculatorTradeBase Clone()
		{
			// The source's counter is incremented before MemberwiseClone, so the original and the
			// copy end with the same new Id.
			Id_++;
			CCalculatorTradeBase calculator = (CCalculatorTradeBase)MemberwiseClone();
			// Clearing the copied reference makes the clone lazily build its own settings copy and
			// handler, rather than sharing the original's settings object, whose event is wired to
			// the original.
			calculator.Settings_ = null;
			// Resetting the asset reloads the market data, so the clone's price, rate and
			// volatility (and an option's strike) come from the default asset rather than from the
			// original.
			calculator.Asset = CDefaultValues.Instance.DefaultAsset;
			return calculator;
		}

		protected override void ResetCalculation()
		{
			base.ResetCalculation();
			// NaN marks the results as not calculated.
			Rho = Theta = Vega = Gamma = Delta = MV = double.NaN; 
		}

		#region IPropertiesInfo Members

		public virtual CPropertyInfoCollection PropertiesInfo 
		{
			get 
			{
				CPropertyInfoCollection propertiesInfo = new CPropertyInfoCollection();
				// The order of these calls fixes the order of the groups in the combined
				// collection.
				propertiesInfo.Add(ParametersPropertiesInfo);
				propertiesInfo.Add(MarketDataPropertiesInfo);
				propertiesInfo.Add(CalculationsPropertiesInfo);
				propertiesInfo.Add(ResultsPropertiesInfo);
				return propertiesInfo;

			}
		}

		protected virtual CPropertyInfoCollection ParametersPropertiesInfo 
		{
			get 
			{
				CPropertyInfoCollection propertiesInfo = new CPropertyInfoCollection();
				propertiesInfo.Add("AssetType", "Asset Type", "The option's base asset type. Currently only stock options are supported.", ParametersCategoryName, typeof(string), false);
				// The asset selector is offered only when assets are in use, listing stock assets.
				if (Settings.UseAssets)
					propertiesInfo.Add("Asset", "Asset", "", ParametersCategoryName, typeof(object), true, Raldevel.App.Db.Assets.CreateAssetsCollection(new DbObjects.enmAssetTypes[] { DbObjects.enmAssetTypes.Stock }));
				propertiesInfo.Add("Quantity", "Quantity", "The number of options.", ParametersCategoryName, typeof(double), true);
				return propertiesInfo;
			}
		}

		protected virtual CPropertyInfoCollection MarketDataPropertiesInfo
		{
			get 
			{
				CPropertyInfoCollection propertiesInfo = new CPropertyInfoCollection();
				propertiesInfo.Add("Price", "Price", "The base asset price.", MarketDataCategoryName, typeof(double), true);
				propertiesInfo.Add("Rate", "Risk-Free % Rate", "The risk-free interest rate.", MarketDataCategoryName, typeof(double), true, CFormats.Instance.Percent);
				propertiesInfo.Add("Volatility", "Volatility", "The base asset volatility.", MarketDataCategoryName, typeof(double), true, CFormats.Instance.Percent);
				return propertiesInfo;
			}
		}

		protected virtual CPropertyInfoCollection CalculationsPropertiesInfo
		{
			get 
			{
				CPropertyInfoCollection propertiesInfo = new CPropertyInfoCollection();
				// Empty by default, so derived calculators can add calculation settings.
				return propertiesInfo;
			}
		}

		protected virtual CPropertyInfoCollection ResultsPropertiesInfo
		{
			get 
			{
				CPropertyInfoCollection propertiesInfo = new CPropertyInfoCollection();
				// Each result is placed under the Greeks subcategory within the results category.
				string[] categoryNames = {ResultsGreeksSubcategoryName, ResultsCategoryName};
				propertiesInfo.Add("MV", "Option Value", "The value of the option.", categoryNames, typeof(double), false);
				propertiesInfo.Add("Delta", "Delta", "The delta of the option.", categoryNames, typeof(double), false);
				propertiesInfo.Add("Gamma", "Gamma", "The gamma of the option.", categoryNames, typeof(double), false);
				propertiesInfo.Add("Vega", "Vega", "The vega of the option.", categoryNames, typeof(double), false);
				propertiesInfo.Add("Theta", "Theta", "The theta of the option.", categoryNames, typeof(double), false);
				propertiesInfo.Add("Rho", "Rho", "The rho of the option.", categoryNames, typeof(double), false);
				return propertiesInfo;
			}
		}

		protected const string MarketDataCategoryName = "Market Data";
		protected const string ResultsCategoryName = "Calculation Results";
		protected const string ResultsGreeksSubcategoryName = "Market Value & Greeks";
		/// <summary>
		/// Returns the parameters category name of the properties window. 
		/// </summary>
		protected string ParametersCategoryName
		{
			// Depends on TypeDescription, so each calculator type gets its own parameters
			// category.
			get { return TypeDescription + " Parameters"; }
		}

		#region Update Properties Info

		public event System.EventHandler UpdatePropertiesInfo;
		protected void OnUpdatePropertiesInfo()
		{
			try
			{
				// Any exception from the hook or from a handler is reported through CGui.Exception
				// rather than propagated back to the settings event that raised it.
				BeforeUpdatePropertiesInfo();
				CallUpdatePropertiesInfo();
			}
			catch (Exception e)
			{
				DraroVel.CGui.Exception(e);
			}
		}

		protected virtual void BeforeUpdatePropertiesInfo()
		{
		}

		protected void CallUpdatePropertiesInfo()
		{
			if (UpdatePropertiesInfo != null)
				UpdatePropertiesInfo(this, System.EventArgs.Empty);
		}

		#endregion

		#endregion

	}

}
