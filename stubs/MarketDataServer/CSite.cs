// Stand-in for the market data web sites (Finam, Yahoo, RTS, RBC) that the import code of
// 001_Raldevel/src/ImportMarketData downloads from: the answer of a request and the base of the
// four sites.
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;

namespace MarketDataServer
{
    /// <summary>
    /// An HTTP answer: status, content type and body.
    /// </summary>
    public class CHttpAnswer
    {
        public CHttpAnswer(int statusCode, string reason, string contentType, byte[] body)
        {
            StatusCode = statusCode;
            Reason = reason;
            ContentType = contentType;
            Body = body;
        }

        public int StatusCode { get; private set; }
        public string Reason { get; private set; }
        public string ContentType { get; private set; }
        public byte[] Body { get; private set; }

        /// <summary>
        /// Text in code page 1251, as the Russian sites send it and the project's parsers read it.
        /// </summary>
        public static CHttpAnswer Ok(string contentType, string text)
        {
            return new CHttpAnswer(200, "OK", contentType + "; charset=windows-1251", Encoding.GetEncoding(1251).GetBytes(text));
        }

        public static CHttpAnswer NotFound(string uri)
        {
            string page = "<html><head><title>404 Not Found</title></head><body><h1>Not Found</h1>" +
                "<p>The requested URL " + uri + " was not found on this server.</p></body></html>";
            return new CHttpAnswer(404, "Not Found", "text/html; charset=windows-1251", Encoding.GetEncoding(1251).GetBytes(page));
        }

        public static CHttpAnswer Error(int statusCode, string reason)
        {
            return new CHttpAnswer(statusCode, reason, "text/plain; charset=us-ascii", Encoding.ASCII.GetBytes(reason));
        }
    }

    /// <summary>
    /// One web site: which requests it takes and how it answers them from the quotes.
    /// </summary>
    public abstract class CSite
    {
        private readonly CQuotes Quotes_;

        protected CSite(CQuotes quotes)
        {
            Quotes_ = quotes;
        }

        protected CQuotes Quotes
        {
            get { return Quotes_; }
        }

        public abstract bool Handles(Uri uri, NameValueCollection query);

        public abstract CHttpAnswer Answer(Uri uri, NameValueCollection query);

        #region Helpers

        /// <summary>
        /// The parameters of the query part of the address ('+' is a space, %xx escapes decoded).
        /// </summary>
        public static NameValueCollection ParseQuery(Uri uri)
        {
            NameValueCollection result = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
            string query = uri.Query;
            if (query.StartsWith("?"))
                query = query.Substring(1);
            foreach (string pair in query.Split('&'))
            {
                if (pair.Length == 0)
                    continue;
                int i = pair.IndexOf('=');
                string name = i < 0 ? pair : pair.Substring(0, i);
                string value = i < 0 ? "" : pair.Substring(i + 1);
                result.Add(Unescape(name), Unescape(value));
            }
            return result;
        }

        private static string Unescape(string s)
        {
            return Uri.UnescapeDataString(s.Replace('+', ' '));
        }

        protected static bool HostContains(Uri uri, string part)
        {
            return uri.Host.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        protected static int GetInt(NameValueCollection query, string name, int defaultValue)
        {
            int value;
            string s = query[name];
            if (s == null || !int.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                return defaultValue;
            return value;
        }

        /// <summary>
        /// A date given as day, month and year fields; monthBase is the number the site gives
        /// January (0 or 1). A month or day past the end rolls over into the next month or year, a
        /// missing field gives defaultValue.
        /// </summary>
        protected static DateTime GetDate(NameValueCollection query, string day, string month, string year, int monthBase, DateTime defaultValue)
        {
            int d = GetInt(query, day, int.MinValue);
            int m = GetInt(query, month, int.MinValue);
            int y = GetInt(query, year, int.MinValue);
            if (d == int.MinValue || m == int.MinValue || y < 1 || y > 9998)
                return defaultValue;
            try
            {
                return new DateTime(y, 1, 1).AddMonths(m - monthBase).AddDays(d - 1);
            }
            catch (ArgumentOutOfRangeException)
            {
                return defaultValue;
            }
        }

        protected static string Number(double value)
        {
            return value.ToString("0.########", CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
