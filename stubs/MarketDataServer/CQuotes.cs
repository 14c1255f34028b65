// Stand-in for the market data web sites (Finam, Yahoo, RTS, RBC) that the import code of
// 001_Raldevel/src/ImportMarketData downloads from: the daily quotes the stand-in server answers from.
// The data file is a CSV with the columns ticker,date,open,high,low,close,volume (date yyyy-MM-dd,
// numbers with a decimal point); an optional header line, blank lines and lines starting with '#'
// are skipped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace MarketDataServer
{
    /// <summary>
    /// One trading day (or one aggregated period) of one ticker.
    /// </summary>
    public class CQuote
    {
        public string Ticker { get; set; }
        public DateTime Date { get; set; }
        public double Open { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
        public double Close { get; set; }
        public double Volume { get; set; }
    }

    /// <summary>
    /// Periods the sites aggregate daily quotes to.
    /// </summary>
    public enum enmQuotesPeriod
    {
        Day,
        Week,
        Month
    }

    /// <summary>
    /// The quotes of the data file, by ticker (case-insensitive), each ticker's days in date order.
    /// </summary>
    public class CQuotes
    {
        #region Fields

        private readonly Dictionary<string, List<CQuote>> Quotes_ =
            new Dictionary<string, List<CQuote>>(StringComparer.OrdinalIgnoreCase);

        #endregion

        #region Loading

        public static CQuotes Load(string fileName)
        {
            using (StreamReader reader = new StreamReader(fileName))
                return Parse(reader);
        }

        public static CQuotes Parse(TextReader reader)
        {
            CQuotes quotes = new CQuotes();
            string line;
            int lineNumber = 0;
            while ((line = reader.ReadLine()) != null)
            {
                lineNumber++;
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                string[] parts = line.Split(',');
                DateTime date;
                // The header line is the one whose second column is not a date.
                if (parts.Length >= 2 && !TryParseDate(parts[1].Trim(), out date) && quotes.Quotes_.Count == 0)
                    continue;
                if (parts.Length < 7 || !TryParseDate(parts[1].Trim(), out date))
                    throw new FormatException("Quotes file line " + lineNumber + ": expected ticker,date,open,high,low,close,volume.");
                CQuote quote = new CQuote();
                quote.Ticker = parts[0].Trim();
                quote.Date = date;
                quote.Open = ParseNumber(parts[2], lineNumber);
                quote.High = ParseNumber(parts[3], lineNumber);
                quote.Low = ParseNumber(parts[4], lineNumber);
                quote.Close = ParseNumber(parts[5], lineNumber);
                quote.Volume = ParseNumber(parts[6], lineNumber);
                quotes.Add(quote);
            }
            foreach (List<CQuote> list in quotes.Quotes_.Values)
                list.Sort((x, y) => x.Date.CompareTo(y.Date));
            return quotes;
        }

        public void Add(CQuote quote)
        {
            List<CQuote> list;
            if (!Quotes_.TryGetValue(quote.Ticker, out list))
            {
                list = new List<CQuote>();
                Quotes_.Add(quote.Ticker, list);
            }
            list.Add(quote);
        }

        private static bool TryParseDate(string s, out DateTime date)
        {
            return DateTime.TryParseExact(s, new string[] { "yyyy-MM-dd", "yyyyMMdd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }

        private static double ParseNumber(string s, int lineNumber)
        {
            double value;
            if (!double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                throw new FormatException("Quotes file line " + lineNumber + ": '" + s + "' is not a number.");
            return value;
        }

        #endregion

        #region Queries

        public bool Contains(string ticker)
        {
            return ticker != null && Quotes_.ContainsKey(ticker.Trim());
        }

        /// <summary>
        /// The tickers as the file spells them, in alphabetical order.
        /// </summary>
        public List<string> Tickers
        {
            get
            {
                List<string> tickers = new List<string>();
                foreach (List<CQuote> list in Quotes_.Values)
                    tickers.Add(list[0].Ticker);
                tickers.Sort(StringComparer.OrdinalIgnoreCase);
                return tickers;
            }
        }

        /// <summary>
        /// The days of the ticker from dateFrom to dateTill (both included, times ignored), in date
        /// order; empty for an unknown ticker or an empty range.
        /// </summary>
        public List<CQuote> Get(string ticker, DateTime dateFrom, DateTime dateTill)
        {
            List<CQuote> result = new List<CQuote>();
            List<CQuote> list;
            if (ticker == null || !Quotes_.TryGetValue(ticker.Trim(), out list))
                return result;
            foreach (CQuote quote in list)
                if (quote.Date >= dateFrom.Date && quote.Date <= dateTill.Date)
                    result.Add(quote);
            return result;
        }

        /// <summary>
        /// The last day of the ticker on or before the date, or null.
        /// </summary>
        public CQuote GetLast(string ticker, DateTime date)
        {
            CQuote last = null;
            foreach (CQuote quote in Get(ticker, DateTime.MinValue, date))
                last = quote;
            return last;
        }

        /// <summary>
        /// Daily quotes joined into weeks (Monday to Sunday) or months: the open of the first day,
        /// the highest high, the lowest low, the close of the last day and the summed volume, dated
        /// on the first trading day of the period.
        /// </summary>
        public static List<CQuote> Aggregate(List<CQuote> daily, enmQuotesPeriod period)
        {
            if (period == enmQuotesPeriod.Day)
                return daily;
            List<CQuote> result = new List<CQuote>();
            CQuote current = null;
            DateTime currentKey = DateTime.MinValue;
            foreach (CQuote day in daily)
            {
                DateTime key = period == enmQuotesPeriod.Week
                    ? day.Date.AddDays(-(((int)day.Date.DayOfWeek + 6) % 7))
                    : new DateTime(day.Date.Year, day.Date.Month, 1);
                if (current == null || key != currentKey)
                {
                    current = new CQuote();
                    current.Ticker = day.Ticker;
                    current.Date = day.Date;
                    current.Open = day.Open;
                    current.High = day.High;
                    current.Low = day.Low;
                    current.Close = day.Close;
                    current.Volume = day.Volume;
                    currentKey = key;
                    result.Add(current);
                }
                else
                {
                    current.High = Math.Max(current.High, day.High);
                    current.Low = Math.Min(current.Low, day.Low);
                    current.Close = day.Close;
                    current.Volume += day.Volume;
                }
            }
            return result;
        }

        #endregion
    }
}
