/*
 * Keeps one lazily created registry of market data type descriptions and looks them up by market
 * object type or by .NET type. The futures price description is registered once, when the instance
 * is first built. Any lookup without a match returns a default Price description for
 * CMarketObject.
 */
using System;
using System.Collections.Generic;

using BaseClasses;

namespace Raldevel.MarketData
{

public class CMarketDataManager
{
    private static CMarketDataManager Instance_;

    private CMarketDataManager()
    {

    }

    public static CMarketDataManager Instance
    {
        get
        {
            if (Instance_ == null)
            {
                Instance_ = new CMarketDataManager();

                Instance_.MarketDataTypes.Add(CFuturesPriceTypeInfo.Instance);
            }
            return Instance_;
        }
    }

    private List<CMarketDataTypeInfo> MarketDataTypes_;
    public List<CMarketDataTypeInfo> MarketDataTypes
    {
        get
        {
            if (MarketDataTypes_ == null)
                MarketDataTypes_ = new List<CMarketDataTypeInfo>();

            return MarketDataTypes_;
        }
    }


    /// <summary>
    /// Created on first use and kept; it is not added to MarketDataTypes.
    /// </summary>
    private CMarketDataTypeInfo DefaultMarketDataType_;
    public CMarketDataTypeInfo DefaultMarketDataType
    {
        get
        {
            if (DefaultMarketDataType_ == null)
                DefaultMarketDataType_ = new CMarketDataTypeInfo(enmMarketObjectType.Price, typeof(CMarketObject));

            return DefaultMarketDataType_;
        }
    }


    /// <summary>
    /// The first registered entry with that object type wins; with no match the default is
    /// returned, never null.
    /// </summary>
    public CMarketDataTypeInfo GetTypeInfo(enmMarketObjectType type)
    {
        CMarketDataTypeInfo typeInfo = DefaultMarketDataType;
        foreach (CMarketDataTypeInfo _typeInfo in MarketDataTypes)
        {
            if (_typeInfo.MarketObjectType == type)
            {
                typeInfo = _typeInfo;
                break;
            }
        }
        return typeInfo;
    }

    public CMarketDataTypeInfo GetTypeInfo(Type type)
    {
        CMarketDataTypeInfo typeInfo = DefaultMarketDataType;
        // Matches by exact type equality only, so a subclass of a registered type gets the
        // default.
        foreach (CMarketDataTypeInfo _typeInfo in MarketDataTypes)
        {
            if (_typeInfo.Type == type)
            {
                typeInfo = _typeInfo;
                break;
            }
        }
        return typeInfo;
    }
}
}
