/*
 * Describes where to download one market object's history from a web source, and turns the
 * downloaded CSV into market objects. Subclasses supply the query, the column positions and the
 * delimiter. The abstract base owns the CMarketUniversalKey that identifies the object and keeps
 * the key's type, FirstKey and SecondKey consistent, notifying the property grid when its rows
 * must change. The RBC subclass stores its source and ticker in generic Argument columns and uses
 * CRbcWebSupport, through the import manager's proxy, to offer and preset choices.
 */
using System;
using System.Collections.Generic;
using DbCollection;
using DbObjects;
using ImportMarketData.WebQueries;
using ImportMarketData.Parsers;
using DevExpress.Xpo;
using DevExpress.XtraVerticalGrid.Rows;
using ImportMarketData.Support;
using System.Drawing.Design;
using System.Net;
using DraroVel;
using Settings;
using System.Collections;

namespace Raldevel.MarketData
{
	[Persistent("MarketDataImportLinks")]
	[DefaultMembersPersistence(DefaultMembersPersistence.PersistentAttribute)]
	public abstract class CMarketDataImportLink : CXpoCollectionItem, IPropertiesInfo, IUpdatePropertiesInfo, IFormTitleText
    {
        #region Fields

		/// <summary>
		/// Being [Aggregated], the key is treated by XPO as part of this link and is saved and
		/// deleted together with it.
		/// </summary>
		[Persistent("MarketUniversalKeyId")]
		[Aggregated]
		CMarketUniversalKey MarketUniversalKey_;

        #endregion

		#region Abstract Members

		public abstract string Name { get; }

		public abstract string Arguments { get; }

		/// <summary>
		/// These are indices into each parsed CSV row; a row too short for them throws, and the
		/// Import methods then skip it.
		/// </summary>
		public abstract int DateColumnIndex { get; }

		public abstract int ValueColumnIndex { get; }

		public abstract CWebQuery GetQuery(DateTime dateFrom, DateTime dateTill);

		#endregion

		#region Constructors

		/// <summary>
		/// Only the parameterless constructor creates a key, and setting it also runs
		/// AfterSetMarketUniversalKey. The session constructor leaves the key to be loaded by XPO.
		/// </summary>
		public CMarketDataImportLink()
		{
            MarketUniversalKey = new CMarketUniversalKey();
		}

		public CMarketDataImportLink(Session session) : base(session) { }

        #endregion

        #region Properties

		public CMarketUniversalKey MarketUniversalKey
		{
			get { return MarketUniversalKey_; }
			// The hook runs on every assignment, even when the same key is assigned again.
			set 
			{ 
				MarketUniversalKey_ = value;
				AfterSetMarketUniversalKey();
			}
		}

        /// <summary>
        /// Changing the type keeps FirstKey only if it is among the new type's possible values.
        /// Otherwise FirstKey moves to the first of them, which can also reset SecondKey. The
        /// update event then fires because the labels and choices in PropertiesInfo depend on the
        /// type. The hook can run twice here, once inside FirstKey and once after it.
        /// </summary>
        public enmMarketObjectType MarketObjectType
        {
            get { return MarketUniversalKey.MarketObjectType; }
            set
            {
                if (MarketUniversalKey.MarketObjectType != value)
                {
                    MarketUniversalKey.MarketObjectType = value;
                    var firstKeyValues = CMarketObjectLogic.GetAssetPossibleValues(value);
                    if (!firstKeyValues.Contains(FirstKey)
                        && firstKeyValues.Count > 0)
                        FirstKey = (CXpoObject)firstKeyValues[0];
                    AfterSetMarketUniversalKey();
                    OnUpdatePropertiesInfo();
                }
            }
        }

        /// <summary>
        /// Choosing a non-currency asset copies that asset's pricing currency into SecondKey. A
        /// currency, or a non-asset key, leaves SecondKey as it was.
        /// </summary>
        public CXpoObject FirstKey
        {
            get { return MarketUniversalKey.FirstKey; }
            set
            {
                if (MarketUniversalKey.FirstKey != value)
                {
                    MarketUniversalKey.FirstKey = value;
                    if (value is CAsset && !(value is CCurrency))
                        SecondKey = ((CAsset)value).CurrencyPricing;
                    AfterSetMarketUniversalKey();
                }
            }
        }

        public CXpoObject SecondKey
        {
            get { return MarketUniversalKey.SecondKey; }
            set
            {
                if (MarketUniversalKey.SecondKey != value)
                {
                    MarketUniversalKey.SecondKey = value;
                    AfterSetMarketUniversalKey();
                }
            }
        }

		/// <summary>
		/// This is called after any change to the key or its parts, and does nothing unless a
		/// subclass overrides it.
		/// </summary>
		public virtual void AfterSetMarketUniversalKey() { }

		/// <summary>
		/// For an FX rate, the ticker joins the asset and price currency names with a slash, for
		/// example "EUR/USD". For other assets it is the asset name, and when FirstKey is not an
		/// asset it is the futures contract's long exchange code.
		/// </summary>
		public string DefaultTicker
		{
            get
            {
                return (MarketUniversalKey.FirstKey is CAsset)
                    ? ((MarketUniversalKey.MarketObjectType == enmMarketObjectType.FxRate) 
                        ? MarketUniversalKey.Asset.Name + "/" + MarketUniversalKey.PriceCurrency.Name
                        : MarketUniversalKey.Asset.Name)
                    : MarketUniversalKey.FuturesContract.LongExchangeCode;
            }
		}

		#endregion

		#region IPropertiesInfo Members

        /// <summary>
        /// Subclasses override this when their source uses a different delimiter.
        /// </summary>
        public virtual string CsvDelimiter
        {
            get { return ";"; }
        }

		/// <summary>
		/// A new collection is built on each read, so callers may modify it.
		/// </summary>
		public static CPropertyInfoCollection CommonPropertiesInfo
		{
			get
			{
				CPropertyInfoCollection result = new CPropertyInfoCollection(typeof(CMarketDataImportLink));
				result.Add("MarketUniversalKey.MarketObjectKey", "Linked Object", "", "Main", typeof(object), false);
				result.Add("Name", "Link Type", "", "Main", typeof(string), false);
				result.Add("Arguments", "Link Arguments", "", "Main", typeof(string), false);
				return result;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The names here are the display names of the link types. A new dictionary is built on
		/// each read.
		/// </summary>
		public static Dictionary<string, Type> AvailableLinkTypes
		{
			get
			{
				Dictionary<string, Type> result = new Dictionary<string, Type>();
				result.Add("RTS", typeof(CMarketDataImportRtsLink));
				result.Add(CMarketDataImportRbcLink.TypeName, typeof(CMarketDataImportRbcLink));
				result.Add("Yahoo", typeof(CMarketDataImportYahooLink));
				return result;
			}
		}

		/// <summary>
		/// Only the key's date is requested. The first row whose value cell parses sets mo.Middle
		/// and stops the loop. Rows that throw are skipped, and the row's date is not checked. If
		/// no row parses, Middle keeps its earlier value.
		/// </summary>
		public void Import(CMarketObject mo)
		{
            var query = GetQuery(mo.Key.Date, mo.Key.Date);
            query.Proxy = CMarketDataImportManager.Instance.WebProxy;
			var file = query.Download();
            ССsvFileParser parser = new ССsvFileParser();
            parser.Delimiter = CsvDelimiter;
			var rows = parser.Parse(file);
			foreach(var row in rows)
			{
				try
				{
					string s = row[ValueColumnIndex];
					var v = CDataDictionary.ParseDouble(s);
					mo.Middle = v;
				}
				catch 
				{ 
					continue;
				}
				break;
			}
		}

		/// <summary>
		/// Every row whose date and value both parse becomes a market object. Any row that fails,
		/// such as a header row, is dropped silently, so an empty list can mean that nothing
		/// parsed.
		/// </summary>
		public List<CMarketObject> Import(DateTime dateFrom, DateTime dateTill, CDataset dataset)
		{
            var query = GetQuery(dateFrom, dateTill);
            query.Proxy = CMarketDataImportManager.Instance.WebProxy;
			var file = query.Download();
			ССsvFileParser parser = new ССsvFileParser();
			parser.Delimiter = CsvDelimiter;
			var rows = parser.Parse(file);
			List<CMarketObject> result = new List<CMarketObject>();
			foreach(var row in rows)
			{
				try
				{
					string sd = row[DateColumnIndex];
					string sv = row[ValueColumnIndex];
					// Finam writes dd/MM/yy, RTS dd.MM.yyyy, Yahoo and RBC yyyy-MM-dd.
					DateTime d = DateTime.ParseExact(sd, new string[] { "dd/MM/yy", "dd.MM.yyyy", "yyyy-MM-dd" }, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None);
					var v = CDataDictionary.ParseDouble(sv);
					var mo = CreateMarketObject(d, dataset, v);
					result.Add(mo);
				}
				catch
				{ }
			}
			return result;
		}

		/// <summary>
		/// The key from the universal key is forced to a historical, non-current entry with the
		/// row's date and the given dataset. The type info then picks the market object class for
		/// the key's type.
		/// </summary>
		private CMarketObject CreateMarketObject(DateTime date, CDataset dataset, double value)
		{
			CMarketObjectKey key = MarketUniversalKey.MarketObjectKey;
			key.IsCurrent = false;
			key.Date = date;
			key.Dataset = dataset;
			CMarketDataTypeInfo info = CMarketDataManager.Instance.GetTypeInfo(key.MarketObjectType);
			CMarketObject result = info.CreateMarketObject(key, value);
			return result;
		}

		#endregion

		#region Misc

		public override string ToString()
		{
			return MarketUniversalKey.MarketObjectKey.ToString() + " from " + 
				this.Name + " (" + this.Arguments + ")";
		}

		#endregion

		#region IPropertiesInfo Members

        /// <summary>
        /// The FirstKey label and choices follow the current type. The SecondKey row is added only
        /// when the type uses a price currency, and it is editable only when EnablePriceCurrency
        /// allows it.
        /// </summary>
        public virtual CPropertyInfoCollection PropertiesInfo
        {
            get
            {
                var result = new CPropertyInfoCollection();
                result.Add("MarketObjectType", "Market Data Type", "", "Main", typeof(enmMarketObjectType), true);
                result.Add("FirstKey", CMarketObjectLogic.GetAssetName(MarketUniversalKey.MarketObjectType), "", "Main", typeof(object), true, CMarketObjectLogic.GetAssetPossibleValues(MarketUniversalKey.MarketObjectType));
                if (CMarketObjectLogic.UsePriceCurrency(MarketUniversalKey.MarketObjectType))
                    result.Add("SecondKey", CMarketObjectLogic.GetPriceCurrencyName(MarketUniversalKey.MarketObjectType), "", "Main", typeof(object), CMarketObjectLogic.EnablePriceCurrency(MarketUniversalKey.MarketObjectType), CMarketObjectLogic.GetPriceCurrencyPossibleValues(MarketUniversalKey.MarketObjectType));
                return result;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// The explicit accessors wrap a private delegate so that OnUpdatePropertiesInfo can raise
        /// it.
        /// </summary>
        private event System.EventHandler UpdatePropertiesInfo_;
        public event System.EventHandler UpdatePropertiesInfo
        {
            add { UpdatePropertiesInfo_ += value; }
            remove { UpdatePropertiesInfo_ -= value; }
        }

        /// <summary>
        /// An exception from a handler is shown through CGui.Exception rather than propagated, so
        /// the property setter that raised the event still completes.
        /// </summary>
        protected void OnUpdatePropertiesInfo()
        {
            try
            {
                if (UpdatePropertiesInfo_ != null)
                {
                    UpdatePropertiesInfo_(this, EventArgs.Empty);
                }
            }
            catch (Exception x)
            {
                CGui.Exception(x);
            }
        }

        #endregion

        #region IFormTitleText Members

        #region IFormTitleText Overriden
        /// <summary>
        /// Gives, for example, "RBC Link" for the RBC subclass.
        /// </summary>
        public string FormTitleText
        {
            get { return Name + " Link"; }
        }
        #endregion

        #endregion
    }

	/// <summary>
	/// The RBC link stores its source and ticker, each as a display name and a value, in the shared
	/// Argument1 to Argument4 columns of up to 100 characters.
	/// </summary>
	[DefaultMembersPersistence(DefaultMembersPersistence.PersistentAttribute)]
	[MapInheritance(MapInheritanceType.ParentTable)]
	public class CMarketDataImportRbcLink : CMarketDataImportLink, DraroVel.Validation.IValidation
    {
		/// <summary>
		/// This constant serves both as the link's Name and as its key in AvailableLinkTypes.
		/// </summary>
		public const string TypeName = "RBC";

		[Persistent("Argument1"), Size(100)]
		string SourceName_ = "";
		[Persistent("Argument2"), Size(100)]
		string SourceValue_ = "";
		[Persistent("Argument3"), Size(100)]
		string TickerName_ = "";
		[Persistent("Argument4"), Size(100)]
		string TickerValue_ = "";

		#region Constructors

		/// <summary>
		/// A new link is preset to the first RBC source and that source's first ticker, when any
		/// exist. Assigning Source already fetches its tickers, and the constructor fetches them
		/// once more. WaitPlus and WaitMinus bracket these web calls.
		/// </summary>
		public CMarketDataImportRbcLink()
		{
            CGui.WaitPlus();
            if (CRbcWebSupport.Sources(Proxy).Count > 0)
			{
                Source = CRbcWebSupport.Sources(Proxy)[0];
                var tickers = CRbcWebSupport.GetTickers(Source, Proxy);
                if (tickers.Count > 0)
                    Ticker = tickers[0];
            }
            CGui.WaitMinus();
		}

		public CMarketDataImportRbcLink(Session session) : base(session) { }

		#endregion

		#region Public Members

		public override string Name
		{
			get { return TypeName; }
		}

		public override string Arguments
		{
			get { return Source.Name + ", " + Ticker.Name; }
		}

		/// <summary>
		/// In RBC rows the date is read from column 1 and the value from column 5.
		/// </summary>
		public override int DateColumnIndex { get { return 1; } }

		public override int ValueColumnIndex { get { return 5; } }

		#endregion

		#region Persistent Members

		/// <summary>
		/// The getter builds a new item from the stored strings each time, so the change check
		/// depends on CDropDownListItem.Equals. A real change raises the update event and moves
		/// Ticker to the new source's first ticker. If the source has no tickers, the old ticker
		/// stays.
		/// </summary>
		public CDropDownListItem Source
		{
			get { return new CDropDownListItem(SourceName, SourceValue); }
			set
			{
				if (!Source.Equals(value))
				{
					SourceName = value.Name;
					SourceValue = value.Value;
					OnUpdatePropertiesInfo();
                    var tickers = CRbcWebSupport.GetTickers(Source, Proxy);
                    if(tickers.Count > 0)
                        Ticker = tickers[0];
                }
			}
		}

	    /// <summary>
	    /// While CRbcWebSupport.SourcesCacheIsFree is true, a "&lt;None&gt;" placeholder is shown
	    /// instead of the stored source. Writing to it sets Source.
	    /// </summary>
	    public CDropDownListItem SourceWithNone
	    {
            get 
            {
                var result = (CRbcWebSupport.SourcesCacheIsFree)
                    ? new CDropDownListItem("<None>", "")
                    : Source;
                return result;
            }
            set { Source = value; }
	    }

        public string SourceName
		{
			get { return SourceName_; }
			set { SourceName_ = value; }
		}

		public string SourceValue
		{
			get { return SourceValue_; }
			set { SourceValue_ = value; }
		}

        /// <summary>
        /// Unlike Source, this setter has no change check and raises no event.
        /// </summary>
        public CDropDownListItem Ticker
        {
            get { return new CDropDownListItem(TickerName, TickerValue); }
            set
            {
                TickerName = value.Name;
                TickerValue = value.Value;
            }
        }

        public CDropDownListItem TickerWithNone
        {
            get
            {
                var result = (CRbcWebSupport.SourcesCacheIsFree)
                    ? new CDropDownListItem("<None>", "")
                    : Ticker;
                return result;
            }
            set { Ticker = value; }
        }

        public string TickerName
        {
            get { return TickerName_; }
            set { TickerName_ = value; }
        }

        public string TickerValue
        {
            get { return TickerValue_; }
            set { TickerValue_ = value; }
        }

		#endregion

		#region Auxiliary Members

		public WebProxy Proxy
		{
            get { return CMarketDataImportManager.Instance.WebProxy; }
		}

		/// <summary>
		/// The query uses the stored values, not the display names, together with the requested
		/// date range.
		/// </summary>
		public override CWebQuery GetQuery(DateTime dateFrom, DateTime dateTill)
		{
			CRbcWebQuery result = new CRbcWebQuery();
			result.Source = SourceValue;
			result.Ticker = TickerValue;
            result.DateFrom = dateFrom;
            result.DateTill = dateTill;
			return result;
		}

		#endregion

		#region IPropertiesInfo Members

        /// <summary>
        /// The source list is not fetched when no source is stored and SourcesCacheIsFree is true.
        /// The tickers are fetched only when there are sources. Each row is editable only when its
        /// list has items.
        /// </summary>
        public override CPropertyInfoCollection PropertiesInfo
        {
            get
            {
                var result = base.PropertiesInfo;
                CGui.WaitPlus();
                var ss = (string.IsNullOrEmpty(SourceName) && CRbcWebSupport.SourcesCacheIsFree)
                             ? new ArrayList() as IList
                             : CRbcWebSupport.Sources(Proxy);
                var ts = (ss.Count == 0)
                             ? new ArrayList() as IList
                             : CRbcWebSupport.GetTickers(Source, Proxy);
                result.Add("SourceWithNone", "Source", "Select source from list.", "Main", typeof(CDropDownListItem), (ss.Count > 0), ss);
                result.Add("TickerWithNone", "Ticker", "Select ticker from list.", "Main", typeof(CDropDownListItem), (ts.Count > 0), ts);
                CGui.WaitMinus();
                return result;
            }
        }
		#endregion

		#region IValidation Members

		public DraroVel.Validation.CValidationResults Validate()
		{
			return DraroVel.Validation.CValidationResults.Validate(Constraints, this);
		}

		public bool IsValid
		{
			get { return Validate().IsValid; }
		}

		/// <summary>
		/// The constraints are static, so all RBC links share them. They are built on first use and
		/// require SourceValue and TickerValue to be non-empty.
		/// </summary>
		static System.Collections.Specialized.ListDictionary Constraints_;
		public System.Collections.IDictionary Constraints
		{
			get
			{
				if (Constraints_ == null)
				{
					Constraints_ = new System.Collections.Specialized.ListDictionary();
					Constraints_.Add(1, new DraroVel.Validation.CConstraintComparer("SourceValue", (object)"", DraroVel.Validation.enmOperators.NotEqual));
					Constraints_.Add(2, new DraroVel.Validation.CConstraintComparer("TickerValue", (object)"", DraroVel.Validation.enmOperators.NotEqual));
				}
				return Constraints_;
			}
		}
		#endregion
	}
}
