using System;
using System.Collections.Specialized;

namespace ImportMarketData.WebQueries
{
  public class CYahooQuery : CWebQuery
	{
    public CYahooQuery()
    {

    }

    public CYahooQuery(string quote, DateTime dateFrom, DateTime dateTill, YahooPeriodicityTypes periodicityType)
    {
      Quote = quote;
      DateFrom = dateFrom;
      DateTill = dateTill;
      PeriodicityType = periodicityType;
    }

    private DateTime DateFrom_;
    public DateTime DateFrom
    {
      get { return DateFrom_; }
      set { DateFrom_ = value; }
    }

    private DateTime DateTill_;
    public DateTime DateTill
    {
      get { return DateTill_; }
      set { DateTill_ = value; }
    }

    private YahooPeriodicityTypes PeriodicityType_;
    public YahooPeriodicityTypes PeriodicityType
    {
      get { return PeriodicityType_; }
      set { PeriodicityType_ = value; }
    }

    private string Quote_;
    public string Quote
    {
      get { return Quote_; }
      set { Quote_ = value; }
    }

    /// <summary>
    /// Builds the query string of the historical CSV endpoint: one letter per parameter. The site
    /// counts months from 0 for January.
    /// </summary>
    protected override NameValueCollection GetQueryString()
    {
      NameValueCollection result = new NameValueCollection();
      //s - quote
      result["s"] = Quote;
      //a - month of start date
      result["a"] = (DateFrom.Month - 1).ToString();
      //b - day of start data
      result["b"] = DateFrom.Day.ToString();
      //c - year of start date
      result["c"] = DateFrom.Year.ToString();
      //d - month of end date
      result["d"] = (DateTill.Month - 1).ToString();
      //e - day of end date
      result["e"] = DateTill.Day.ToString();
      //f - year of end date
      result["f"] = DateTill.Year.ToString();

      //g - periodicity type
      // d - daily, w - weekly, m - monthly, v - dividendes only
      string periodicity = "";
      // Any periodicity value not handled below is sent as an empty "g".
      switch (PeriodicityType)
      {
        case YahooPeriodicityTypes.Daily:
          periodicity = "d";
          break;
        case YahooPeriodicityTypes.Weekly:
          periodicity = "w";
          break;
        case YahooPeriodicityTypes.Monthly:
          periodicity = "m";
          break;
        case YahooPeriodicityTypes.DividendesOnly:
          periodicity = "v";
          break;
      }
      result["g"] = periodicity;
      //ignore
      result["ignore"] = ".csv";
      return result;
    }

    protected override string GetUri()
    {
      string result = "http://ichart.finance.yahoo.com/table.csv";
      return result;
    }
	}
}
