/*
 * Specializes the exchange option for FORTS options on the RTS index. A new instance is placed on
 * the FORTS exchange and settles in the Rur asset. When its underlying is not an RTS futures
 * contract and such contracts exist, it takes the first one, which through the base setter also
 * fixes the expiry. GetDateExpiry supplies the expiry rule that this setter uses.
 */
using System;
using DevExpress.Xpo;
using Raldevel.Trades;
using Settings;
namespace DbObjects
{
	[DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent)]
  [MapInheritance(MapInheritanceType.ParentTable)]
  public class CFortsRtsExchangeOptionContract : CExchangeOptionContract
  {
    public CFortsRtsExchangeOptionContract()
    {
      FuturesExchange = CFuturesExchange.FortsFuturesExchange;
      SettlementCurrency = Raldevel.App.Db.Assets.Rur;
      if (!(UnderlyingFuturesContract is CFortsRtsFuturesContract) && CFortsRtsFuturesContract.FortsRtsFuturesContracts.Count > 0)
        UnderlyingFuturesContract = (CFortsRtsFuturesContract)CFortsRtsFuturesContract.FortsRtsFuturesContracts[0];
    }

    public CFortsRtsExchangeOptionContract(Session session) : base(session)
    {
    }

    protected override DateTime GetDateExpiry(int year, int month)
    {
      int day = 1;
      // When the requested month is the underlying's own expiry month, the option expires on the
      // same day. The base setter always asks for that month, so this branch is the one taken
      // there.
      if (year == UnderlyingFuturesContract.DateExpiry.Year && month == UnderlyingFuturesContract.DateExpiry.Month)
        day = UnderlyingFuturesContract.DateExpiry.Day;
      else
      {
        // For other months the search starts at the 14th and steps back over days the FORTS
        // calendar marks as holidays: if the 14th is a Sunday and the 13th a Saturday, the 12th is
        // used.
        day = 14;
        while (Raldevel.App.ApplicationSettings.CalculationSettings.CalendarForForts.IsHoliday(new DateTime(year, month, day)))
          day--;
      }
      return new DateTime(year, month, day);
    }

    public override CPropertyInfoCollection PropertiesInfo
    {
      get
      {
        CPropertyInfoCollection propInfo = new CPropertyInfoCollection(GetType());
        // The quantity, multiplier and settlement currency rows appear only when the setting for
        // additional properties on non-universal FORTS contracts is on. Unlike the base list,
        // expiry can also be picked by month and year here.
        bool showAdditionalProperties = CTradesSettings.Instance.ShowAdditionalPropertiesForNonUniversalFORTSContracts;
        propInfo.Add("ObjectId", "ID", "", "", typeof(Int32), false);
        propInfo.Add("FuturesExchange", "Futures Exchange", "", "", typeof(CFuturesExchange), false);
        propInfo.Add("UnderlyingFuturesContract", "Underlying Futures Contract", "", "", typeof(CFuturesContract), true,
          CFortsRtsFuturesContract.FortsRtsFuturesContracts);
        propInfo.Add("CallOrPut", "Call / Put", "", "", typeof(enmCallPut), true);
        if (showAdditionalProperties)
        {
          propInfo.Add("Quantity", "Quantity", "", "", typeof(double), false);
          propInfo.Add("PriceMultiplier", "Price Multiplier", "", "", typeof(double), false);
        }

        propInfo.Add("StrikeInBaseAssetUnits", "Strike In Base Asset Units", "", "", typeof(double), true);
        propInfo.Add("StrikeInContractUnits", "Strike In Futures Contract Units", "", "", typeof(double), true);
        propInfo.Add("MonthExpiryName", "Expiry Month", "", "", typeof(enmMonth), true);
        propInfo.Add("YearExpiry", "Expiry Year", "", "", typeof(Int32), true, YearExpiryList);
        propInfo.Add("DateExpiry", "Expiry Date", "", "", typeof(DateTime), true);
        if (showAdditionalProperties)
          propInfo.Add("SettlementCurrency", "Settlement Currency", "", "", typeof(CCurrency), false);
        propInfo.Add("ShortExchangeCode", "Short Exchange Code", "", "", typeof(String), true);
        propInfo.Add("LongExchangeCode", "Long Exchange Code", "", "", typeof(String), true);
        return propInfo;
      }
    }

    public override string FormTitleText
    {
      get { return "FORTS Exchange Option Contract on RTS Index"; }
    }
  }
}
