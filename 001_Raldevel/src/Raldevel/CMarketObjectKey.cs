/*
 * Identifies one piece of market data by its object type, asset, price currency, value date, a
 * "current" flag and a dataset. Each setter raises Changed, so listeners see every edit. Date, the
 * database key and all equality checks treat a current key as dated CURRENT_DATE or CKey.MaxDate
 * instead of its stored date. Ids are kept as plain ints, and the matching asset, currency and
 * dataset objects are looked up from App.Db on every read. The display and debug strings are built
 * by shared static providers.
 */
using System;
using System.Diagnostics;
using WebCab.Libraries.Functions.Vba;
using WebCab.Libraries.Opt;

using BaseClasses;
using DbObjects;
using ImportMarketData;
using Raldevel.Utils;
using Settings;
using Trades;

namespace Raldevel
{
  /// <summary>
  /// Identifies a market object
  /// </summary>
  [Serializable]
  [DebuggerDisplay("{DebugString}")]
  public class CMarketObjectKey : Settings.IPropertiesInfo, ICloneable, IReadable, IHasChangedEvent
  {
    #region Members
    /// <summary>
    /// A price currency id of 0 means "use the asset's own pricing currency" (see the PriceCurrency
    /// getter), not a currency with id 0.
    /// </summary>
    public const int PRICECURRENCYDEFAULT = 0;
    /// <summary>
    /// Date returns this value instead of the stored date whenever IsCurrent is true, so two
    /// current keys always report the same date.
    /// </summary>
    public static readonly DateTime CURRENT_DATE = new DateTime(9999, 1, 1);
    private static Raldevel.MarketData.CToStringProviderMarketObjectKey ToStringProvider_;
    private static Raldevel.MarketData.CToStringProviderMarketObjectKey DebugToStringProvider_;
    private enmMarketObjectType MarketObjectType_;
    private int AssetId_;
    private int PriceCurrencyId_;
    private DateTime Date_;
    private bool IsCurrent_;
    private int DatasetId_;
    #endregion

    #region Construction
    /// <summary>
    /// The this(...) call reads asset.Id, currency.Id and dataset.Id before any check, and
    /// ValidateProperties runs only after the fields are set.
    /// </summary>
    public CMarketObjectKey(enmMarketObjectType marketObjectType
      , CAsset asset, CCurrency currency, DateTime date, bool isCurrent, CDataset dataset)
      : this(marketObjectType, asset.Id, currency.Id, date, isCurrent, dataset.Id)
    {
      ValidateProperties(marketObjectType, asset, currency);
    }

    public CMarketObjectKey(enmMarketObjectType marketObjectType, int assetId, int currencyId
      , DateTime date, bool isCurrent, int datasetId)
    {
      MarketObjectType_ = marketObjectType;
      AssetId_ = assetId;
      PriceCurrencyId_ = currencyId;
      Date_ = date;
      IsCurrent_ = isCurrent;
      DatasetId_ = datasetId;
    }

    /// <summary>
    /// The fields are set directly so no Changed event fires for them, and the DbKey setter then
    /// overwrites asset, dataset, date, flag and, for a CPriceKey, the currency. Any other key
    /// keeps currency id 0, which means the asset's default currency.
    /// </summary>
    public CMarketObjectKey(enmMarketObjectType marketObjectType, CKey dbKey)
    {
      MarketObjectType_ = marketObjectType;
      AssetId_ = 0;
      PriceCurrencyId_ = 0;
      Date_ = DateTime.Today;
      IsCurrent_ = false;
      DatasetId_ = 0;
      DbKey = dbKey;
    }

    /// <summary>
    /// Asset must be set before PriceCurrency, because Asset.CurrencyPricing is read through the
    /// AssetId that was just stored.
    /// </summary>
    public CMarketObjectKey()
    {
      MarketObjectType = enmMarketObjectType.Price;
      Asset = App.Db.Assets.DefaultAsset;
      PriceCurrency = Asset.CurrencyPricing;
      Date = DateTime.Today;
      IsCurrent = true;
      DatasetId = CDefaultValues.Instance.DefaultDataset.Id;
    }
    #endregion

    #region Properties
    
    /// <summary>
    /// Returns the MarketObjectKeyFactory.
    /// </summary>
    public static CMarketObjectKeyFactory Factory
    {
      get { return CMarketObjectKeyFactory.Instance; }
    }

    /// <summary>
    /// Gets or sets the provider used by ToString.
    /// </summary>
    public static Raldevel.MarketData.CToStringProviderMarketObjectKey ToStringProvider
    {
      // The provider is created lazily on first use; a value assigned through the setter replaces
      // it for every key.
      get
      {
        if (ToStringProvider_ == null)
          ToStringProvider_ = new Raldevel.MarketData.CToStringProviderMarketObjectKey();
        return ToStringProvider_;
      }
      set
      {
        ToStringProvider_ = value;
      }
    }

    /// <summary>
    /// Gets or sets the provider used by DebugString.
    /// </summary>
    public static Raldevel.MarketData.CToStringProviderMarketObjectKey DebugToStringProvider
    {
      get
      {
        // The debug provider is built with the flag true and with UseDate on, so DebugString and
        // the debugger display always include the date.
        if (DebugToStringProvider_ == null)
        {
          DebugToStringProvider_ = new Raldevel.MarketData.CToStringProviderMarketObjectKey(true);
          DebugToStringProvider_.UseDate = true;
        }
        return DebugToStringProvider_;
      }
      set
      {
        DebugToStringProvider_ = value;
      }
    }
    
    /// <summary>
    /// Gets or sets the type of the market object.
    /// </summary>
    /// <value>The type of the market object.</value>
    public enmMarketObjectType MarketObjectType
    {
      get
      {
        return MarketObjectType_;
      }
      set
      {
        MarketObjectType_ = value;
        OnChanged();
      }
    }
    
    /// <summary>
    /// Returns the name of the market object type as string
    /// </summary>
    public string MarketObjectTypeString
    {
      get
      {
        return EnumUtils.GetDisplayName(MarketObjectType);
      }
    }

    /// <summary>
    /// Gets or sets the asset id.
    /// </summary>
    /// <value>The asset id.</value>
    public int AssetId
    {
      get
      {
        return AssetId_;
      }
      set
      {
        AssetId_ = value;
        OnChanged();
      }
    }

    /// <summary>
    /// Gets or sets the asset.
    /// </summary>
    /// <value>The asset.</value>
    public CAsset Asset
    {
      get
      {
        return App.Db.Caches.GetAsset(AssetId);
      }
      set
      {
        if (value == null)
          throw new ArgumentNullException();
        AssetId = value.Id;
      }
    }

    /// <summary>
    /// Gets the currency id.
    /// </summary>
    /// <value>The currency id.</value>
    public int PriceCurrencyId
    {
      get
      {
        return PriceCurrencyId_;
      }
      set
      {
        PriceCurrencyId_ = value;
        OnChanged();
      }
    }

    /// <summary>
    /// Gets the currency.
    /// </summary>
    /// <value>The currency.</value>
    public CCurrency PriceCurrency
    {
      get
      {
        // Example: a key with PriceCurrencyId 0 on an asset priced in some currency returns that
        // asset's CurrencyPricing. Any other id is resolved through the currency cache.
        if (PriceCurrencyId == CMarketObjectKey.PRICECURRENCYDEFAULT)
        {
          return Asset.CurrencyPricing;
          
        }
        else
        {
          return App.Db.Caches.GetCurrency(PriceCurrencyId);
        }
      }
      set
      {
        // Assigning null stores 0, so clearing the currency falls back to the asset's pricing
        // currency.
        PriceCurrencyId = value == null ? CMarketObjectKey.PRICECURRENCYDEFAULT : value.Id;
      }
    }

    /// <summary>
    /// Gets or sets the value date.
    /// </summary>
    /// <value>The value date.</value>
    public DateTime Date
    {
      get
      {
        // Date_ is kept even while IsCurrent is true, so clearing the flag brings the stored date
        // back.
        DateTime result = Date_;
        if (IsCurrent)
          result = CURRENT_DATE;
        return result;
      }
      set
      {
        Date_ = value;
        OnChanged();
      }
    }

    public bool IsCurrent
    {
      get
      {
        return IsCurrent_;
      }
      set
      {
        IsCurrent_ = value;
        OnChanged();
      }
    }

    /// <summary>
    /// Gets the dataset id.
    /// </summary>
    /// <value>The dataset id.</value>
    public int DatasetId
    {
      get
      {
        return DatasetId_;
      }
      set
      {
        DatasetId_ = value;
        OnChanged();
      }
    }

    /// <summary>
    /// Gets the dataset.
    /// </summary>
    /// <value>The dataset.</value>
    public CDataset Dataset
    {
      get
      {
        return App.Db.Datasets[DatasetId];
      }
      set
      {
        DatasetId = value == null ? 0 : value.Id;
      }
    }

    /// <summary>
    /// Gets the name of the asset.
    /// </summary>
    /// <value>The name of the asset.</value>
    public string AssetName
    {
      get
      {
        return Asset == null ? "n. a." : Asset.Name;
      }
    }

    /// <summary>
    /// Gets the name of the currency.
    /// </summary>
    /// <value>The name of the currency.</value>
    public string PriceCurrencyName
    {
      get
      {
        // Percent keys show no currency column text at all; other keys show "Default Currency"
        // only if no currency can be resolved.
        if (MarketObjectType == enmMarketObjectType.Percent)
          return "";
        else
          return PriceCurrency == null ? "Default Currency" : PriceCurrency.Name;
      }
    }

    public string DatasetName
    {
      get
      {
        return Dataset == null ? "n. a." : Dataset.Name;
      }
    }

    public string DateString
    {
      get
      {
        return App.Db.GetDateString(Date, IsCurrent);
      }
    }
    
    public object DateObject
    {
      get
      {
        return App.Db.GetDateObject(Date, IsCurrent);
      }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Validates the specified properties to check the validity of this marketobjectkey.
    /// </summary>
    /// <param name="marketObjectType">Type of the market object.</param>
    /// <param name="asset">The asset.</param>
    /// <param name="currency">The currency.</param>
    public void ValidateProperties(enmMarketObjectType marketObjectType, CAsset asset, CCurrency currency)
    {
      // Percent data must be keyed on a currency asset. Other types pass with no check.
      if (marketObjectType == enmMarketObjectType.Percent)
      {
        if (!(asset is CCurrency))
          throw new ArgumentException("The parameter asset must be a currency if marketObjectType is percent."
            , "asset");
        currency = null;
      }
    }

    /// <summary>
    /// Gets the DB key.
    /// </summary>
    /// <value>The DB key.</value>
    public CKey DbKey
    {
      get
      {
        // A current key is written to the database with CKey.MaxDate instead of its own date. Only
        // Price keys carry the currency id in a CPriceKey; every other type uses a plain CKey.
        DateTime date = IsCurrent ? CKey.MaxDate : Date;
        CKey key;
        if (MarketObjectType == enmMarketObjectType.Price)
          key = new CPriceKey(AssetId, PriceCurrencyId, DatasetId, date);
        else
          key = new CKey(AssetId, DatasetId, date);
        return key;
      }
      set
      {
        // Each assignment goes through a property setter, so Changed is raised once for each of
        // the four or five values.
        AssetId = value.AssetId;
        DatasetId = value.DatasetId;
        Date = value.Date;
        IsCurrent = value.IsCurrent;
        if (value is CPriceKey)
          PriceCurrencyId = ((CPriceKey)value).PriceCcyId;
      }
    }
    
    /// <summary>
    /// Returns all information about this object in a format which can be used for debugging
    /// </summary>
    public string DebugString
    {
      get
      {
        return DebugToStringProvider.ToString(this);
      }
    }
    
    public override string ToString()
    {
      string s = ToStringProvider.ToString(this);
      return s;
    }

    public override bool Equals(object obj)
    {
      bool result = false;
      CMarketObjectKey key = obj as CMarketObjectKey;
      if (key != null)
        result = Equals(key, false);
      return result;
    }

    public virtual bool Equals(CMarketObjectKey key, bool ignoreDateDataset)
    {
      bool result = false;
      // Type, asset and currency are always compared. Date, flag and dataset are compared only
      // when ignoreDateDataset is false, and dates are compared by calendar day through Date, so
      // two current keys compare CURRENT_DATE with itself.
      result = MarketObjectType_ == key.MarketObjectType_
        && AssetId_ == key.AssetId_
        && PriceCurrencyId_ == key.PriceCurrencyId_;
      if (!ignoreDateDataset)
        result = result && Date.Date == key.Date.Date
          && IsCurrent_ == key.IsCurrent_
          && DatasetId_ == key.DatasetId_;
      return result;
    }

    public bool Equals(enmMarketObjectType marketObjectType, DateTime date
      , bool isCurrent, int datasetId)
    {
      // For current keys Date is CURRENT_DATE. So a current argument against a non-current key
      // compares the argument date with the stored date, and a non-current argument against a
      // current key matches only if the argument date equals CURRENT_DATE.
      bool result = marketObjectType == MarketObjectType
        && datasetId == DatasetId;
      // Two current keys match whatever the date.
      if (isCurrent == IsCurrent)
        result &= isCurrent || date == Date;
      else
        result &= date == Date;
      return result;
    }

    public override int GetHashCode()
    {
      // The hash is the product of the three ids, so equal keys get equal hashes. Any id of 0,
      // such as a default currency, gives 0; for example, ids 5, 0 and 2 give 0.
      int result = AssetId_ * PriceCurrencyId_ * DatasetId_;
      return result;
    }

    #endregion

    #region IPropertiesInfo Members

    public virtual CPropertyInfoCollection PropertiesInfo
    {
      get
      {
        // Each call builds a new collection of property names with their captions. DateString is
        // declared as object.
        CPropertyInfoCollection result = new CPropertyInfoCollection();
        result.Add("MarketObjectTypeString", "Type");
        result.Add("Asset", "Asset");
        result.Add("PriceCurrencyName", "Price Currency");
        result.Add("Dataset");
        result.Add("DateString", "Date", typeof(object));
        return result;
      }
    }

    #endregion

    #region ICloneable Members

    public object Clone()
    {
      // The copy is shallow, and it also copies the Changed field, so it starts with the same
      // subscribers.
      return this.MemberwiseClone();
    }

    #endregion

    #region IReadable Members

    public virtual void Read(object obj)
    {
      // A cast failure throws if obj is not a CMarketObjectKey. Every value goes through its
      // setter and raises Changed. For a current source key, Date_ receives CURRENT_DATE, because
      // the source's Date getter returns that instead of its stored date.
      CMarketObjectKey key = (CMarketObjectKey)obj;
      AssetId = key.AssetId;
      DatasetId = key.DatasetId;
      Date = key.Date;
      IsCurrent = key.IsCurrent;
      MarketObjectType = key.MarketObjectType;
      PriceCurrencyId = key.PriceCurrencyId;
    }

    #endregion

		#region IHasChangedEvent Members
		public event EventHandler Changed;

		/// <summary>
		/// The null check skips raising the event when nobody has subscribed.
		/// </summary>
		protected virtual void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}
		#endregion
	}
}
