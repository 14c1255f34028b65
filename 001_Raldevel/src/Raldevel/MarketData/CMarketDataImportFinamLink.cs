/*
 * Stores the settings of one web import link as a database object in its own table, with two text
 * arguments saved in the columns Argument1 and Argument2. The import uses these settings to build
 * a web query with daily periodicity for a requested date range. It also reports fixed column
 * positions for the date and the value in the result. PropertiesInfo adds the two arguments to the
 * base property list under the "Main" group.
 */
using System;

using DbObjects;
using ImportMarketData;
using ImportMarketData.WebQueries;

namespace Raldevel.MarketData
{
  [DevExpress.Xpo.DefaultMembersPersistence(DevExpress.Xpo.DefaultMembersPersistence.OnlyDeclared)]
  [DevExpress.Xpo.MapInheritance(DevExpress.Xpo.MapInheritanceType.OwnTable)]
  public class CMarketDataImportFinamLink : CMarketDataImportLink, Settings.IPropertiesInfo
  {
    public const string TypeName = "Finam";

    #region Members
    /// <summary>
    /// The field is saved under the column name Argument1 with room for 100 characters; the next
    /// field uses Argument2.
    /// </summary>
    [DevExpress.Xpo.Size(100)]
    [DevExpress.Xpo.Persistent("Argument1")]
    private string MarketSection_;
    [DevExpress.Xpo.Size(100)]
    [DevExpress.Xpo.Persistent("Argument2")]
    private string Contract_;
    #endregion

    #region Construction
    public CMarketDataImportFinamLink()
    {
    }

    public CMarketDataImportFinamLink(DevExpress.Xpo.Session session) : base(session)
    { 
    }
    #endregion

    #region Properties
    public override string Name
    {
      get
      {
        return TypeName;
      }
    }

    public override string Arguments
    {
      get
      {
        // The arguments are joined with ", ", so a null argument shows up as an empty part, for
        // example ", X".
        return MarketSection + ", " + Contract;
      }
    }

    public override int DateColumnIndex
    {
      get
      {
        // These are fixed column positions that the base import class uses to read each row.
        return 2;
      }
    }

    public override int ValueColumnIndex
    {
      get
      {
        return 7;
      }
    }

    public string MarketSection
    {
      get
      {
        return MarketSection_;
      }
      set
      {
        MarketSection_ = value;
      }
    }

    public string Contract
    {
      get
      {
        return Contract_;
      }
      set
      {
        Contract_ = value;
      }
    }
    #endregion

    #region Methods
    public override CWebQuery GetQuery(DateTime dateFrom, DateTime dateTill)
    {
      // A new query is built on every call with the link's current settings. The periodicity is
      // always daily, whatever range is asked for.
      CFinamWebQuery query = new CFinamWebQuery();
      query.MarketSection = MarketSection;
      query.Contract = Contract;
      query.DateFrom = dateFrom;
      query.DateTill = dateTill;
      query.Periodicity = FinamPeriodicityTypes.Day;
      return query;
    }
    #endregion
    
    #region IPropertiesInfo Members
    public override Settings.CPropertyInfoCollection PropertiesInfo
    {
      get
      {
        // The two entries are added to the collection the base class returns, after the base
        // entries.
        Settings.CPropertyInfoCollection result = base.PropertiesInfo;
        result.Add("MarketSection", "Market Section", "", "Main", typeof(string), true);
        result.Add("Contract", "Contract", "", "Main", typeof(string), true);
        return result;
      }
    }
    #endregion
  }
}
