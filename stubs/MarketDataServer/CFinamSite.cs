// Stand-in for the Finam quotes export (the finam.csv address of CFinamWebQuery,
// 001_Raldevel/src/ImportMarketData/WebQueries) that CMarketDataImportFinamLink reads with
// CCsvFileParser (delimiter ";", date column 2, value column 7 = <CLOSE> in the default layout).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;

namespace MarketDataServer
{
    /// <summary>
    /// GET /&lt;file&gt;.csv (or .txt) with the export form's parameters: em (contract; cn when em is
    /// not a known ticker), df/mf/yf and dt/mt/yt (day, month counted from 0 for January, year), p
    /// (8 day, 9 week, 10 month; the shorter periods have no data here and give the header alone),
    /// dtf (1 yyyyMMdd, 2 yyMMdd, 3 ddMMyy, 4 dd/MM/yy, 5 MM/dd/yy), tmf (1 HHmmss, 2 HHmm,
    /// 3 HH:mm:ss, 4 HH:mm), sep (1 ',', 2 '.', 3 ';', 4 tab, 5 space), sep2 (digit grouping:
    /// 1 none, 2 '.', 3 ',', 4 space, 5 '\''), datf (column layout 1-5 as FinamDataWriteFormats), at
    /// (1 = header line). Taken when the host names finam or the file is finam.csv, or the address
    /// is a .csv/.txt file with the em and p parameters. An unknown contract is 404 Not Found.
    /// </summary>
    public class CFinamSite : CSite
    {
        public CFinamSite(CQuotes quotes) : base(quotes)
        {
        }

        public override bool Handles(Uri uri, NameValueCollection query)
        {
            string path = uri.AbsolutePath.ToLowerInvariant();
            bool isFile = path.EndsWith(".csv") || path.EndsWith(".txt");
            return HostContains(uri, "finam")
                || path.EndsWith("/finam.csv")
                || (isFile && query["em"] != null && query["p"] != null);
        }

        public override CHttpAnswer Answer(Uri uri, NameValueCollection query)
        {
            string ticker = query["em"];
            if (!Quotes.Contains(ticker))
                ticker = query["cn"];
            if (!Quotes.Contains(ticker))
                return CHttpAnswer.NotFound(uri.AbsolutePath);

            DateTime dateFrom = GetDate(query, "df", "mf", "yf", 0, DateTime.MinValue);
            DateTime dateTill = GetDate(query, "dt", "mt", "yt", 0, DateTime.MaxValue);
            int p = GetInt(query, "p", 8);
            string separator = GetSeparator(GetInt(query, "sep", 1));
            string grouping = GetGrouping(GetInt(query, "sep2", 1));
            string dateFormat = GetDateFormat(GetInt(query, "dtf", 1));
            string time = GetTime(GetInt(query, "tmf", 1));
            int datf = GetInt(query, "datf", 1);
            if (datf < 1 || datf > 5)
                datf = 1;
            string name = query["cn"] ?? ticker;

            StringBuilder sb = new StringBuilder();
            if (GetInt(query, "at", 0) == 1)
                sb.Append(string.Join(separator, GetColumns(datf))).Append("\r\n");

            List<CQuote> quotes = new List<CQuote>();
            string per = null;
            if (p == 8 || p == 9 || p == 10)
            {
                enmQuotesPeriod period = p == 9 ? enmQuotesPeriod.Week : p == 10 ? enmQuotesPeriod.Month : enmQuotesPeriod.Day;
                per = p == 9 ? "W" : p == 10 ? "M" : "D";
                quotes = CQuotes.Aggregate(Quotes.Get(ticker, dateFrom, dateTill), period);
            }

            foreach (CQuote q in quotes)
            {
                List<string> values = new List<string>();
                if (datf != 5)
                {
                    values.Add(name);
                    values.Add(per);
                }
                values.Add(q.Date.ToString(dateFormat, CultureInfo.InvariantCulture));
                values.Add(time);
                if (datf == 1 || datf == 2 || datf == 5)
                {
                    values.Add(Group(q.Open, grouping));
                    values.Add(Group(q.High, grouping));
                    values.Add(Group(q.Low, grouping));
                }
                values.Add(Group(q.Close, grouping));
                if (datf == 1 || datf == 3 || datf == 5)
                    values.Add(Group(Math.Round(q.Volume), grouping));
                sb.Append(string.Join(separator, values.ToArray())).Append("\r\n");
            }
            return CHttpAnswer.Ok("text/plain", sb.ToString());
        }

        #region Formats

        private static string[] GetColumns(int datf)
        {
            switch (datf)
            {
                case 2: return new string[] { "<TICKER>", "<PER>", "<DATE>", "<TIME>", "<OPEN>", "<HIGH>", "<LOW>", "<CLOSE>" };
                case 3: return new string[] { "<TICKER>", "<PER>", "<DATE>", "<TIME>", "<CLOSE>", "<VOL>" };
                case 4: return new string[] { "<TICKER>", "<PER>", "<DATE>", "<TIME>", "<CLOSE>" };
                case 5: return new string[] { "<DATE>", "<TIME>", "<OPEN>", "<HIGH>", "<LOW>", "<CLOSE>", "<VOL>" };
                default: return new string[] { "<TICKER>", "<PER>", "<DATE>", "<TIME>", "<OPEN>", "<HIGH>", "<LOW>", "<CLOSE>", "<VOL>" };
            }
        }

        private static string GetSeparator(int sep)
        {
            switch (sep)
            {
                case 2: return ".";
                case 3: return ";";
                case 4: return "\t";
                case 5: return " ";
                default: return ",";
            }
        }

        private static string GetGrouping(int sep2)
        {
            switch (sep2)
            {
                case 2: return ".";
                case 3: return ",";
                case 4: return " ";
                case 5: return "'";
                default: return "";
            }
        }

        private static string GetDateFormat(int dtf)
        {
            switch (dtf)
            {
                case 2: return "yyMMdd";
                case 3: return "ddMMyy";
                case 4: return "dd'/'MM'/'yy";
                case 5: return "MM'/'dd'/'yy";
                default: return "yyyyMMdd";
            }
        }

        /// <summary>
        /// Daily bars carry midnight.
        /// </summary>
        private static string GetTime(int tmf)
        {
            switch (tmf)
            {
                case 2: return "0000";
                case 3: return "00:00:00";
                case 4: return "00:00";
                default: return "000000";
            }
        }

        /// <summary>
        /// The number with a decimal point, its whole part grouped by threes with the separator.
        /// </summary>
        private static string Group(double value, string grouping)
        {
            string s = Number(value);
            if (grouping.Length == 0)
                return s;
            int point = s.IndexOf('.');
            string whole = point < 0 ? s : s.Substring(0, point);
            string fraction = point < 0 ? "" : s.Substring(point);
            string sign = whole.StartsWith("-") ? "-" : "";
            whole = whole.TrimStart('-');
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < whole.Length; i++)
            {
                if (i > 0 && (whole.Length - i) % 3 == 0)
                    sb.Append(grouping);
                sb.Append(whole[i]);
            }
            return sign + sb.ToString() + fraction;
        }

        #endregion
    }
}
