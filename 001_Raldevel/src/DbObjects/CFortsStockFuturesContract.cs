/*
 * Describes a stock futures contract on the FORTS exchange as an XPO-persisted object that shares
 * its parent class's table and persists only explicitly marked members. The parameterless
 * constructor fills in the exchange, settlement currency, current month and a default stock. The
 * static list gathers every cached contract of this type in sorted order. PropertiesInfo tells the
 * editing grid which fields to show, and a trading setting can add two read-only rows to it.
 */
using System;
using System.Collections;

using DevExpress.Xpo;
using System.Collections.Generic;

using BaseClasses;
using Settings;

using Raldevel;
using static Raldevel.App;
using Raldevel.Trades;

namespace DbObjects
{
[DevExpress.Xpo.DefaultMembersPersistence(DevExpress.Xpo.DefaultMembersPersistence.OnlyExplicitMembers)]
[MapInheritance(DevExpress.Xpo.MapInheritanceType.ParentTable)]
public class CFortsStockFuturesContract : CFuturesContract
{
    /// <summary>
    /// With no constructor initializer this calls the base parameterless constructor, not this
    /// class's one below, so the exchange, currency, month and base asset defaults are not applied
    /// here.
    /// </summary>
    public CFortsStockFuturesContract(double quantity)
    {
        Quantity = quantity;
    }

    public CFortsStockFuturesContract(): base()
    {
        FuturesExchange = CFuturesExchange.FortsFuturesExchange;
        SettlementCurrency = Db.Assets.Rur;

        MonthExpiry = DateTime.Today.Month;

        // The base asset is replaced only when it is not already a stock and at least one stock
        // exists; with no stocks it is left as it was.
        if (!(BaseAsset is CStock) && Db.Assets.Stocks.Count > 0)
            BaseAsset = (CStock)Db.Assets.Stocks[0];
    }

    /// <summary>
    /// Takes an XPO session and sets none of the defaults above.
    /// </summary>
    public CFortsStockFuturesContract(Session session) : base(session) {}




    public static IList FortsStockFuturesContracts
    {
        get
        {
            
            return Functions.GetSortedList(Functions.FilterCollection(Db.FuturesContractsCache.Values, typeof(CFortsStockFuturesContract)));

        }
    }

    
    public override CPropertyInfoCollection PropertiesInfo
    {
        get  
        {
            CPropertyInfoCollection propInfoCollection = new CPropertyInfoCollection(this.GetType());

            // When false, PriceMultiplier and SettlementCurrency are left out of the grid.
            bool bAdditionalInfo = CTradesSettings.Instance.ShowAdditionalPropertiesForNonUniversalFORTSContracts;

            propInfoCollection.Add("ObjectId", "ID", "", "", typeof(int), false);
            propInfoCollection.Add("FuturesExchange", "Futures Exchange", "", "", typeof(CFuturesExchange), false);
            // The base asset choices are limited to assets of the stock type.
            propInfoCollection.Add("BaseAsset", "Base Asset", "", "", typeof(CAsset), true, Db.Assets.CreateAssetsCollection(new enmAssetTypes[] { enmAssetTypes.Stock }));
            propInfoCollection.Add("Quantity", "Quantity", "", "", typeof(double), true);
            if (bAdditionalInfo)
                propInfoCollection.Add("PriceMultiplier", "Price Multiplier", "", "", typeof(double), false);
            propInfoCollection.Add("MonthExpiryName", "Expiry Month", "", "", typeof(enmMonth), true);
            propInfoCollection.Add("YearExpiry", "Expiry Year", "", "", typeof(int), true, YearExpiryList);
            propInfoCollection.Add("DateExpiry", "Expiry Date", "", "", typeof(DateTime), true);

            if (bAdditionalInfo)
                propInfoCollection.Add("SettlementCurrency", "Settlement Currency", "", "", typeof(CCurrency), false);

            propInfoCollection.Add("ShortExchangeCode", "Short Exchange Code", "", "", typeof(string), true);
            propInfoCollection.Add("LongExchangeCode", "Long Exchange Code", "", "", typeof(string), true);

            return propInfoCollection;
        }

    }

    

    public override string FormTitleText
    {
        get
        {
            return "FORTS Futures Contract on Stock";
        }
    }


}



}
