/*
 * Describes the futures price market data type as a lazily created single instance. It builds
 * futures price objects and queries, and turns a futures price key into a database filter.
 */
using System;

using DbCollection;
using DbObjects;
using ImportMarketData;

namespace Raldevel.MarketData
{
	public class CFuturesPriceTypeInfo : CMarketDataTypeInfo
	{
    private static CFuturesPriceTypeInfo Instance_;

    private CFuturesPriceTypeInfo() : base(enmMarketObjectType.FuturesPrice, typeof(CFuturesPrice))
    {
    }

    public static CFuturesPriceTypeInfo Instance
    {
      get
      {
        if (Instance_ == null)
          Instance_ = new CFuturesPriceTypeInfo();
        return Instance_;
      }
    }

    public override CMarketObject CreateMarketObject(CMarketObjectKey key)
    {
      // The cast throws if the key is not a CFuturesPriceKey.
      return new CFuturesPrice((CFuturesPriceKey)key);
    }
    
    public override CMarketObjectQuery CreateMarketObjectQuery()
    {
      return new CFuturesPriceQuery();
    }
    
    public override object GetKeyQuery(CMarketObjectKey key)
    {
      // The filter ANDs the contract, date and dataset; it does not include the current flag. A
      // current key filters on CURRENT_DATE, because fpk.Date returns that value. Any other key
      // type gets null.
      DevExpress.Data.Filtering.CriteriaOperator result = null;
      CFuturesPriceKey fpk = key as CFuturesPriceKey;
      if (fpk != null)
        result = DevExpress.Data.Filtering.CriteriaOperator.And(
          new DevExpress.Data.Filtering.BinaryOperator("FuturesContract"
            , fpk.FuturesContract)
          , new DevExpress.Data.Filtering.BinaryOperator("DateTime"
            , fpk.Date)
          , new DevExpress.Data.Filtering.BinaryOperator("Dataset"
            , fpk.Dataset));
      return result;
    }
  }
}
