using System;

namespace ImportMarketData.WebQueries
{
	/// <summary>
	/// RBC constants definition.
	/// </summary>
	public static class CRbcSources
	{
		/// <summary>
		/// Constant names do not always follow their values, for example Forex19 maps to "forex.9"
		/// and Forex45 to "forex.0"; these strings identify the sources, so they must stay as they
		/// are.
		/// </summary>
		public const string Forex19 = "forex.9";
		public const string Forex45 = "forex.0";
		public const string PIFIndicies = "index.4";
		public const string RBCIndicies = "rbc.0";
		public const string CBRatesCustoms = "cb.4";
		public const string CBCurrencyRates = "cb.0";
		public const string Selt = "selt.0";
		public const string Mse = "mse.0";
		public const string WorldIndicies = "index.0";
		public const string RTSClassic = "rts.1";
        public const string RussiaIndices = "rusindex.0";
		public const string Spbex = "spbex.4";
		public const string Spbvb = "spbvb.4";
		/// <summary>
		/// Shares the "rts" prefix with RTSClassic but with a different suffix.
		/// </summary>
		public const string Gasprom = "rts.2";
        public const string Micex0 = "micex.0";
        public const string Micex1 = "micex.1";
	}

	/// <summary>
	/// FINAM periodicity options.
	/// </summary>
	public enum FinamPeriodicityTypes
	{
		/// <summary>
		/// Values are fixed codes passed on, so they must not be renumbered.
		/// </summary>
		Ticks = 1, 
		OneMinute = 2, 
		FiveMinutes = 3,
		TenMinutes = 4,
		FifteenMinutes = 5,
		HalfHour = 6,
		Hour = 7,
		/// <summary>
		/// Numbered 11, out of declaration order; Day through Month keep 8 to 10.
		/// </summary>
		HourFrom10_30 = 11,
		Day = 8, 
		Week = 9, 
		Month = 10
	}

	/// <summary>
	/// FINAM Date Format options.
	/// </summary>
	public enum FinamDateFormats
	{                   
		/// <summary>
		/// Numbering starts at 1, so the default value 0 is not a valid format.
		/// </summary>
		YYYYMMDD = 1, 
		YYMMDD = 2, 
		DDMMYY = 3, 
		DD_splash_MM_splash_YY = 4, 
		MM_splash_DD_splash_YY = 5
	}

	/// <summary>
	/// FINAM Time Format options.
	/// </summary>
	public enum FinamTimeFormats
	{                   
		/// <summary>
		/// Numbering starts at 1; 0 is not a valid format.
		/// </summary>
		HHMMSS = 1, 
		HHMM = 2, 
		HH_doubledot_MM_doubledot_SS = 3, 
		HH_doubledot_MM = 4
	}

	/// <summary>
	/// FINAM Delimiter Type options.
	/// </summary>
	public enum FinamDelimiterTypes
	{                   
		/// <summary>
		/// Numbering starts at 1; 0 is not a valid delimiter.
		/// </summary>
		Comma = 1, 
		Dot = 2, 
		Semicolon = 3, 
		Tab = 4, 
		Space = 5
	}

	/// <summary>
	/// FINAM Part Delimiter Type options.
	/// </summary>
	public enum FinamPartDelimiterTypes
	{                   
		/// <summary>
		/// None is 1, not 0, so default(FinamPartDelimiterTypes) is not None.
		/// </summary>
		None = 1, 
		Dot = 2,
		Comma = 3,
		Space = 4, 
		QuoteMark = 5
	}

	/// <summary>
	/// FINAM Write format options.
	/// </summary>
	public enum FinamDataWriteFormats
	{                   
		/// <summary>
		/// Numbering starts at 1; 0 is not a valid write format.
		/// </summary>
		TICKER_PER_DATE_TIME_OPEN_HIGH_LOW_CLOSE_VOL=1,
		TICKER_PER_DATE_TIME_OPEN_HIGH_LOW_CLOSE=2,
		TICKER_PER_DATE_TIME_CLOSE_VOL=3,
		TICKER_PER_DATE_TIME_CLOSE=4,
		DATE_TIME_OPEN_HIGH_LOW_CLOSE_VOL=5
	}

	/// <summary>
	/// YAHOO periodicity options.
	/// </summary>
	public enum YahooPeriodicityTypes
	{
		/// <summary>
		/// Period = 1.
		/// </summary>
		Daily = 1,

		/// <summary>
		/// Implicit values continue from Daily = 1, so Weekly is 2, Monthly 3 and DividendesOnly 4.
		/// </summary>
		Weekly, 
		Monthly,
		DividendesOnly
	}

	public enum RtsFuturesDelimiterType
	{
		Comma = 1,
		/// <summary>
		/// Implicitly 2.
		/// </summary>
		Semicolon
	}
}
