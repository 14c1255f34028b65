// Stand-in for the RBC quotes export (export.rbc.ru): the source list that CRbcWebSupport.Sources
// reads with CRbcSourcesParser, the ticker pages of CRbcTickersWebQuery read with CRbcTickersParser,
// and the quote rows of CRbcWebQuery that CMarketDataImportRbcLink reads with CCsvFileParser (date
// column 1, value column 5) (001_Raldevel/src/ImportMarketData, src/Raldevel/CCompactMain.cs).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;

namespace MarketDataServer
{
    /// <summary>
    /// GET / : the page with the "sourcename" select, one option per source
    /// (VALUE="/expdocs/free.SOURCE.shtml").
    /// GET /expdocs/free.SOURCE.shtml : the page with the "tickers" select, one option per ticker of
    /// the data file (every source trades the same tickers here).
    /// GET /free/SOURCE/free.fcgi?period=DAILY|WEEKLY|MONTHLY&amp;tickers=T1[,T2]&amp;d1=&amp;m1=&amp;y1=&amp;d2=&amp;m2=&amp;y2=
    /// &amp;separator=;&amp;header=1 : TICKER;DATE;OPEN;HIGH;LOW;CLOSE;VOL rows (months from 1, dates
    /// yyyy-MM-dd, separator "," when none is given, header line when header=1).
    /// An unknown source, page or ticker is 404 Not Found.
    /// </summary>
    public class CRbcSite : CSite
    {
        /// <summary>
        /// The site's sources: the codes of CRbcSources (ImportMarketData/WebQueries/CRbcSources.cs)
        /// with the names of its constants.
        /// </summary>
        public static readonly string[][] Sources = new string[][]
        {
            new string[] { "forex.9", "Forex 19" },
            new string[] { "forex.0", "Forex 45" },
            new string[] { "index.4", "PIF Indicies" },
            new string[] { "rbc.0", "RBC Indicies" },
            new string[] { "cb.4", "CB Rates Customs" },
            new string[] { "cb.0", "CB Currency Rates" },
            new string[] { "selt.0", "SELT" },
            new string[] { "mse.0", "MSE" },
            new string[] { "index.0", "World Indicies" },
            new string[] { "rts.1", "RTS Classic" },
            new string[] { "rusindex.0", "Russia Indices" },
            new string[] { "spbex.4", "SPBEX" },
            new string[] { "spbvb.4", "SPBVB" },
            new string[] { "rts.2", "Gasprom" },
            new string[] { "micex.0", "MICEX 0" },
            new string[] { "micex.1", "MICEX 1" },
        };

        public CRbcSite(CQuotes quotes) : base(quotes)
        {
        }

        public override bool Handles(Uri uri, NameValueCollection query)
        {
            return HostContains(uri, "rbc.ru");
        }

        public override CHttpAnswer Answer(Uri uri, NameValueCollection query)
        {
            string path = uri.AbsolutePath;
            if (path == "/" || path == "" || path.Equals("/index.html", StringComparison.OrdinalIgnoreCase))
                return AnswerSources();

            const string tickersPrefix = "/expdocs/free.";
            const string tickersSuffix = ".shtml";
            if (path.StartsWith(tickersPrefix, StringComparison.OrdinalIgnoreCase) && path.EndsWith(tickersSuffix, StringComparison.OrdinalIgnoreCase))
            {
                string source = path.Substring(tickersPrefix.Length, path.Length - tickersPrefix.Length - tickersSuffix.Length);
                if (IsSource(source))
                    return AnswerTickers(source);
            }

            string[] parts = path.Trim('/').Split('/');
            if (parts.Length == 3 && parts[0] == "free" && parts[2] == "free.fcgi" && IsSource(parts[1]))
                return AnswerQuotes(uri, query);

            return CHttpAnswer.NotFound(path);
        }

        private static bool IsSource(string source)
        {
            foreach (string[] s in Sources)
                if (s[0] == source)
                    return true;
            return false;
        }

        private CHttpAnswer AnswerSources()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<html>\r\n<head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=windows-1251\"><title>RBC export</title></head>\r\n<body>\r\n");
            sb.Append("<form name=\"sourceselect\">\r\n");
            sb.Append("<select name=\"sourcename\" onChange=\"href_to(document.sourceselect.sourcename);\">\r\n");
            foreach (string[] s in Sources)
                sb.Append("<option VALUE=\"/expdocs/free.").Append(s[0]).Append(".shtml\">").Append(s[1]).Append("</option>\r\n");
            sb.Append("</select>\r\n</form>\r\n</body>\r\n</html>\r\n");
            return CHttpAnswer.Ok("text/html", sb.ToString());
        }

        private CHttpAnswer AnswerTickers(string source)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<html>\r\n<head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=windows-1251\"><title>")
                .Append(source).Append("</title></head>\r\n<body>\r\n");
            sb.Append("<form method=\"GET\" action=\"/free/").Append(source).Append("/free.fcgi\">\r\n");
            sb.Append("<SELECT name=\"tickers\" class=\"s1\">\r\n");
            foreach (string ticker in Quotes.Tickers)
                sb.Append("<OPTION VALUE=\"").Append(ticker).Append("\">").Append(ticker).Append("</OPTION>\r\n");
            sb.Append("</SELECT>\r\n</form>\r\n</body>\r\n</html>\r\n");
            return CHttpAnswer.Ok("text/html", sb.ToString());
        }

        private CHttpAnswer AnswerQuotes(Uri uri, NameValueCollection query)
        {
            List<string> tickers = new List<string>();
            foreach (string t in (query["tickers"] ?? "").Split(','))
                if (Quotes.Contains(t))
                    tickers.Add(t.Trim());
            if (tickers.Count == 0)
                return CHttpAnswer.NotFound(uri.AbsolutePath);

            DateTime dateFrom = GetDate(query, "d1", "m1", "y1", 1, DateTime.MinValue);
            DateTime dateTill = GetDate(query, "d2", "m2", "y2", 1, DateTime.MaxValue);
            string period = (query["period"] ?? "DAILY").Trim().ToUpperInvariant();
            enmQuotesPeriod p = period == "WEEKLY" ? enmQuotesPeriod.Week : period == "MONTHLY" ? enmQuotesPeriod.Month : enmQuotesPeriod.Day;
            string separator = string.IsNullOrEmpty(query["separator"]) ? "," : query["separator"];

            StringBuilder sb = new StringBuilder();
            if (query["header"] == "1")
                sb.Append(string.Join(separator, new string[] { "TICKER", "DATE", "OPEN", "HIGH", "LOW", "CLOSE", "VOL" })).Append("\r\n");
            foreach (string ticker in tickers)
                foreach (CQuote q in CQuotes.Aggregate(Quotes.Get(ticker, dateFrom, dateTill), p))
                {
                    sb.Append(ticker).Append(separator)
                        .Append(q.Date.ToString("yyyy'-'MM'-'dd", CultureInfo.InvariantCulture)).Append(separator)
                        .Append(Number(q.Open)).Append(separator)
                        .Append(Number(q.High)).Append(separator)
                        .Append(Number(q.Low)).Append(separator)
                        .Append(Number(q.Close)).Append(separator)
                        .Append(Number(Math.Round(q.Volume))).Append("\r\n");
                }
            return CHttpAnswer.Ok("text/plain", sb.ToString());
        }
    }
}
