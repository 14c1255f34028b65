/*
 * Describes an option on a futures contract, with a strike kept in base-asset units and a call/put
 * flag; its expiry, base asset and exchange codes follow from the underlying futures. Changing the
 * underlying, the strike or the call flag clears the exchange codes. A new underlying also
 * recomputes the expiry through the overridable GetDateExpiry and copies the base asset. The
 * expiry setter never lets the option outlive its underlying, and on FORTS the short and long
 * codes are built from these fields.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpo;
using Raldevel.Trades;
using DraroVel;
using DraroVel.Validation;
using Settings;

namespace DbObjects
{
	[DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent)]
  [MapInheritance(MapInheritanceType.ParentTable)]
  public class CExchangeOptionContract : CDerivativeExchangeContract
  {
    public CExchangeOptionContract()
    {
    }
    public CExchangeOptionContract(Session session) : base(session)
    {
    }

    [Persistent("UnderlyingFuturesContract")]
    private CFuturesContract UnderlyingFuturesContract_ = Raldevel.CDefaultValues.Instance.DefaultFuturesContract;

    [Persistent("StrikeInBaseAssetUnits")]
    private double StrikeInBaseAssetUnits_ = 0.0;

    [Persistent("IsCall")]
    private bool IsCall_ = true;


    public override DateTime DateExpiry
    {
      get { return base.DateExpiry; }
      set 
      {
        // Clamps the expiry to the underlying's expiry: if the futures expire on the 15th and the
        // 20th of that month is set, the 15th is stored, while any earlier date is kept as given.
        base.DateExpiry = value <= UnderlyingFuturesContract.DateExpiry ? value : UnderlyingFuturesContract.DateExpiry;
      }
    }

    public CFuturesContract UnderlyingFuturesContract
    {
      // A stored null is reported as the shared null futures object, and the setter turns that
      // object back into null, so callers never read null.
      get { return UnderlyingFuturesContract_ == null ? Raldevel.CPlNullObjects.Instance.NullFuturesContract : UnderlyingFuturesContract_; }
      set 
      { 
        CFuturesContract contract = value == Raldevel.CPlNullObjects.Instance.NullFuturesContract ? null : value;
        if (UnderlyingFuturesContract_ != contract)
        {
          // The field is assigned before DateExpiry is set, so GetDateExpiry and the expiry clamp
          // already see the new underlying. Any non-null value, the null object included, takes
          // the branch below.
          UnderlyingFuturesContract_ = contract;
          ClearExchangeCodes();
          if (value != null)
          {
            DateExpiry = GetDateExpiry(value.DateExpiry.Year, value.DateExpiry.Month);
            BaseAsset = value.BaseAsset;
          }
        }
      }
    }

    public double StrikeInBaseAssetUnits
    {
      get { return StrikeInBaseAssetUnits_; }
      set
      {
        if (StrikeInBaseAssetUnits_ != value)
        {
          StrikeInBaseAssetUnits_ = value;
          ClearExchangeCodes();
        }
      }
    }

    public double StrikeInContractUnits
    {
      get 
      { 
        // Only the base-asset strike is stored. The contract-unit strike is converted through the
        // current underlying on every read, so changing the underlying changes it. The setter goes
        // through StrikeInBaseAssetUnits, so the codes are cleared there as well.
        double result = UnderlyingFuturesContract.FromAssetPriceToContractPrice(StrikeInBaseAssetUnits);
        return result;
      }
      set 
      { 
        StrikeInBaseAssetUnits = UnderlyingFuturesContract.FromContractPriceToAssetPrice(value); 
      }
    }

    public bool IsCall
    {
      get { return IsCall_; }
      set 
      {
        if (IsCall_ != value)
        {
          IsCall_ = value;
          ClearExchangeCodes();
        }
      }
    }

    public enmCallPut CallOrPut
    {
      get { return IsCall ? enmCallPut.Call : enmCallPut.Put; }
      set { IsCall = value == enmCallPut.Call; }
    }

    protected override void MakeShortExchangeCode()
    {
      if (FuturesExchange.IsForts)
      {
        // The short code is the asset short code, the contract-unit strike, one month letter (A–L
        // for calls, M–X for puts, January first) and the last digit of the year. A March call
        // with strike 1500 in a year ending in 5 gives the asset code followed by 1500C5.
        ShortExchangeCode = UnderlyingFuturesContract.BaseAsset.FortsShortCode +
          StrikeInContractUnits.ToString() +
          (IsCall ? "ABCDEFGHIJKL" :
          "MNOPQRSTUVWX").Substring(DateExpiry.Month - 1, 1) +
          (DateExpiry.Year % 10).ToString();
      }
    }

    protected override void MakeLongExchangeCode()
    {
      if (FuturesExchange.IsForts)
      {
        // The long code is the asset long code, a dash, the month and two-digit year, an
        // underscore, the day, month and year each as two digits, CA or PA, and the strike.
        LongExchangeCode = UnderlyingFuturesContract.BaseAsset.FortsLongCode + "-" +
          DateExpiry.Month.ToString() + "." + ((DateExpiry.Year % 100).ToString("00")) + "_" +
          DateExpiry.Day.ToString("00") + DateExpiry.Month.ToString("00") +
          (DateExpiry.Year % 100).ToString("00") + (IsCall ? "CA " : "PA ") +
          StrikeInContractUnits.ToString();
      }
    }

    public static Dictionary<String, Type> AvailableExchangeOptionContractTypes
    {
      get
      {
        Dictionary<String, Type> dict = new Dictionary<string, Type>();
        // Maps display names to types; the universal type is offered only when universal contracts
        // are enabled.
        if (CTradesSettings.Instance.UseUniversalContracts)
          dict.Add("Universal Exchange Option Contract", typeof(CExchangeOptionContract));
        dict.Add("FORTS Exchange Option Contract on Stock", typeof(CFortsStockExchangeOptionContract));
        dict.Add("FORTS Exchange Option Contract on RTS Index", typeof(CFortsRtsExchangeOptionContract));
        return dict;
      }
    }

    public override CPropertyInfoCollection PropertiesInfo
    {
      get
      {
        CPropertyInfoCollection propInfo = new CPropertyInfoCollection(GetType());
        propInfo.Add("ObjectId", "ID", "", "", typeof(Int32), false);
        propInfo.Add("FuturesExchange", "Futures Exchange", "", "", typeof(CFuturesExchange), true);
        propInfo.Add("UnderlyingFuturesContract", "Underlying Futures Contract", "", "", typeof(CFuturesContract), true,
          CFuturesContract.FuturesContracts);
        propInfo.Add("CallOrPut", "Call / Put", "", "", typeof(enmCallPut), true);
        if (CTradesSettings.Instance.UseUniversalContracts)
        {
          propInfo.Add("Quantity", "Quantity", "", "", typeof(double), true);
          propInfo.Add("PriceMultiplier", "Price Multiplier", "", "", typeof(double), true);
        }
        
        propInfo.Add("StrikeInBaseAssetUnits", "Strike In Base Asset Units", "", "", typeof(double), true);
        propInfo.Add("StrikeInContractUnits", "Strike In Futures Contract Units", "", "", typeof(double), true);
        propInfo.Add("DateExpiry", "Expiry Date", "", "", typeof(DateTime), true);
        if (CTradesSettings.Instance.UseUniversalContracts)
          propInfo.Add("SettlementCurrency", "Settlement Currency", "", "", typeof(CCurrency), true);
        
        propInfo.Add("ShortExchangeCode", "Short Exchange Code", "", "", typeof(String), true);
        propInfo.Add("LongExchangeCode", "Long Exchange Code", "", "", typeof(String), true);
        return propInfo;
      }
    }

    public override string FormTitleText
    {
      get { return "Universal Exchange Option Contract"; }
    }
  }
}
