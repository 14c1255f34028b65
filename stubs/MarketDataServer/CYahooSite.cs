// Stand-in for the Yahoo historical quotes CSV (ichart.finance.yahoo.com/table.csv) that
// CYahooQuery (001_Raldevel/src/ImportMarketData/WebQueries) downloads and CMarketDataImportYahooLink
// reads with CCsvFileParser (delimiter ",", date column 0, value column 4 = Close).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;

namespace MarketDataServer
{
    /// <summary>
    /// GET /table.csv?s=TICKER&amp;a=&amp;b=&amp;c=&amp;d=&amp;e=&amp;f=&amp;g=d|w|m|v. As on the site, the
    /// months a (start) and d (end) count from 0 for January; b, e are days and c, f years. Answers
    /// "Date,Open,High,Low,Close,Volume,Adj Close" rows, newest first, dates yyyy-MM-dd; g=v (dividends)
    /// answers "Date,Dividends" with no rows (the data file has none). An unknown ticker is 404 Not Found.
    /// </summary>
    public class CYahooSite : CSite
    {
        public CYahooSite(CQuotes quotes) : base(quotes)
        {
        }

        public override bool Handles(Uri uri, NameValueCollection query)
        {
            return HostContains(uri, "yahoo");
        }

        public override CHttpAnswer Answer(Uri uri, NameValueCollection query)
        {
            string ticker = query["s"];
            if (!uri.AbsolutePath.EndsWith("/table.csv", StringComparison.OrdinalIgnoreCase) || !Quotes.Contains(ticker))
                return CHttpAnswer.NotFound(uri.AbsolutePath);

            DateTime dateFrom = GetDate(query, "b", "a", "c", 0, DateTime.MinValue);
            DateTime dateTill = GetDate(query, "e", "d", "f", 0, DateTime.MaxValue);
            string g = (query["g"] ?? "d").Trim().ToLowerInvariant();

            StringBuilder sb = new StringBuilder();
            if (g == "v")
            {
                sb.Append("Date,Dividends\n");
                return CHttpAnswer.Ok("text/csv", sb.ToString());
            }
            enmQuotesPeriod period = g == "w" ? enmQuotesPeriod.Week : g == "m" ? enmQuotesPeriod.Month : enmQuotesPeriod.Day;
            List<CQuote> quotes = CQuotes.Aggregate(Quotes.Get(ticker, dateFrom, dateTill), period);

            sb.Append("Date,Open,High,Low,Close,Volume,Adj Close\n");
            for (int i = quotes.Count - 1; i >= 0; i--)
            {
                CQuote q = quotes[i];
                sb.Append(q.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)).Append(',')
                    .Append(Number(q.Open)).Append(',')
                    .Append(Number(q.High)).Append(',')
                    .Append(Number(q.Low)).Append(',')
                    .Append(Number(q.Close)).Append(',')
                    .Append(Number(Math.Round(q.Volume))).Append(',')
                    .Append(Number(q.Close)).Append('\n');
            }
            return CHttpAnswer.Ok("text/csv", sb.ToString());
        }
    }
}
