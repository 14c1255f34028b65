// Stand-in for the RTS exchange site (www.rts.ru): the FORTS contract results export that
// CRtsFuturesWebQuery (001_Raldevel/src/ImportMarketData/WebQueries) downloads and
// CMarketDataImportRtsLink reads with CCsvFileParser (date column 0, value column 2), and the index
// page whose current value CRtsIndexPageParser (ImportMarketData/Parsers) reads.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;

namespace MarketDataServer
{
    /// <summary>
    /// GET /ru/forts/contractresults-exp.html?day1=yyyyMMdd&amp;day2=yyyyMMdd&amp;isin=CODE[&amp;type=2]:
    /// the contract's daily results in date order, dates dd.MM.yyyy, separated by ';' with type=2 and
    /// by ',' otherwise; the settlement price (column 2) is the day's close.
    /// Any other page, e.g. GET /ru/index/CODE.html or /ru/index/?isin=CODE[&amp;date=yyyyMMdd]: the
    /// index page, whose "Текущее значение" (current value) is the last close on or before the date
    /// (today when none is given). The code is taken from isin, index or code, else from the last
    /// part of the path. An unknown code is 404 Not Found.
    /// </summary>
    public class CRtsSite : CSite
    {
        public const string ResultsHeader = "Дата;Цена открытия;Расчетная цена;Максимальная цена;Минимальная цена;Цена последней сделки;Объем";

        public CRtsSite(CQuotes quotes) : base(quotes)
        {
        }

        public override bool Handles(Uri uri, NameValueCollection query)
        {
            return HostContains(uri, "rts.ru");
        }

        public override CHttpAnswer Answer(Uri uri, NameValueCollection query)
        {
            if (uri.AbsolutePath.EndsWith("/contractresults-exp.html", StringComparison.OrdinalIgnoreCase))
                return AnswerResults(uri, query);
            return AnswerIndexPage(uri, query);
        }

        private CHttpAnswer AnswerResults(Uri uri, NameValueCollection query)
        {
            string ticker = query["isin"];
            if (!Quotes.Contains(ticker))
                return CHttpAnswer.NotFound(uri.AbsolutePath);
            DateTime dateFrom = GetDay(query["day1"], DateTime.MinValue);
            DateTime dateTill = GetDay(query["day2"], DateTime.MaxValue);
            string separator = query["type"] == "2" ? ";" : ",";

            StringBuilder sb = new StringBuilder();
            sb.Append(ResultsHeader.Replace(";", separator)).Append("\r\n");
            foreach (CQuote q in Quotes.Get(ticker, dateFrom, dateTill))
            {
                sb.Append(q.Date.ToString("dd'.'MM'.'yyyy", CultureInfo.InvariantCulture)).Append(separator)
                    .Append(Number(q.Open)).Append(separator)
                    .Append(Number(q.Close)).Append(separator)
                    .Append(Number(q.High)).Append(separator)
                    .Append(Number(q.Low)).Append(separator)
                    .Append(Number(q.Close)).Append(separator)
                    .Append(Number(Math.Round(q.Volume))).Append("\r\n");
            }
            return CHttpAnswer.Ok("text/csv", sb.ToString());
        }

        private CHttpAnswer AnswerIndexPage(Uri uri, NameValueCollection query)
        {
            string ticker = query["isin"] ?? query["index"] ?? query["code"];
            if (ticker == null)
            {
                string path = uri.AbsolutePath.TrimEnd('/');
                ticker = path.Substring(path.LastIndexOf('/') + 1);
                int dot = ticker.LastIndexOf(".htm", StringComparison.OrdinalIgnoreCase);
                if (dot > 0)
                    ticker = ticker.Substring(0, dot);
            }
            DateTime date = GetDay(query["date"] ?? query["day"], DateTime.Today);
            CQuote last = Quotes.Contains(ticker) ? Quotes.GetLast(ticker, date) : null;
            if (last == null)
                return CHttpAnswer.NotFound(uri.AbsolutePath);

            StringBuilder sb = new StringBuilder();
            sb.Append("<html>\r\n<head><meta http-equiv='Content-Type' content='text/html; charset=windows-1251'><title>")
                .Append(last.Ticker).Append("</title></head>\r\n<body>\r\n<table>\r\n");
            sb.Append("<tr><td>Индекс</td><td align=right>").Append(last.Ticker).Append("</td></tr>\r\n");
            sb.Append("<tr><td>Дата</td><td align=right>").Append(last.Date.ToString("dd'.'MM'.'yyyy", CultureInfo.InvariantCulture)).Append("</td></tr>\r\n");
            sb.Append("<tr><td>Текущее значение</td><td style='padding-bottom: 12px;' align=right class='pvalue'>")
                .Append(Number(last.Close)).Append("</td></tr>\r\n");
            sb.Append("</table>\r\n</body>\r\n</html>\r\n");
            return CHttpAnswer.Ok("text/html", sb.ToString());
        }

        private static DateTime GetDay(string s, DateTime defaultValue)
        {
            DateTime date;
            if (s != null && DateTime.TryParseExact(s.Trim(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return date;
            return defaultValue;
        }
    }
}
