/*
 * Describes one market object type: its enum value, its CLR type and its display name. It also
 * acts as the factory for market objects and queries of that type, which subclasses can
 * specialise.
 */
using System;
using BaseClasses;

namespace Raldevel.MarketData
{
  public class CMarketDataTypeInfo
  {
    #region Fields
    private enmMarketObjectType MarketObjectType_;
    private Type Type_;
    #endregion

    #region Constructor
    public CMarketDataTypeInfo(enmMarketObjectType marketObjectType, Type type)
    {
      MarketObjectType_ = marketObjectType;
      Type_ = type;
    }
    #endregion

    #region Public Properties
    public enmMarketObjectType MarketObjectType
    {
      get { return MarketObjectType_; }
    }

    public Type Type
    {
      get { return Type_; }
    }

    public string Name
    {
      get { return CReflectionFunctions.Instance.GetEnumDisplayName(MarketObjectType); }
    }
    #endregion

    #region Market Data Creation Methods

    /// <summary>
    /// Subclasses override this to return their own market object class. Both value overloads below
    /// call it, so the override applies to them too.
    /// </summary>
    public virtual CMarketObject CreateMarketObject(CMarketObjectKey key)
    {
      return new CMarketObject(key);
    }

    public CMarketObject CreateMarketObject(CMarketObjectKey key, double middle)
    {
      CMarketObject result = CreateMarketObject(key);
      result.Middle = middle;
      return result;
    }

    public CMarketObject CreateMarketObject(CMarketObjectKey key, double bid, double ask)
    {
      CMarketObject result = CreateMarketObject(key);
      result.Bid = bid;
      result.Ask = ask;
      return result;
    }

    /// <summary>
    /// The default query is an XPO query for this type.
    /// </summary>
    public virtual CMarketObjectQuery CreateMarketObjectQuery()
    {
      return new CMarketObjectQueryXpo(MarketObjectType);
    }

		/// <summary>
		/// The base implementation has no key query and returns null.
		/// </summary>
		public virtual object GetKeyQuery(CMarketObjectKey key)
		{
			return null;
		}

    #endregion
  }
}
