/*
 * Persists exchange-traded derivative contracts. It also defines a futures subclass and a FORTS
 * RTS-index futures subclass, which are stored in the parent class's table through parent-table
 * mapping. Exchange, base asset and settlement currency are stored as null but read back as shared
 * null-object placeholders. Changing the exchange, base asset or expiry clears the cached short
 * and long exchange codes. Empty codes are rebuilt on the next read by virtual Make methods, which
 * do nothing in the base class and build FORTS codes from asset and expiry in the futures
 * subclass. Expiry month and year setters go through a virtual GetDateExpiry, so each subclass
 * chooses the expiry day.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BaseClasses;
using DbCollection;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using Raldevel;
using Settings;

namespace DbObjects
{
    [DefaultMembersPersistence(DefaultMembersPersistence.OnlyFields)]
    [Persistent("FuturesContracts")]
    public class CDerivativeExchangeContract : CXpoObject, IComparable, Settings.IPropertiesInfo, IFormTitleText
    {
        #region Properties

        /// <summary>
        /// The field initializer takes the configured default exchange when the object is created;
        /// the field holds null whenever the null-object exchange has been assigned.
        /// </summary>
        [Persistent("FuturesExchange")]
        CFuturesExchange FuturesExchange_ = CDefaultValues.Instance.DefaultFuturesExchange;

        public CFuturesExchange FuturesExchange
        {
            // Never returns null: a stored null reads as the shared null exchange, so code such as
            // ClearExchangeCodes can call IsForts without a null check.
            get { return FuturesExchange_ == null ? CPlNullObjects.Instance.NullFuturesExchange : FuturesExchange_; }
            set
            {
                // Assigning the null object stores null, so reading it back gives the null object
                // again and the round trip is stable.
                CFuturesExchange val = value == CPlNullObjects.Instance.NullFuturesExchange ? null : value;
                if (FuturesExchange_ != val)
                {
                    FuturesExchange_ = val;
                    // Passes true so the codes are cleared whatever the new exchange is; the field
                    // is set first, so the next read of the codes builds them for the new
                    // exchange.
                    ClearExchangeCodes(true);
                }
            }
        }

        [Persistent("BaseAsset")]
        CAsset BaseAsset_ = CDefaultValues.Instance.DefaultAsset;

        public CAsset BaseAsset
        {
            get { return BaseAsset_ == null ? CPlNullObjects.Instance.NullAsset : BaseAsset_; }
            set
            {
                // Same null-object mapping as FuturesExchange: the shared null asset is stored as
                // null.
                CAsset val = value == CPlNullObjects.Instance.NullAsset ? null : value;
                if (BaseAsset_ != val)
                {
                    BaseAsset_ = val;
                    // Clears the codes only when the current exchange is FORTS, so on other
                    // exchanges the codes already set are kept after an asset change.
                    ClearExchangeCodes();
                }
            }
        }

        public bool IsCashSettled
        {
            // True only when the base asset is a CIndex; there is no setter and no stored field
            // behind it.
            get { return BaseAsset is CIndex; }
        }

        [Persistent("Quantity")]
        double Quantity_ = 1;

        public double Quantity
        {
            get { return Quantity_; }
            set { Quantity_ = value; }
        }

        [Persistent("PriceMultiplier")]
        double PriceMultiplier_ = 1;

        public double PriceMultiplier
        {
            get { return PriceMultiplier_; }
            set { PriceMultiplier_ = value; }
        }

        [Persistent("CurrencyPricing")]
        CCurrency SettlementCurrency_ = CDefaultValues.Instance.DefaultCurrency;

        public CCurrency SettlementCurrency
        {
            get { return SettlementCurrency_ == null ? CPlNullObjects.Instance.NullCurrency : SettlementCurrency_; }
            // Assigning the shared null currency stores null; reading a stored null returns that
            // null currency.
            set { SettlementCurrency_ = value == CPlNullObjects.Instance.NullCurrency ? null : value; }
        }

        /// <summary>
        /// Base conversion treats Quantity as asset units per contract: with Quantity 2, a contract
        /// price of 3000 gives an asset price of 1500. This is double division, so a Quantity of 0
        /// yields infinity or NaN rather than an exception.
        /// </summary>
        public virtual double FromContractPriceToAssetPrice(double contractPrice)
        {
            double assetPrice = contractPrice / Quantity;
            return assetPrice;
        }

        /// <summary>
        /// Inverse of FromContractPriceToAssetPrice: asset price 1500 with Quantity 2 gives 3000;
        /// subclasses override the two methods together.
        /// </summary>
        public virtual double FromAssetPriceToContractPrice(double assetPrice)
        {
            double contractPrice = assetPrice * Quantity;
            return contractPrice;
        }

        [Persistent("DateExpiry")]
        DateTime DateExpiry_ = DateTime.Today;

        public virtual DateTime DateExpiry
        {
            get { return DateExpiry_; }
            set
            {
                // Codes are cleared only on a real change, so assigning the same date again keeps
                // existing codes.
                if (DateExpiry_ != value)
                {
                    DateExpiry_ = value;
                    ClearExchangeCodes();
                }
            }
        }

        public int MonthExpiry
        {
            get { return DateExpiry.Month; }
            // Keeps the year and lets the virtual GetDateExpiry choose the day, so the old day of
            // month is not carried over; a value outside 1..12 makes the DateTime constructor
            // throw.
            set { DateExpiry = GetDateExpiry(DateExpiry.Year, value); }
        }

        public enmMonth MonthExpiryName
        {
            // The enum is zero-based: month 1 maps to enum value 0 and month 12 to 11, and the
            // setter adds the 1 back.
            get { return (enmMonth)(MonthExpiry - 1); }
            set { MonthExpiry = (int)value + 1; }
        }

        public int YearExpiry
        {
            get { return DateExpiry.Year; }
            // Keeps the month and replaces the year, with the day again chosen by GetDateExpiry.
            set { DateExpiry = GetDateExpiry(value, DateExpiry.Month); }
        }

        protected IList YearExpiryList
        {
            get
            {
                // Recomputed from today on every read: for current year Y the choices are Y-1, Y,
                // Y+1 and Y+2.
                int year = DateTime.Today.Year;
                return new int[] { year - 1, year, year + 1, year + 2 };
            }
        }

        /// <summary>
        /// Base rule places expiry on the first day of the month; CFuturesContract overrides it.
        /// </summary>
        protected virtual DateTime GetDateExpiry(int year, int month)
        {
            return new DateTime(year, month, 1);
        }

        [Size(50), Persistent("ShortExchangeCode")]
        string ShortExchangeCode_ = string.Empty;

        public string ShortExchangeCode
        {
            get
            {
                // An empty stored code is rebuilt on read; MakeShortExchangeCode does nothing in
                // the base class, so the value stays empty there.
                if (String.IsNullOrEmpty(ShortExchangeCode_)) MakeShortExchangeCode();
                return ShortExchangeCode_;
            }
            set { ShortExchangeCode_ = value; }
        }

        [Size(50), Persistent("LongExchangeCode")]
        string LongExchangeCode_ = string.Empty;

        public string LongExchangeCode
        {
            get
            {
                // Same lazy rebuild as ShortExchangeCode, through MakeLongExchangeCode.
                if (String.IsNullOrEmpty(LongExchangeCode_)) MakeLongExchangeCode();
                return LongExchangeCode_;
            }
            set { LongExchangeCode_ = value; }
        }

        public string ExchangeCode
        {
            get
            {
                string value;
                // Reads the properties, not the fields, so both codes get a chance to be built
                // first. With both present the result is the short code followed by the long code
                // in parentheses.
                if (string.IsNullOrEmpty(ShortExchangeCode) && string.IsNullOrEmpty(LongExchangeCode))
                {
                    // Fallback when no code exists: asset text, expiry day and month; an asset
                    // shown as X expiring on day 14 of month 3 gives X-14.3.
                    value = BaseAsset.ToString() + "-" + DateExpiry.Day.ToString() + "." + DateExpiry.Month.ToString();
                }
                else if (string.IsNullOrEmpty(ShortExchangeCode))
                    value = LongExchangeCode;
                else if (string.IsNullOrEmpty(LongExchangeCode))
                    value = ShortExchangeCode;
                else
                    value = ShortExchangeCode + " (" + LongExchangeCode + ")";
                return value;
            }
        }

        public string Name
        {
            // Goes through the getter, so reading Name can build and store the long code.
            get { return LongExchangeCode; }
        }

        /// <summary>
        /// Hook for subclasses to fill ShortExchangeCode; empty here.
        /// </summary>
        protected virtual void MakeShortExchangeCode()
        {
        }

        protected virtual void MakeLongExchangeCode()
        {
        }

        protected void ClearExchangeCodes(bool always)
        {
            // With always false, the codes are cleared only when the current exchange is FORTS.
            // Both are set to empty, so the next read rebuilds them through the Make methods.
            if (always || FuturesExchange.IsForts)
                ShortExchangeCode = LongExchangeCode =  string.Empty;
        }

        protected void ClearExchangeCodes()
        {
            ClearExchangeCodes(false);
        }

        #endregion Properties

        #region Constructors

        public CDerivativeExchangeContract()
        {
        }

        /// <summary>
        /// XPO uses this session constructor when it loads or creates objects in a session.
        /// </summary>
        public CDerivativeExchangeContract(Session session) : base(session) { }

        #endregion Constructors

        #region Overriden Members

        /// <summary>
        /// Shows the combined exchange code, so displaying the object can trigger lazy code
        /// building.
        /// </summary>
        public override string ToString()
        {
            return ExchangeCode;
        }

        #endregion Overriden Members

        #region IComparable Members

        public int CompareTo(object obj)
        {
            CDerivativeExchangeContract rhs = (CDerivativeExchangeContract)obj;
            // Orders by base asset first and by expiry date only when the base assets are equal by
            // !=; obj must be a CDerivativeExchangeContract or the cast throws.
            return BaseAsset != rhs.BaseAsset ? BaseAsset.CompareTo(rhs.BaseAsset) : DateExpiry.CompareTo(rhs.DateExpiry);
        }

        #endregion IComparable Members

        #region IPropertiesInfo Members

        public virtual CPropertyInfoCollection PropertiesInfo
        {
            get
            {
                // Built anew on each read. Each entry pairs a property name with a caption and its
                // type; IsCashSettled, which has no setter, is passed false as the last argument.
                CPropertyInfoCollection info = new CPropertyInfoCollection(this.GetType());
                info.Add("ObjectId", "ID", "", "", typeof(int), false);
                info.Add("FuturesExchange", "Futures Exchange", "", "", typeof(CFuturesExchange), true);
                info.Add("BaseAsset", "Base Asset", "", "", typeof(CAsset), true);
                info.Add("Quantity", "Quantity", "", "", typeof(double), true);
                info.Add("PriceMultiplier", "Price Multiplier", "", "", typeof(double), true);
                info.Add("IsCashSettled", "Is Cash Settled", "", "", typeof(bool), false);
                info.Add("DateExpiry", "Expiry Date", "", "", typeof(DateTime), true);
                info.Add("SettlementCurrency", "Settlement Currency", "", "", typeof(CCurrency), true);
                info.Add("ShortExchangeCode", "Short Exchange Code", "", "", typeof(string), true);
                info.Add("LongExchangeCode", "Long Exchange Code", "", "", typeof(string), true);
                return info;
            }
        }

        #endregion

        #region IFormTitleText Members

        public virtual string FormTitleText
        {
            get { return "Derivative Exchange Contract"; }
        }

        #endregion

    }

    /// <summary>
    /// Adds no stored fields; it changes how the expiry day is chosen and builds FORTS exchange
    /// codes.
    /// </summary>
    [DefaultMembersPersistence(DefaultMembersPersistence.OnlyFields), MapInheritance(MapInheritanceType.ParentTable)]
    public class CFuturesContract : CDerivativeExchangeContract
    {

        #region Constructors

        public CFuturesContract()
        {
        }

        public CFuturesContract(Session session) : base(session) { }

        #endregion Constructors

        #region Properties

        protected override DateTime GetDateExpiry(int year, int month)
        {
            // Starts at day 14 and steps back one day while the FORTS calendar marks the date as a
            // holiday: if the 14th and 13th are both holidays, expiry falls on the 12th.
            int day = 14;
            while (App.ApplicationSettings.CalculationSettings.CalendarForForts.IsHoliday(new DateTime(year, month, day)))
                day--;
            DateTime date = new DateTime(year, month, day);
            return date;
        }

        #endregion Properties

        #region Put/Protected Methods

        protected override void MakeShortExchangeCode()
        {
            // futures F-1.07  Y.YY

            if (FuturesExchange.IsForts)
            {
                string fortsCode = BaseAsset.FortsShortCode;
                string letters = "FGHJKMNQUVXZ";

                // The month selects one character of the twelve-character string at index Month-1
                // (month 3 gives the third character), and only the last year digit is appended.
                // Assigning through the setter stores the code, so later reads skip rebuilding.
                ShortExchangeCode = fortsCode + letters.Substring(DateExpiry.Month - 1, 1) + (DateExpiry.Year % 10).ToString();
            }
        }

        protected override void MakeLongExchangeCode()
        {
            // Long form is the asset's long FORTS code, a dash, the unpadded month, a dot and a
            // two-digit year: month 3 of a year ending in 05 appends -3.05.
            if (FuturesExchange.IsForts)
                LongExchangeCode = BaseAsset.FortsLongCode + "-" + DateExpiry.Month.ToString() + "." + (DateExpiry.Year % 100).ToString("00");
        }

        #endregion Put/Protected Methods

        #region Public Methods

        /// <summary>
        /// Built on each read and maps a display name to the concrete contract type; the universal
        /// type is offered only when UseUniversalContracts is on.
        /// </summary>
        static public Dictionary<string, Type> AvailableFuturesContractTypes
        {
            get
            {
                Dictionary<string, Type> types = new Dictionary<string, Type>();
                if (Raldevel.Trades.CTradesSettings.Instance.UseUniversalContracts)
                    types.Add("Universal Futures Contract", typeof(CFuturesContract));
                types.Add("FORTS Futures Contract on Stock", typeof(CFortsStockFuturesContract));
                types.Add("FORTS Futures Contract on RTS Index", typeof(CFortsRtsFuturesContract));
                return types;
            }
        }

        static public IList FuturesContracts
        {
            // Takes every cached contract, of any subclass, and returns them through
            // Functions.GetSortedList.
            get { return Functions.GetSortedList(App.Db.FuturesContractsCache.Values); }
        } 
        
        #endregion Public Methods

        #region IPropertiesInfo Members

        /// <summary>
        /// Same list as the base class, except that Settlement Currency is listed only when
        /// universal contracts are enabled.
        /// </summary>
        public override CPropertyInfoCollection PropertiesInfo
        {
            get
            {
                CPropertyInfoCollection info = new CPropertyInfoCollection(this.GetType());
                info.Add("ObjectId", "ID", "", "", typeof(int), false);
                info.Add("FuturesExchange", "Futures Exchange", "", "", typeof(CFuturesExchange), true);
                info.Add("BaseAsset", "Base Asset", "", "", typeof(CAsset), true);
                info.Add("Quantity", "Quantity", "", "", typeof(double), true);
                info.Add("PriceMultiplier", "Price Multiplier", "", "", typeof(double), true);
                info.Add("IsCashSettled", "Is Cash Settled", "", "", typeof(bool), false);
                info.Add("DateExpiry", "Expiry Date", "", "", typeof(DateTime), true);
                if (Raldevel.Trades.CTradesSettings.Instance.UseUniversalContracts)
                    info.Add("SettlementCurrency", "Settlement Currency", "", "", typeof(CCurrency), true);
                info.Add("ShortExchangeCode", "Short Exchange Code", "", "", typeof(string), true);
                info.Add("LongExchangeCode", "Long Exchange Code", "", "", typeof(string), true);
                return info;
            }
        }

        #endregion

        #region IFormTitleText Members

        public override string FormTitleText
        {
            get { return "Universal Futures Contract"; }
        }

        #endregion
    }

    [DefaultMembersPersistence(DefaultMembersPersistence.OnlyFields), MapInheritance(MapInheritanceType.ParentTable)]
    public class CFortsRtsFuturesContract : CFuturesContract
    {
        #region Constructors

        /// <summary>
        /// Runs the parameterless constructor first for all defaults, then replaces the expiry with
        /// the holiday-adjusted date for the given month and year.
        /// </summary>
        public CFortsRtsFuturesContract(int monthNumber, int yearNumber) : this()
        {
            DateExpiry = GetDateExpiry(yearNumber, monthNumber);
        }

        /// <summary>
        /// Fixes exchange, index, currency, Quantity 2 and multiplier 100. Setting MonthExpiry to
        /// the current month also moves the day to the holiday-adjusted date on or before the 14th,
        /// in the year of the default expiry.
        /// </summary>
        public CFortsRtsFuturesContract()
        {
            FuturesExchange = CFuturesExchange.FortsFuturesExchange;
            BaseAsset = CIndex.RtsIndex;
            SettlementCurrency = App.Db.Assets.Rur;
            Quantity = 2;
            PriceMultiplier = 100;
            MonthExpiry = DateTime.Today.Month;
        }

        /// <summary>
        /// Session constructor for XPO; it sets none of the defaults above, so loaded values come
        /// from storage.
        /// </summary>
        public CFortsRtsFuturesContract(Session session) : base(session) { }

        #endregion Constructors

        #region Public Methods

        static public IList FortsRtsFuturesContracts
        {
            get
            {
                // Filters the cache to CFortsRtsFuturesContract instances before sorting, whereas
                // CFuturesContract.FuturesContracts returns all contracts.
                return Functions.GetSortedList(Functions.FilterCollection(App.Db.FuturesContractsCache.Values, typeof(CFortsRtsFuturesContract)));
            }
        }        

        #endregion Public Methods

        #region Overriden Members

        /// <summary>
        /// Here PriceMultiplier links the two prices instead of Quantity: asset price 1500 with
        /// multiplier 100 gives 150000, and the reverse divides by 100.
        /// </summary>
        public override double FromAssetPriceToContractPrice(double assetPrice)
        {
            double contractPrice = assetPrice * PriceMultiplier;
            return contractPrice;
        }

        public override double FromContractPriceToAssetPrice(double contractPrice)
        {
            double assetPrice = contractPrice / PriceMultiplier;
            return assetPrice;
        }

        #endregion Overriden Members

        #region IPropertiesInfo Members

        public override CPropertyInfoCollection PropertiesInfo
        {
            get
            {
                CPropertyInfoCollection info = new CPropertyInfoCollection(this.GetType());
                // When this setting is off, Quantity, PriceMultiplier and SettlementCurrency are
                // left out of the list; exchange and asset are passed false as the last argument.
                bool specificProps = Raldevel.Trades.CTradesSettings.Instance.ShowAdditionalPropertiesForNonUniversalFORTSContracts;
                info.Add("ObjectId", "ID", "", "", typeof(int), false);
                info.Add("FuturesExchange", "Futures Exchange", "", "", typeof(CFuturesExchange), false);
                info.Add("BaseAsset", "Base Asset", "", "", typeof(CAsset), false);
                if(specificProps)
                {
                    info.Add("Quantity", "Quantity", "", "", typeof(double), false);
                    info.Add("PriceMultiplier", "Price Multiplier", "", "", typeof(double), false);
                }
                info.Add("MonthExpiryName", "Expiry Month", "", "", typeof(enmMonth), true);
                // The year choices come from YearExpiryList, the four years around the current
                // one.
                info.Add("YearExpiry", "Expiry Year", "", "", typeof(int), true, (ICollection)YearExpiryList);
                info.Add("DateExpiry", "Expiry Date", "", "", typeof(DateTime), true);
                if (specificProps)
                    info.Add("SettlementCurrency", "Settlement Currency", "", "", typeof(CCurrency), false);
                info.Add("ShortExchangeCode", "Short Exchange Code", "", "", typeof(string), true);
                info.Add("LongExchangeCode", "Long Exchange Code", "", "", typeof(string), true);
                return info;
            }
        }

        #endregion

        #region IFormTitleText Members

        public override string FormTitleText
        {
            get { return "FORTS Futures Contract on RTS Index"; }
        }

        #endregion
    }
}
