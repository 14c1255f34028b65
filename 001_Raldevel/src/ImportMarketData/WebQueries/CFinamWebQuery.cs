/*
 * Describes one market data download request and gives the CWebQuery base class its query string
 * and address. The caller supplies the market section, contract, periodicity and date range. The
 * output layout defaults to semicolon-separated columns with fixed date and time formats, and the
 * properties can change it. GetQueryString turns all of this into name-value pairs and sends each
 * enum as its integer value.
 */
using System;
using System.Collections.Specialized;


namespace ImportMarketData.WebQueries
{
  public class CFinamWebQuery : CWebQuery
  {
    string                  MarketSection_;
    string                  Contract_;
    FinamPeriodicityTypes   Periodicity_;
    DateTime                DateTill_;
    DateTime                DateFrom_;
    FinamPartDelimiterTypes PartDelimiterType_ = FinamPartDelimiterTypes.None;                          
    FinamDataWriteFormats   DataWriteFormat_ = FinamDataWriteFormats.TICKER_PER_DATE_TIME_OPEN_HIGH_LOW_CLOSE_VOL;
    FinamDelimiterTypes     DelimiterType_ = FinamDelimiterTypes.Semicolon;
    FinamTimeFormats        TimeFormat_ = FinamTimeFormats.HH_doubledot_MM_doubledot_SS;
    FinamDateFormats        DateFormat_ = FinamDateFormats.DD_splash_MM_splash_YY;

    public CFinamWebQuery()
    {
    }

    /// <summary>
    /// The periodicity is a FinamPeriodicityTypes name or number, e.g. "Day" or "8".
    /// </summary>
    public CFinamWebQuery(string marketSection, string contract, string periodicity, DateTime dateFrom, DateTime dateTill)
    {
      MarketSection_ = marketSection;
      Contract_ = contract;
      // Enum.Parse is case-sensitive and throws ArgumentException for unknown names; a numeric
      // string outside the defined members is accepted as it is.
      Periodicity_ = (FinamPeriodicityTypes)Enum.Parse(typeof(FinamPeriodicityTypes), periodicity);
      DateFrom_ = dateFrom;
      DateTill_ = dateTill;
    }

    public string MarketSection
    {
      get { return MarketSection_; }
      set { MarketSection_ = value; }
    }

    public string Contract
    {
      get { return Contract_; }
      set { Contract_ = value; }
    }

    public FinamPeriodicityTypes Periodicity
    {
      get { return Periodicity_; }
      set { Periodicity_ = value; }
    }

    public DateTime DateTill
    {
      get { return DateTill_; }
      set { DateTill_ = value; }
    }

    public DateTime DateFrom
    {
      get { return DateFrom_; }
      set { DateFrom_ = value; }
    }

    public FinamPartDelimiterTypes PartDelimiterType
    {
      get { return PartDelimiterType_; }
      set { PartDelimiterType_ = value; }
    }

    public FinamDataWriteFormats DataWriteFormat
    {
      get { return DataWriteFormat_; }
      set { DataWriteFormat_ = value; }
    }

    public FinamDelimiterTypes DelimiterType
    {
      get { return DelimiterType_; }
      set { DelimiterType_ = value; }
    }

    public FinamDateFormats DateFormat
    {
      get { return DateFormat_; }
      set { DateFormat_ = value; }
    }

    public FinamTimeFormats TimeFormat
    {
      get { return TimeFormat_; }
      set { TimeFormat_ = value; }
    }

    protected override NameValueCollection GetQueryString()
    {
      NameValueCollection strings = new NameValueCollection();

      // Fixed entries go out unchanged on every request, and the contract is sent under both "em"
      // and "cn".
      strings["d"]   = "d";
      strings["m"]   = MarketSection;
      strings["em"]  = Contract;
      strings["p"]   = ((int)Periodicity).ToString();
      strings["df"]  = DateFrom.Day.ToString();
      // Months are sent zero-based, so a DateFrom in March gives "2"; days and years are sent as
      // they are.
      strings["mf"]  = (DateFrom.Month - 1).ToString();
      strings["yf"]  = DateFrom.Year.ToString();
      strings["dt"]  = DateTill.Day.ToString();
      strings["mt"]  = (DateTill.Month - 1).ToString();
      strings["yt"]  = DateTill.Year.ToString();
      strings["f"]   = "finam";
      strings["e"]   = ".txt";
      // Format and delimiter settings are sent as the integer values of their enums, so
      // renumbering those enums changes the request.
      strings["dtf"] = ((int)DateFormat).ToString();
      strings["tmf"] = ((int)TimeFormat).ToString();
      strings["MSOR"]= "0";
      strings["cn"]  = Contract;
      strings["sep"] = ((int)DelimiterType).ToString();
      strings["sep2"] = ((int)PartDelimiterType).ToString();   
      strings["datf"]= ((int)DataWriteFormat).ToString();
      strings["at"]  = "1";
      strings["fsp"] = "1";

      return strings;
    }

    /// <summary>
    /// The address is fixed and does not depend on any property.
    /// </summary>
    protected override string GetUri()
    {
      string uri = @"http://195.128.78.52/finam.csv";

      return uri;
    }
  }
}
