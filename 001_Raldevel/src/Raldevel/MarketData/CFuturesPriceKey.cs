/*
 * Keys a futures price by its futures contract as well as by the base fields. Setting the contract
 * also sets the asset to the contract's base asset and the price currency to its settlement
 * currency. Equality and hashing extend the base versions with the contract id. Only another
 * futures key can compare equal.
 */
using System;

using DbObjects;
using Raldevel.Utils;
using Settings;

namespace Raldevel.MarketData
{
	/// <summary>
	/// Unqiuely identifies a futures price.
	/// </summary>
	public class CFuturesPriceKey : CMarketObjectKey, Settings.IPropertiesInfo, BaseClasses.IReadable
	{
    #region Members
    private int FuturesContractId_;
    #endregion

    #region Construction
    public CFuturesPriceKey(CFuturesContract futuresContract
      , DateTime date, bool isCurrent, CDataset dataset)
      : base(enmMarketObjectType.FuturesPrice, futuresContract.BaseAsset, futuresContract.SettlementCurrency, date, isCurrent, dataset)
    {
      FuturesContract = futuresContract;
    }

    /// <summary>
    /// The base default constructor runs first and fills in Price defaults, which these three
    /// assignments then replace.
    /// </summary>
    public CFuturesPriceKey()
    {
      MarketObjectType = enmMarketObjectType.FuturesPrice;
      FuturesContract = CDefaultValues.Instance.DefaultFuturesContract;
      Dataset = CDefaultValues.Instance.DefaultDataset;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Gets the futures contract id.
    /// </summary>
    /// <value>The futures contract id.</value>
    public int FuturesContractId
    {
      get
      {
        return FuturesContractId_;
      }
      set
      {
        // The contract is looked up right away to copy its base asset and settlement currency ids,
        // and each copy raises Changed. This runs on every assignment, including from Read.
        FuturesContractId_ = value;
        CFuturesContract fut = App.Db.Caches.GetFuturesContract(value);
        AssetId = fut.BaseAsset.ObjectId;
        PriceCurrencyId = fut.SettlementCurrency.ObjectId;
      }
    }

    /// <summary>
    /// Gets the future.
    /// </summary>
    /// <value>The future.</value>
    public CFuturesContract FuturesContract
    {
      get
      {
        return App.Db.Caches.GetFuturesContract(FuturesContractId);
      }
      set
      {
        if (value == null)
          throw new ArgumentNullException();
        FuturesContractId = value.ObjectId;
      }
    }
    #endregion

    #region Methods

    public override bool Equals(CMarketObjectKey key, bool ignoreDateDataset)
    {
      bool result = false;
      // A key that is not a CFuturesPriceKey never matches, even if all of its base fields are
      // equal.
      CFuturesPriceKey fpk = key as CFuturesPriceKey;
      if (fpk != null)
        result = FuturesContractId_ == fpk.FuturesContractId_
          && base.Equals(fpk, ignoreDateDataset);
      return result;
    }

    public override int GetHashCode()
    {
      // The contract id multiplies the base product, so a contract id of 0 or any base id of 0
      // gives a hash of 0.
      int result = FuturesContractId_ * base.GetHashCode();
      return result;
    }
        
    #endregion
    
    #region IPropertiesInfo Members

    public override CPropertyInfoCollection PropertiesInfo
    {
      get
      {
        CPropertyInfoCollection result = new CPropertyInfoCollection();
        result.Add("MarketObjectTypeString", "Type");
        result.Add("FuturesContract", "Futures Contract");
        result.Add("Dataset", "Dataset");
        result.Add("DateString", "Date", typeof(object));
        return result;
      }
    }

    #endregion

    #region IReadable Members

    public override void Read(object obj)
    {
      base.Read(obj);
      // base.Read already copied the asset and currency. Setting the contract id afterwards copies
      // them again from the contract itself.
      CFuturesPriceKey key = (CFuturesPriceKey)obj;
      FuturesContractId = key.FuturesContractId;
		}
    #endregion
  }
}
