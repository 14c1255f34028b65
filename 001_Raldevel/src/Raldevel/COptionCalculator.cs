using System;
using System.Collections;
using System.Collections.Specialized;
using DraroVel;
using DraroVel.Formats;
using DraroVel.Validation;
using Settings;

namespace Raldevel 
{
	/// <summary>
	/// Calculates option premium or implied volatility and greeks.
	/// </summary>
	public class COptionCalculator: CCalculatorBase, IPropertiesInfo, IValidation
	{
		/// <summary>
		/// Static, so all calculators share one constraint list; it is built on the first read of
		/// Constraints.
		/// </summary>
		private static ListDictionary Constraints_;
		/// <summary>
		/// Stays null until CalculationsOptions is first read, which then substitutes the shared
		/// CCalculationsOptions.Instance.
		/// </summary>
		private CCalculationsOptions CalculationsOptions_;

		private DbObjects.CStock TestStock_;
		private DbObjects.CBond TestBond_;
		private DbObjects.CIndex TestIndex_;
		private DbObjects.CCurrencyPair TestCurrencyPair_;

		private bool IsCall_ = true;
		private bool IsEuropean_ = true;
		private double Strike_ = 100;
		private DateTime DateExpiry_ = DateTime.Today.AddDays(120);
		private DbObjects.CAsset Asset_ = DbObjects.CAsset.CreateAsset(DbObjects.enmAssetTypes.Stock);
		private DateTime DateCurrent_ = DateTime.Today;
		private double Price_ = 100;
		private double Rate_ = 0.1;
		private double RateDealing_ = 0.1;
		/// <summary>
		/// The default of true means a new calculator prices the premium from the default
		/// volatility of 0.5.
		/// </summary>
		private bool VolatilityEntered_ = true;
		private double Volatility_ = 0.5;
		private double Premium_;

		/// <summary>
		/// The greeks start as NaN and only get numbers from PerformCalculation.
		/// </summary>
		private double Delta_ = double.NaN;
		private double Gamma_ = double.NaN;
		private double Vega_ = double.NaN;
		private double Theta_ = double.NaN;
		private double Rho_ = double.NaN;

		/// <summary>
		/// A fraction of the strike: with 0.01 and strike 100, prices within 1 of the strike count
		/// as at the money.
		/// </summary>
		private double AtTheMoneyMoneyness_ = 0.01;
			
		public COptionCalculator()
		{
		}
		
		public CCalculationsOptions CalculationsOptions
		{
			get
			{
				// Assigning null later makes the next read fall back to the shared instance again.
				if(CalculationsOptions_==null) CalculationsOptions_ = CCalculationsOptions.Instance;
				return CalculationsOptions_; 
			}
			set
			{
				CalculationsOptions_ = value;
			}
		}

		public bool IsCall
		{
			get
			{
				return IsCall_;
			}
			set
			{
				IsCall_ = value;
				CalculateIfNeeded();
			}
		}
		
		public bool IsEuropean
		{
			get
			{
				return IsEuropean_;
			}
			set
			{
				IsEuropean_ = value;
				CalculateIfNeeded();
			}
		}
		
		public double Strike
		{
			get
			{
				return Strike_;
			}
			set
			{
				// Zero and negative strikes throw before assignment, so the old strike stays and
				// no calculation is triggered.
				if(value<=0) 
					throw(new ArgumentException());
				Strike_ = value;
				CalculateIfNeeded();
			}
		}

		public DateTime DateExpiry
		{
			get
			{
				return DateExpiry_;
			}
			set
			{
				DateExpiry_ = value;
				CalculateIfNeeded();
			}
		}
		
		public DbObjects.CAsset Asset
		{
			get
			{
				DbObjects.CAsset asset = Asset_;
				// A null asset falls back to the test stock, which is created on demand.
				if(asset==null) asset = TestStock;
				return asset;
			}
			set
			{
				Asset_ = value;
				CalculateIfNeeded();
			}
		}

		public DbObjects.enmAssetTypes AssetType
		{
			get
			{
				return Asset.Type;
			}
			set
			{
				// Replaces any real asset with the test asset of the chosen type.
				Asset = GetTestAsset(value);
			}
		}
		
		public DbObjects.CAsset GetTestAsset(DbObjects.enmAssetTypes type)
		{
			DbObjects.CAsset asset;
			// Any type other than Stock, Bond or Index maps to the currency pair test asset.
			if(type==DbObjects.enmAssetTypes.Stock) asset = TestStock;
			else if(type==DbObjects.enmAssetTypes.Bond) asset = TestBond;
			else if(type==DbObjects.enmAssetTypes.Index) asset = TestIndex;
			else asset = TestCurrencyPair;
				
			return asset;
		}
		
		public DbObjects.CAsset[] GetTestAssets()
		{
			// Reading this creates any of the four test assets not yet created.
			DbObjects.CAsset[] assets = new DbObjects.CAsset[]{TestStock, TestBond, TestIndex, TestCurrencyPair};
			return assets;
		}

		public DbObjects.CStock TestStock
		{
			get
			{
				if(TestStock_==null)
				{
					// The cast throws InvalidCastException if CreateAsset returns some other asset
					// class for this type.
					TestStock_ = (DbObjects.CStock)DbObjects.CAsset.CreateAsset(DbObjects.enmAssetTypes.Stock);
				}
				return TestStock_;
			}
			set
			{
				TestStock_ = value;
			}
		}
		
		public DbObjects.CBond TestBond
		{
			get
			{
				if(TestBond_==null)
				{
					TestBond_ = (DbObjects.CBond)DbObjects.CAsset.CreateAsset(DbObjects.enmAssetTypes.Bond);
				}
				return TestBond_;
			}
			set
			{
				TestBond_ = value;
			}
		}
		
		public DbObjects.CIndex TestIndex
		{
			get
			{
				if(TestIndex_==null)
				{
					TestIndex_ = (DbObjects.CIndex)DbObjects.CAsset.CreateAsset(DbObjects.enmAssetTypes.Index);
				}
				return TestIndex_;
			}
			set
			{
				TestIndex_ = value;
			}
		}
		
		public DbObjects.CCurrencyPair TestCurrencyPair
		{
			get
			{
				if(TestCurrencyPair_==null)
				{
					TestCurrencyPair_ = (DbObjects.CCurrencyPair)DbObjects.CAsset.CreateAsset(DbObjects.enmAssetTypes.CurrencyPair);
				}
				return TestCurrencyPair_;
			}
			set
			{
				TestCurrencyPair_ = value;
			}
		}
		
		public bool IsTestAsset(DbObjects.CAsset asset)
		{
			return 
				asset == TestStock || 
				asset == TestBond || 
				asset == TestIndex || 
				asset == TestCurrencyPair;
		}
		
		public bool AssetIsTestAsset
		{
			get
			{
				return IsTestAsset(Asset);
			}
		}
		
		public DateTime DateCurrent
		{
			get
			{
				return DateCurrent_;
			}
			set
			{
				DateCurrent_ = value;
				CalculateIfNeeded();
			}
		}
		
		public int DaysToExpiry
		{
			get 
			{
				// TimeSpan.Days truncates toward zero and is negative when expiry precedes the
				// current date; the default dates give 120.
				int days = (DateExpiry-DateCurrent).Days;
				return days;
			}
			set
			{
				// Keeps the current date and moves the expiry, so setting 30 puts the expiry 30
				// days after DateCurrent.
				DateExpiry = DateCurrent.AddDays(value);
			}
		}
		
		public double TimeToExpiry
		{
			get 
			{
				// Reads the shared CCalculationsOptions.Instance rather than the
				// CalculationsOptions property, while the setter converts years back to a date
				// through CCalculations.Instance.
				double years = CCalculationsOptions.Instance.GetTimeToExpiry(DateCurrent, DateExpiry);
				return years;
			}
			set
			{
				DateExpiry = CCalculations.Instance.CalculationsDateTime.GetDateTill(DateCurrent, value);
			}
		}
		
		public double Price
		{
			get
			{
				return Price_;
			}
			set
			{
				// Unlike the other setters, this one throws a UserException with a message for
				// zero or negative prices.
				if(value<=0) 
					throw(new UserException("The price must be a positive number.", new ArgumentException()));
				Price_ = value;
				CalculateIfNeeded();
			}
		}
		
		public double Rate
		{
			get
			{
				return Rate_;
			}
			set
			{
				// A rate of zero is accepted and only negative rates throw.
				if(value<0) 
					throw(new ArgumentException());
				Rate_ = value;
				CalculateIfNeeded();
			}
		}

		public double RateDealing
		{
			get
			{
				return RateDealing_;
			}
			set
			{
				if(value<0) 
					throw(new ArgumentException());
				RateDealing_ = value;
				CalculateIfNeeded();
			}
		}

		public double Volatility
		{
			get
			{
				return Volatility_;
			}
			set
			{
				// A valid volatility also switches the calculator to volatility-input mode, so the
				// premium becomes the output.
				if(value<=0) 
					throw(new ArgumentException());
				Volatility_ = value;
				VolatilityEntered = true;
				CalculateIfNeeded();
			}
		}
		
		private bool VolatilityEntered
		{
			get { return VolatilityEntered_; }
			set { VolatilityEntered_ = value; }
		}

		public double Premium
		{
			get
			{
				return Premium_;
			}
			set
			{
				// A premium of zero is accepted, and setting it switches to implied-volatility
				// mode.
				if(value<0) 
					throw(new ArgumentException());
				Premium_ = value;
				VolatilityEntered = false;
				CalculateIfNeeded();
			}
		}

		public double Delta
		{
			get
			{
				return Delta_;
			}
		}
		
		public double Gamma
		{
			get
			{
				return Gamma_;
			}
		}
		
		public double Vega
		{
			get
			{
				return Vega_;
			}
		}
	
		public double Theta
		{
			get
			{
				return Theta_;
			}
		}
		
		public double Rho
		{
			get
			{
				return Rho_;
			}
		}

		public double AtTheMoneyMoneyness
		{
			get
			{
				return AtTheMoneyMoneyness_;
			}
			set
			{
				AtTheMoneyMoneyness_ = value;
			}
		}

		/// <summary>
		/// A price within AtTheMoneyMoneyness of the strike (as a fraction of it) is AtTheMoney. For
		/// example, a call with strike 100 at price 101 is InTheMoney.
		/// </summary>
		public enmMoneynessStatus MoneynessStatus
		{
			get
			{
				double intrisicValue = COption.IntrinsicValue(IsCall, Strike, Price);
				enmMoneynessStatus status;
			
				// The at-the-money band is tested first, so a price near the strike is never
				// classed by intrinsic value. For example, strike 100 and price 100.5 give 0.5 <=
				// 1, which is AtTheMoney. Outside the band, a positive intrinsic value means
				// InTheMoney and anything else means OutOfTheMoney.
				if(Math.Abs(Price-Strike)<=AtTheMoneyMoneyness*Strike) status = enmMoneynessStatus.AtTheMoney;
				else if(intrisicValue>0) status = enmMoneynessStatus.InTheMoney; 
				else status = enmMoneynessStatus.OutOfTheMoney;
			
				return status;
			}
		}
		
		public double IntrinsicValue
		{
			get
			{
				double value = COption.IntrinsicValue(IsCall, Strike, Price);
				return value; 
			}
		}
		
		public double TimeValue
		{
			get 
			{
				// Uses the stored premium directly, so this is NaN after a reset in volatility
				// mode until a recalculation fills the premium.
				return Premium_ - IntrinsicValue;
			}
		}
		
		public CPropertyInfoCollection PropertiesInfo
		{
			get
			{
				// A new collection is built on every read. The last bool is true for the settable
				// entries and false for the read-only computed ones.
				CPropertyInfoCollection info = new CPropertyInfoCollection();

				info.Add("IsCall", "Is Call", "", "Option Parameters", typeof(bool), true);
				info.Add("IsEuropean", "Is European", "", "Option Parameters", typeof(bool), true);
				info.Add("Strike", "Strike", "", "Option Parameters", typeof(double), true);
				info.Add("DateExpiry", "Expiry Date", "", "Option Parameters", typeof(System.DateTime), true);

				info.Add("DateCurrent", "Current Date", "", "Pricing Data", typeof(System.DateTime), true);
				info.Add("DaysToExpiry", "Days to Expiry", "", "Pricing Data", typeof(int), true);
				info.Add("TimeToExpiry", "Years to Expiry", "", "Pricing Data", typeof(double), true);
				info.Add("Price", "Price", "", "Pricing Data", typeof(double), true);
				info.Add("Rate", "Rate", "", "Pricing Data", typeof(double), true, CFormats.Instance.Percent);
				info.Add("Volatility", "Volatility", "", "Pricing Data", typeof(double), true, CFormats.Instance.Percent);
				info.Add("RateDealing", "Dealing Rate", "", "Pricing Data", typeof(double), true, CFormats.Instance.Percent);

				info.Add("Premium", "Premium", "", "Premium & Greeks", typeof(double), true);
				info.Add("Delta", "Delta", "", "Premium & Greeks", typeof(double), false);
				info.Add("Gamma", "Gamma", "", "Premium & Greeks", typeof(double), false);
				info.Add("Vega", "Vega", "", "Premium & Greeks", typeof(double), false);
				info.Add("Theta", "Theta", "", "Premium & Greeks", typeof(double), false);
				info.Add("Rho", "Rho", "", "Premium & Greeks", typeof(double), false);

				info.Add("MoneynessStatus", "Moneyness Status", "", "Moneyness", typeof(enmMoneynessStatus), false);
				info.Add("IntrinsicValue", "Intrinsic Value", "", "Moneyness", typeof(double), false);
				info.Add("TimeValue", "Time Value", "", "Moneyness", typeof(double), false);

				return info;
			}
		}

		protected override void PerformCalculation()
		{
			if(VolatilityEntered)
				Premium_ = CalculateValue(CCalculationsOptions.enmFunctions.FullMV);
			else
			{
				// Writes the field rather than the Volatility setter, because the setter would
				// flip VolatilityEntered back to true and call CalculateIfNeeded again.
				Volatility_ = CalculationsOptions.ImpliedVolatility(Asset, IsCall, IsEuropean, Strike, DateCurrent, DateExpiry, Premium, Price, Rate, RateDealing, OperationLog);
			}
				
			// The greeks come after the premium or volatility step, because they read Volatility,
			// which in premium mode is only known once the solver has run.
			Delta_ = CalculateValue(CCalculationsOptions.enmFunctions.Delta);
			Gamma_ = CalculateValue(CCalculationsOptions.enmFunctions.Gamma);
			Vega_ = CalculateValue(CCalculationsOptions.enmFunctions.Vega);
			Theta_ = CalculateValue(CCalculationsOptions.enmFunctions.Theta);
			Rho_ = CalculateValue(CCalculationsOptions.enmFunctions.Rho);
		}
		
		private double CalculateValue(CCalculationsOptions.enmFunctions function)
		{
			// Reads the properties, so the greeks use whichever volatility the first step
			// produced.
			double value = CalculationsOptions.Calculate(function, Asset, IsCall, IsEuropean, Strike, DateCurrent, DateExpiry, Volatility, Price, Rate, RateDealing, OperationLog);
			return value;
		}

		protected override  void ResetCalculation()
		{
			base.ResetCalculation();
			// Only the output side is cleared to NaN: premium in volatility mode, volatility in
			// premium mode. The entered input survives.
			Rho_ = Theta_ = Vega_ = Gamma_ = Delta_ = double.NaN;
			if(VolatilityEntered)
				Premium_ = double.NaN;
			else
				Volatility_ = double.NaN; 
		}
		
		public CValidationResults Validate()
		{
			return CValidationResults.Validate(Constraints, this);
		}

		public bool IsValid
		{
			get
			{
				return Validate().IsValid;
			}
		}

		public IDictionary Constraints
		{
			get
			{
				if(Constraints_==null)
				{
					Constraints_ = new ListDictionary();
					// The single rule requires DateCurrent <= DateExpiry, so an expiry on the
					// current date is still valid.
					Constraints_.Add(1, new CConstraintComparer("DateCurrent", "DateExpiry", enmOperators.LessEqual));
				}
				return Constraints_;
			}
		}
	}
}
