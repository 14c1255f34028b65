#region Using directives

using DevExpress.Xpo;
using System;
using System.ComponentModel;
using DraroVel.Validation;
using System.Collections.Generic;
using System.Collections;
using Settings;
using System.Collections.Specialized;
using static BaseClasses.Functions;
using DbObjects;
using DraroVel;
using DraroVel.Formats;
using DevExpress.XtraEditors;
using System.Data;
using Log;
using System.Windows.Forms;
using Trades;
using Raldevel.MarketData;
using Raldevel.Curves;
#endregion

namespace Raldevel.Trades
{
	/// <summary>
	/// Represents an option.
	/// </summary>
	[Serializable()]
	[DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent)]
	[MapInheritance(MapInheritanceType.ParentTable)]
	public class CTradeOption : CTrade
	{
		

		#region Members

		[Persistent("DatePremium")]
		private DateTime DatePremium_;

		[Persistent("DateExpiry")]
		private DateTime DateExpiry_;

		[Persistent("DateExercise")]
		private DateTime DateExercise_ = CNullObjects.Instance.NullDate;

		[Persistent("CurrencyPremiumId")]
		private CCurrency CurrencyPremium_;

		[Persistent("PremiumTotal")]
		private double PremiumTotal_;

		[Persistent("IsCall")]
		private bool IsCall_;

		[Persistent("IsEuropean")]
		private bool IsEuropean_;
		
		[Persistent("LinkedTradeId")]
		private CTradeForward LinkedTrade_;

		private static ListDictionary Constraints_;

		private static CPropertyInfoCollection PropertiesInfo_;

		#endregion

		#region Methods

		#region Constructor

		/// <summary>
		/// 
		/// </summary>
		public CTradeOption()
		{

		}

		#endregion

		/// <summary>
		/// 
		/// </summary>
		public override string Description
		{
			get
			{
				return "Option";
			}
		}

		#endregion

		#region Properties

		#region Dates

		/// <summary>
		/// 
		/// </summary>
		[Category("Dates")]
		public virtual DateTime DatePremium
		{
			get
			{
				return SetDate(DatePremium_);
			}
			set
			{
				DatePremium_ = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		[Category("Dates")]
		public override DateTime DateExpiry
		{
			get
			{
				return SetDate(DateExpiry_);
			}
			set
			{
				DateExpiry_ = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		[Category("Dates")]
		public DateTime DateExercise
		{
			get
			{
				return SetDate(DateExercise_);
			}
			set
			{
				DateExercise_ = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public string ShownDateExercise
		{
			get
			{
				// Return result
				return IsExercised() ? DateExercise.ToShortDateString() : "n. a.";
			}
		}

		#region DateClose

		/// <summary>
		/// When it was closed.
		/// </summary>
		[Category("Dates")]
		public override DateTime DateClose
		{
			get
			{
				DateTime result = DateExpiry;
                // Only an American option can close early; a European option stays open to expiry
                // even with an exercise date set, and an exercise date after expiry is ignored.
                if (IsExercised() && !IsEuropean && DateExercise < DateExpiry) result = DateExercise;
                // Return result
				return result;
            }
		}

		#endregion
		
		#endregion

		#region CurrencyStrike

		/// <summary>
		/// Currency of strike price. Wrapper for CurrencyPrice.
		/// </summary>
		[Category("Assets")]
		public CCurrency CurrencyStrike
		{
			get
			{
				return CurrencyPrice;
			}
			set
			{
				CurrencyPrice = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		[Category("Assets")]
		public int CurrencyStrikeId
		{
			get
			{
				return CurrencyPriceId;
			}
			set
			{
				CurrencyPriceId = value;
			}
		}

		#endregion

		#region CurrencyPremium

		/// <summary>
		/// Currency of premium.
		/// </summary>
		[Category("Assets")]
		public CCurrency CurrencyPremium
		{
			get
			{
				return CurrencyPremium_ ?? CurrencyPrice;
			}
			set
			{
				// The null-currency object is stored as null; the price currency is then read back.
				CurrencyPremium_ = value == CPlNullObjects.Instance.NullCurrency ? null : value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		[Category("Assets")]
		public int CurrencyPremiumId
		{
			get
			{
				return CurrencyPremium.Id;
			}
			set
			{
				// The id is resolved through the assets database; the result is cast to CCurrency,
				// so an id of another asset type throws on the cast.
				CurrencyPremium = (CCurrency) App.Db.AssetsDb.GetObject(value);
			}
		}

		#endregion
		
		#region IsCall

		/// <summary>
		/// Is it a call option?
		/// </summary>
		[Category("Main Terms")]
		public bool IsCall
		{
			get
			{
				return IsCall_;
			}
			set
			{
				IsCall_ = value;
			}
		}

		/// <summary>
		/// Is it a put option?
		/// </summary>
		public bool IsPut
		{
			get
			{
				return !IsCall;
			}
			set
			{
				IsCall = !value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public string CallPutString
		{
			get
			{
				// Get result
				string result = enmCallPutStrings.GetString(IsCall);
				// Return result
				return result;
			}
			set
			{
				IsCall = enmCallPutStrings.IsCall(value);
			}
		}

		#endregion

		#region IsEuropean

		/// <summary>
		/// Is it a European option?
		/// </summary>
		[Category("Main Terms")]
		public virtual bool IsEuropean
		{
			get
			{
				return IsEuropean_;
			}
			set
			{
				IsEuropean_ = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public string ShownOptionType
		{
			get
			{
				// Return result
				return IsEuropean ? "European" : "American";
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public string AmerEuroString
		{
			get
			{
				// Get result
				string result = enmAmericanEuropeanStrings.GetString(IsEuropean);
				// Return result
				return result;
			}
			set
			{
				IsEuropean = enmAmericanEuropeanStrings.IsEuropean(value);
			}
		}

		#endregion
		
		/// <summary>
		/// +1 for long, -1 for short.
		/// </summary>
		public double QuantityForwardSign
		{
			get
			{
				// Get result
				double result = CCalculationsOptions.Instance.GetQuantityForwardSign(this);
				// Return result
				return result;
			}
		}

		#region StrikeContract

		/// <summary>
		/// The price written in the contract.
		/// </summary>
		[Category("Price")]
		public double StrikeContract
		{
			get
			{
				return PriceContract;
			}
			set
			{
				PriceContract = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public virtual double ShownStrikeContract
		{
			get
			{
				// Return result
				return StrikeContract * ShownPriceMul;
			}
		}

		#endregion

		#region StrikeAccrued

		/// <summary>
		/// How much was accrued until maturity?
		/// </summary>
		[Category("Price")]
		public double StrikeAccrued
		{
			get
			{
				return Accrued;
			}
			set
			{
				Accrued = value;
			}
		}

		#endregion

		#region Strike

		/// <summary>
		/// The price on which the option deliver will be based.
		/// </summary>
		[Category("Price")]
		public virtual double Strike
		{
			get
			{
				return Price;
			}
			set
			{
				Price = value;
			}
		}

		#endregion

		#region StrikeClean

		/// <summary>
		/// The precise strike price.
		/// </summary>
		[Category("Price")]
		public double StrikeClean
		{
			get
			{
				return PriceClean;
			}
			set
			{
				PriceClean = value;
			}
		}

		#endregion

		#region StrikeDirty

		/// <summary>
		/// 
		/// </summary>
		[Category("Price")]
		public double StrikeDirty
		{
			get
			{
				return PriceDirty;
			}
			set
			{
				PriceDirty = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public double ShownStrikeDirty
		{
			get
			{
				// Return result
				return StrikeDirty * ShownPriceMul;
			}
		}

		#endregion
		
		#region Quantity
		/// <summary>
		/// The quantity is the number of shares (or assets) that the holder will buy/sell. Premium is adjusted accordingly.
		/// </summary>
		public override double Quantity
		{
			get
			{
				return base.Quantity;
			}
			set
			{
				// Keeps the premium per share fixed across a quantity change. For example, premium
				// 500 on quantity 100 gives 5 per share, and setting quantity 200 gives premium
				// 1000.
				double premiumPerShare = PremiumTotal / Quantity;
				base.Quantity = value;
				// When the old quantity and premium are both zero, 0/0 gives NaN and the premium
				// is left as it is. A zero quantity with a non-zero premium gives infinity, which
				// passes this check.
				if (!double.IsNaN(premiumPerShare)) PremiumTotal = Quantity * premiumPerShare;
			}
		}
		#endregion 

		#region PremiumRelative

		/// <summary>
		/// Premium relative to underlying price.
		/// </summary>
		[Category("Main Terms")]
		public double PremiumRelative
		{
			get
			{
				// Per-unit premium; a zero quantity yields infinity or NaN instead of an error.
				return PremiumTotal / Quantity;
			}
			set
			{
				// The PremiumTotal setter rejects negative and NaN results, so a negative or NaN
				// relative premium throws here.
				PremiumTotal = value * Quantity;
			}
		}

		#endregion
		
		#region PremiumTotal

		/// <summary>
		/// The premium as it is written in the contract.
		/// </summary>
		[Category("Main Terms")]
		public double PremiumTotal
		{
			get
			{
				return PremiumTotal_;
			}
			set
			{
				// Valuate consistency
				if (value < 0.0) throw new UserException("The option premium cannot be negative.");
				// NaN fails every comparison, so the negative check above cannot catch it and it
				// needs its own test.
				if (double.IsNaN(value)) throw new UserException("The option premium must be set. The value 'n. a.' is not acceptable.");

				// Save value
				PremiumTotal_ = value;
			}
		}

		#endregion

		#region PremiumPercent

		/// <summary>
		/// A percentage of the underlying.
		/// </summary>
		public double PremiumPercent
		{
			get
			{
				// Get result
				double result = PremiumRelative / StrikeContract;
				// Return result
				return result;
			}
			set
			{
				PremiumRelative = value * StrikeContract;
			}
		}

		#endregion

		#region PremiumImpliedVolatility

		/// <summary>
		/// 
		/// </summary>
		public double PremiumImpliedVolatility
		{
			get
			{
				// Declare result
				double result;

				// Get data
				double currentPrice = GetCurrentPrice();
				// The same three market inputs are read in the getter and the setter, so a round
				// trip from premium to IV and back uses consistent data.
				double currentPercent = GetCurrentPercent();
				double currentPercentDealing = GetCurrentPercentDealing();

				// Calculate result
				result = CCalculationsOptions.Instance.ImpliedVolatility(Asset, IsCall, IsEuropean, StrikeContract, DateTradeForPremiumIvCalculation, DateExpiry, PremiumRelative, currentPrice, currentPercent, currentPercentDealing, COperationLogSimple.Empty);

				// Return result
				return result;
			}
			set
			{
				// Get data
				double currentPrice = GetCurrentPrice();
				double currentPercent = GetCurrentPercent();
				double currentPercentDealing = GetCurrentPercentDealing();

				// Set premium
				double premiumRelative = CCalculationsOptions.Instance.Premium(Asset, IsCall, IsEuropean, StrikeContract, DateTradeForPremiumIvCalculation, DateExpiry, value, currentPrice, currentPercent, currentPercentDealing, COperationLogSimple.Empty);
				// This goes through PremiumRelative, so the total premium scales with the current
				// quantity.
				PremiumRelative = premiumRelative;
			}
		}

		/// <summary>
		/// Intraday IV calculation is based on a variable trade date, which is inteded to be the valuation time of the day if it is today, else at midnight.
		/// </summary>
		private DateTime DateTradeForPremiumIvCalculation
		{
			get
			{
				// Keeps the trade date and replaces its time of day with the configured
				// calculation time.
				DateTime result = DateTrade.Date.Add(CTradesSettings.Instance.TimeForPremiumImpliedVolatilityCalculation);
				return result;
			}
		}

		#endregion

		/// <summary>
		/// An instance for easy readability.
		/// </summary>
		private CMarketDataCache Cache
		{
			get
			{
				CMarketDataCache result = App.Db.MarketService.CurrentMarketDataCache;
				return result;
			}
		}
		
		/// <summary>
		/// Get current price with possibility for deal-specific strike price somewhere in between bid and ask for instance.
		/// </summary>
		private double GetCurrentPrice()
		{
			double result = Cache.GetCurrentPrice(Asset, CurrencyPrice, StrikeContract);
			return result;
		}

		/// <summary>
		/// 
		/// </summary>
		private double GetCurrentPercent()
		{
			double result = Cache.GetCurrentPercent(CurrencyPrice);
			return result;
		}

		/// <summary>
		/// 
		/// </summary>
		private double GetCurrentPercentDealing()
		{
			double result = Cache.GetCurrentPercentDealing(Asset);
			return result;
		}

		
		/// <summary>
		/// 
		/// </summary>
		public override bool BeforeRemove()
		{
			// Clears the link to the hedging forward before the option is removed.
			LinkedTrade = null;
			return true;
		}

		/// <summary>
		/// 
		/// </summary>
		public override bool UseExpiryDate
		{
			get
			{
				return true;
			}
		}
		
		/// <summary>
		/// 
		/// </summary>
		public bool IsExercised()
		{
			// Get result
			bool result = !IsNullDate(DateExercise);
			
			// Return result
			return result;
		}

		/// <summary>
		/// 
		/// </summary>
		public bool IsExercised(DateTime dateValuation)
		{
			// Return result
			if (IsExercised()) return DateExercise <= dateValuation;
			else return false;
		}

		/// <summary>
		/// 
		/// </summary>
		public bool IsExpired(DateTime dateValuation)
		{	
			// Return result
			return DateExpiry.Date < dateValuation.Date;
		}

		/// <summary>
		/// 
		/// </summary>
		public bool IsExercisedOrExpired(DateTime dateValuation)
		{
			// Get result
			bool isExercised = IsExercised(dateValuation);
			bool isExpired = IsExpired(dateValuation);

			// Obtain result
			bool result = isExercised ? true : isExpired;
			
			// Return result
			return result;
		}

		/// <summary>
		/// 
		/// </summary>
		public override bool IsOpen(DateTime date)
		{
			// Return result
			return !IsExercisedOrExpired(date);
		}
		
		/// <summary>
		/// Fraction of a year.
		/// </summary>
		public double TimeToExpiry(DateTime dateValuation)
		{
			// Get result
			double result = DaysToExpiry(dateValuation);
			// With the setting on, valuing on the expiry day gives zero time to expiry, so pricing
			// returns the intrinsic value.
			if (App.ApplicationSettings.CalculationSettings.ReturnIntrinsicOptionValueWhenZeroTimeToExpiry && DateExpiry.Date == dateValuation.Date) result = 0;
			
			// Return result
			return result / 365;
		}

		/// <summary>
		/// 
		/// </summary>
		public double DaysToExpiry(DateTime dateValuation)
		{
			// Return result
			if (IsExercisedOrExpired(dateValuation)) return 0.0;
			else return (DateExpiry - dateValuation).TotalDays;
		}
		
		/// <summary>
		/// Calculates mark-to-market.
		/// </summary>
		public override double Mv(DateTime dateValuation, double price, double rate, double iv)
		{
			double result = 0;

			CRate disc = new CRate(rate);

			// A cash-settled trade is worth the discounted settlement payment until the fixing
			// date and nothing after it; option pricing is skipped.
			if (WasCashSettled)
			{
				// In this case actual settlement will be how much to take in the future adjusted for sticking on cash.
                if (dateValuation < DateCsFixing) result = CsPayment * disc.Factor(dateValuation, DateCsFixing, dateValuation);
			}
			else
			{
				// Regualar derivatives calculation
				if (IsExercisedOrExpired(dateValuation)) result = 0;
				else
				{
					// Intermediate calculations
					double timeToExpiry = TimeToExpiry(dateValuation);
					double days_to_expiry = DaysToExpiry(dateValuation);
					double dice = StrikeContract;

					// The model is priced on Strike, not on StrikeContract.
					result = CCalculations.Instance.CalculationsOptions.Premium(Asset, IsCall, IsEuropean, Strike, dateValuation, DateExpiry, iv, price, rate, 0.0, COperationLogSimple.Empty);
					result *= QuantitySign;
				}
			}

			// Add cost of premium (possibly discounted)
			double premiumPv = 0.0;
			// A premium due after the valuation date is discounted to it. A premium already paid
			// counts in full. Both reduce value for the payer, with the direction set by Sign.
			if (dateValuation < DatePremium)
			{
				double factor = disc.Factor(DatePremium, dateValuation);
				premiumPv = PremiumTotal * factor * -1.0 * Sign;
			}
			else premiumPv = PremiumTotal * -1.0 * Sign;
			result += premiumPv;

			// Return result
			return result;
		}

		/// <summary>
		/// Calculates credit mark-to-market using the latest snapshot of market data in the database.
		/// </summary>
		public override double CreditMtm(DateTime dateValuation, double price, double rate, double volatility, bool asBaseStock)
		{
			// Delegate to parent
			return CreditMtm(enmCreditMtmType.Both, dateValuation, price, (CYieldCurve)null, rate, null, 0, null, volatility, asBaseStock);
		}


		/// <summary>
		/// Calculates credit mark-to-market using the latest snapshot of market data in the database.
		/// </summary>
		public override double CreditMtm(enmCreditMtmType type, DateTime dateValuation, double price, CYieldCurve curvePricing, double ratePricing, CYieldCurve curveDealing, double rateDealing, CYieldCurve ivCurve, double volatility, bool asBaseStock)
		{
			// Calculate result
			double result = CCalculationsCreditMtm.Instance.CreditMtmOption(this, type, dateValuation, price, curvePricing, ratePricing, curveDealing, rateDealing, ivCurve, volatility, asBaseStock);
			// Return result
			return result;
		}
		
		/// <summary>
		/// 
		/// </summary>
		public override double Delta(DateTime dateValuation, double price, double rate, double volatility, bool asBaseStock)
		{
			// Variable values depending on dateValuation
			if (IsExercisedOrExpired(dateValuation)) return 0.0;
			// Despite its name, this holds years (days divided by 365), which is the unit
			// COption.Delta receives.
			double days_to_expire = TimeToExpiry(dateValuation);

			// Intermediate calculations
			double dice = StrikeContract;
			// On a base-stock basis, the strike is converted to a per-base-unit amount.
			if (asBaseStock) dice /= AssetQuantityBase;

			// Calculate delta
			double result = COption.Delta(IsCall, dice, days_to_expire, volatility, price, rate);
			// Delta is zero once the option has been exercised or has expired; otherwise it is
			// signed by position direction.
			result *= GetQuantitySign(asBaseStock);

			// Return result
			return result;
		}
		
		#region LinkedTrade
		/// <summary>
		/// Used if the option will be hedged. 
		/// A hedging forward will prevent an expired option to appear in the trade list (with assets), 
		/// causing double-counting of assets.
		/// </summary>
		public CTradeForward LinkedTrade
		{
			get
			{
				return LinkedTrade_;
			}
			set
			{
				LinkedTrade_ = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public string ShownLinkedTrade
		{
			get
			{
				// Return result
				return LinkedTrade == null ? "n. a." : LinkedTrade.Id.ToString();
			}
		}


		#endregion

		/// <summary>
		/// 
		/// </summary>
		public override ICollection Flows(DateTime date)
		{
			// Return result
			ArrayList result = new ArrayList();

			// Eliminate closed trades
			if (IsConcluded(date))
			{
				// Add option contract, if it is still open
				if (!IsExercisedOrExpired(date))
				{
					// Create object
					COptionFlow flow = CreateOptionFlow();

					// Add to copllection
					result.Add(flow);
				}
				// Cash settled trade that has expired
                else if (WasCashSettled) result = new ArrayList(FlowsCashSettledTrade(date));

				// Add empty option premium
				CAssetFlow flowPremium = PremiumFlow;

				// Add to copllection
				result.Add(flowPremium);
			}
			
			// Return result
			return result;
		}

		/// <summary>
		/// 
		/// </summary>
		public virtual COptionFlow CreateOptionFlow()
		{
			// Declare result
			COptionFlow result = new COptionFlow(QuantitySign, DateExpiry, Strike, IsCall, IsEuropean, Asset, CurrencyStrike);

			// Return result
			return result;
		}

		#region PremiumFlow

		/// <summary>
		/// 
		/// </summary>
		public CAssetFlow PremiumFlow
		{
			get
			{
				// Declare variable
				double premiumSign = Sign;

				// Delegate operation
				return CreateFlow(DatePremium, PremiumTotal * premiumSign * -1.0, CurrencyPremium, enmTradeFlowTypes.Premium);
			}
		}


		#endregion

		/// <summary>
		/// 
		/// </summary>
		public override Settings.CPropertyInfoCollection PropertiesInfo
		{
			get
			{
				// Delegate to parent
				CPropertyInfoCollection result = (CPropertyInfoCollection) base.PropertiesInfo.Clone();
				// Works on a clone, so the shared base collection is not changed.
				result.ClassType = this.GetType();

				// OPTION SPECIFI PROPERTIES
				result.Add(enmTradeOptionProperties.CallPutString, "Call / Put", "", "", typeof(object), true, new string[] { enmCallPutStrings.Call, enmCallPutStrings.Put });
				result.Add(enmTradeOptionProperties.AmerEuroString, "Euro / Amer", "", "", typeof(object), true, new string[] { enmAmericanEuropeanStrings.European, enmAmericanEuropeanStrings.American });
				result.Add(enmTradeOptionProperties.DatePremium, "Premium Date", "", "", typeof(object), true);
				result.Add(enmTradeOptionProperties.DateExpiry, "Expiry Date", "", "", typeof(object), true);
				result.Add("DateExercise", "Exercise Date", "", "", typeof(object), true);
				result.Add(enmTradeOptionProperties.CurrencyStrike, "Strike Currency", "", "", typeof(object), true);
				result.Add(enmTradeOptionProperties.CurrencyPremium, "Premium Currency", "", "", typeof(object), true);

				// PROPERTY RESTRICTIONS
				result.Add(enmTradeOptionProperties.CallPutString, "Call / Put", "", "", typeof(object), true, new string[] { enmCallPutStrings.Call, enmCallPutStrings.Put });
				result.Add(enmTradeOptionProperties.AmerEuroString, "Euro / Amer", "", "", typeof(object), true, new string[] { enmAmericanEuropeanStrings.European, enmAmericanEuropeanStrings.American });
				result.Add(enmTradeOptionProperties.StrikeContract, "Strike", "", "", typeof(object), true);
				result.Add("StrikeAccrued", "Strike Accrued Interest", "", "", typeof(object), true);
				result.Add(enmTradeOptionProperties.StrikeDirty, "Dirty Strike", "", "", typeof(object), true);
				result.Add(enmTradeOptionProperties.PremiumRelative, "Premium", "", "", typeof(object), true);
				result.Add(enmTradeOptionProperties.PremiumPercent, "Premium %", "", "", typeof(object), true);
				result.Add(enmTradeOptionProperties.PremiumImpliedVolatility, "IV", "", "", typeof(object), true);
				result.Add(enmTradeOptionProperties.PremiumTotal, "Total Premium", "", "", typeof(object), true);

				// Formatting
				result.GetPropertyInfo(enmTradeOptionProperties.PremiumRelative).FormatString = CFormats.Instance.Percent;
				result.GetPropertyInfo(enmTradeOptionProperties.PremiumImpliedVolatility).FormatString = CFormats.Instance.Percent;

				// Return result
				return result;

			}
		}

		/// <summary>
		/// 
		/// </summary>
		public override IDictionary Constraints
		{
			get
			{
				// Use default code for first initialization
				if (Constraints_ == null)
				{
					// Declare new dictionary
					Constraints_ = new ListDictionary();

					// Transfer contents of parent's page
					ReadDictionary(Constraints_, base.Constraints);

					// Add specific members
					Constraints_.Add(12, new CConstraintComparer("DateTrade", CTradeOption.enmTradeOptionProperties.DateExpiry, enmOperators.LessEqual));
					// Keys 12 to 14 extend the constraints copied from the base class and must not
					// collide with its keys.
					Constraints_.Add(13, new CConstraintComparer("DateTrade", CTradeOption.enmTradeOptionProperties.DatePremium, enmOperators.LessEqual));
					// Delivery must fall on or after expiry.
					Constraints_.Add(14, new CConstraintComparer("DateDelivery", CTradeOption.enmTradeOptionProperties.DateExpiry, enmOperators.GreaterEqual));

				}

				// Return result
				return Constraints_;

			}

		}

		/// <summary>
		/// 
		/// </summary>
		public override string ToString()
		{
			// Get result
			string result = @"{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}Strike {6} @ {7}{0}{8}{0}Trade {9}{0}Delivery {10}{0}Value{11}";
			// Index 0 is the separator placed between the fields of the format string.
			object[] arguments = new object[12];
			arguments[0] = " | ";
			arguments[1] = Id;
			arguments[2] = Description;
			arguments[3] = IsBuy ? "Buy" : "Sell";
			arguments[4] = Quantity;
			arguments[5] = Asset;
			arguments[6] = StrikeContract;
			arguments[7] = PremiumTotal;
			arguments[8] = CurrencyPrice;
			arguments[9] = DateTrade;
			arguments[10] = DateDelivery;
			arguments[11] = DateValue;
			result = String.Format(result, arguments);

			// Return result
			return result;
		}
		
		#endregion

		#region enmCallPutStrings

		/// <summary>
		/// Set of strings for specifying if it is a call or a put.
		/// </summary>
		public class enmCallPutStrings
		{
			#region Members

			/// <summary>
			/// Text representing a call.
			/// </summary>
			public static string Call = "Call";

			/// <summary>
			/// Text representing a put.
			/// </summary>
			public static string Put = "Put";

			#endregion

			/// <summary>
			/// Converts to string.
			/// </summary>
			public static string GetString(bool isCall)
			{
				// Declare result
				string result;

				// Get result
				result = isCall ? Call : Put;

				// Return result
				return result;
			}

			/// <summary>
			/// Converts from string.
			/// </summary>
			public static bool IsCall(string text)
			{
				// Declare result
				bool result;

				// Get result
				result = text == Call;

				// Return result
				return result;
			}

		}
		#endregion

		#region enmAmericanEuropeanStrings

		/// <summary>
		/// Set of strings for specifying if it is a European or American option.
		/// </summary>
		public class enmAmericanEuropeanStrings
		{
			#region Members

			/// <summary>
			/// "Amer".
			/// </summary>
			public static string American = "Amer";

			/// <summary>
			/// "Euro".
			/// </summary>
			public static string European = "Euro";

			#endregion

			/// <summary>
			/// Converts to string.
			/// </summary>
			public static string GetString(bool isEuropean)
			{
				// Declare result
				string result;

				// Get result
				result = isEuropean ? European : American;

				// Return result
				return result;
			}

			/// <summary>
			/// Converts from string.
			/// </summary>
			public static bool IsEuropean(string text)
			{
				// Declare result
				bool result;

				// Get result
				result = text == European;

				// Return result
				return result;
			}

		}
		#endregion

		#region enmTradeOptionProperties

		/// <summary>
		/// All the tokens of the options' properties. Useful for translation.
		/// </summary>
		public class enmTradeOptionProperties : CTrade.enmTradeProperties
		{
			#region Properties

			/// <summary>
			/// 
			/// </summary>
			public static string[] GetValues()
			{
				// Get values and return them
				return ReflectionFunctions.GetStringEnumValues(typeof(enmTradeOptionProperties));
			}

			#endregion

			#region Members

			/// <summary>
			/// 
			/// </summary>
			public static string IsEuropean = "IsEuropean";

			/// <summary>
			/// 
			/// </summary>
			public static string AmerEuroString = "AmerEuroString";

			/// <summary>
			/// 
			/// </summary>
			public static string IsCall = "IsCall";

			/// <summary>
			/// 
			/// </summary>
			public static string CallPutString = "CallPutString";

			/// <summary>
			/// 
			/// </summary>
			public static string CurrencyPremium = "CurrencyPremium";

			/// <summary>
			/// 
			/// </summary>
			public static string CurrencyStrike = "CurrencyStrike";

			/// <summary>
			/// 
			/// </summary>
			public static string StrikeContract = "StrikeContract";

			/// <summary>
			/// 
			/// </summary>
			public static string StrikeDirty = "StrikeDirty";

			/// <summary>
			/// 
			/// </summary>
			public static string PremiumTotal = "PremiumTotal";

			/// <summary>
			/// 
			/// </summary>
			public static string PremiumRelative = "PremiumRelative";

			/// <summary>
			/// 
			/// </summary>
			public static string PremiumPercent = "PremiumPercent";

			/// <summary>
			/// 
			/// </summary>
			public static string PremiumImpliedVolatility = "PremiumImpliedVolatility";

			/// <summary>
			/// 
			/// </summary>
			public static string DateExpiry = "DateExpiry";

			/// <summary>
			/// 
			/// </summary>
			public static string DatePremium = "DatePremium";

			#endregion
		}


		#endregion
	}
}
