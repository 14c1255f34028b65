/*
 * Wraps a CTrade as a table row. The Object setter rejects anything that is not a CTrade, and
 * Trade reads and writes through that same Object slot. Redraw copies each property listed in the
 * trade type's registered info into the column named for it.
 */
using System;
using System.Reflection;
using DraroVel;
using DraroVel.Table;

namespace Raldevel.Trades
{
  /// <summary>
  /// Summary description for CRowTrade.
  /// </summary>
  public class CRowTrade : CRow
  {
    public CRowTrade(CTrade Trade)
    {
      this.Trade = Trade;
    }
    public override Type TableType
    {
      get { return typeof(CTableTrades); }
    }
    public override object Object
    {
      get { return base.Object; }
      set
      {
        CTrade trade = value as CTrade;
        if (trade == null) throw new ApplicationException("");
        base.Object = value;
      }
    }
    public CTrade Trade
    {
      get { return (CTrade)Object; }
      set { Object = value; }
    }
    public override void Redraw()
    {
      try
      {
        CTradeTypeInfo tradeTypeInfo = CTradesManager.Instance.GetTypeInfo(Trade.GetType());

        object value;
        foreach (CTradePropertyInfo TradePropertyInfo_ in tradeTypeInfo.Properties)
        {
          value = BaseClasses.Functions.GetPropertyValue(TradePropertyInfo_.PropertyName, Trade);
          // Null property values are skipped, so that column keeps whatever it held before.
          if (value != null) this[TradePropertyInfo_.ColumnName] = value;
        }
      }
      catch (Exception exception)
      {
        // Any failure in the type lookup or the copying is reported through CGui instead of
        // reaching the caller.
        CGui.Exception(exception);
      }
    }
  }
}
