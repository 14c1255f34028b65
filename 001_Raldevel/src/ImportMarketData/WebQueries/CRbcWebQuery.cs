using System;
using System.Collections.Specialized;

namespace ImportMarketData.WebQueries
{
    /// <summary>
    /// Daily quotes of one RBC ticker between DateFrom and DateTill, as semicolon-separated rows
    /// under a header line: TICKER;DATE;OPEN;HIGH;LOW;CLOSE;VOL, so the date is column 1 and the
    /// close column 5, as CMarketDataImportRbcLink reads them.
    /// </summary>
    public class CRbcWebQuery : CWebQuery
    {
        string Source_ = string.Empty;
        string Ticker_ = string.Empty;
        DateTime DateFrom_ = DateTime.Today;
        DateTime DateTill_ = DateTime.Today;

        public CRbcWebQuery()
        {
        }

        /// <summary>
        /// Source value as listed by CRbcSourcesParser, e.g. "micex.0".
        /// </summary>
        public string Source { get { return Source_; } set { Source_ = value; } }

        /// <summary>
        /// Ticker value as listed by CRbcTickersParser.
        /// </summary>
        public string Ticker { get { return Ticker_; } set { Ticker_ = value; } }

        public DateTime DateFrom { get { return DateFrom_; } set { DateFrom_ = value; } }

        public DateTime DateTill { get { return DateTill_; } set { DateTill_ = value; } }

        /// <summary>
        /// Each date is sent as separate day, month and year fields.
        /// </summary>
        protected override NameValueCollection GetQueryString()
        {
            NameValueCollection nc = new NameValueCollection();
            nc.Add("period", "DAILY");
            nc.Add("tickers", Ticker);
            nc.Add("d1", DateFrom.Day.ToString());
            nc.Add("m1", DateFrom.Month.ToString());
            nc.Add("y1", DateFrom.Year.ToString());
            nc.Add("d2", DateTill.Day.ToString());
            nc.Add("m2", DateTill.Month.ToString());
            nc.Add("y2", DateTill.Year.ToString());
            nc.Add("separator", ";");
            nc.Add("data_format", "BROWSER");
            nc.Add("header", "1");
            return nc;
        }

        protected override string GetUri()
        {
            // Source is inserted into the path, like in CRbcTickersWebQuery.
            return "http://export.rbc.ru/free/" + Source + "/free.fcgi";
        }
    }
}
