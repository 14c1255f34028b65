/*
 * Central registry of the display formats that turn numbers, percentages, dates and time spans
 * into text. A shared instance is created lazily and holds seven format-string objects. Each
 * object is built on first access through its property and registered by name when the instance is
 * constructed. The string properties expose each object's current FormatString, and the conversion
 * helpers read those, so a change to a format object shows up in every later call. Not-a-number
 * values and TimeSpan.MaxValue are shown as the configurable NanString.
 */
namespace DraroVel.Formats
{
	/// <summary>
	/// Summary description for CFormats.
	/// </summary>
	[System.Serializable] public class CFormats 
	{
		/// <summary>
		/// Shared instance; the Instance getter creates it on first read, and its setter can
		/// replace it.
		/// </summary>
		private static CFormats Instance_;

		/// <summary>
		/// Maps each format's Name to its format object; a ListDictionary, so lookups are linear
		/// over the seven entries.
		/// </summary>
		private System.Collections.IDictionary FormatStrings_;

		private CFormatStringNumber NumberFormat_;
		private CFormatStringNumber NumberDetailedFormat_;
		private CFormatStringComplex IntegerFormat_;
		private CFormatStringComplex PercentFormat_;
	
		private CFormatStringComplex DateTimeFormat_;
		private CFormatStringComplex TimeSpanFormat_;
		private CFormatStringComplex TimeFormat_;
		
		#region Colors and representations of double.NaN

		/// <summary>
		/// Default colors for positive and negative amounts and the text shown for missing numbers;
		/// each can be changed through its property.
		/// </summary>
		private System.Drawing.Color PositiveColor_ = System.Drawing.Color.Black;
		private System.Drawing.Color NegativeColor_ = System.Drawing.Color.Red;
		private string NanString_ = "n. a.";
		#endregion
		#region class enmFormats
		/// <summary>
		/// Display names of the formats; they are also the dictionary keys under which the
		/// constructor registers each format object.
		/// </summary>
		public class enmFormats 
		{
			#region Propeties

			public static string Number = "Number";
			public static string NumberDetailed = "Number (Detailed)";
			public static string Integer = "Integer";
			public static string Percent = "Percent";
			public static string DateTime = "Date and Time";
			public static string TimeSpan = "Time Period";
			public static string Time = "Time";
			#endregion
		}
		#endregion
		
		#region Constructors and Destructor

		public CFormats()
		{
			// Each property getter below creates its object on first use, so these calls both
			// build and register all seven formats; two formats sharing a Name would make the
			// dictionary Add throw.
			FormatStrings_ = new System.Collections.Specialized.ListDictionary();
			
			Add(NumberFormat);
			Add(NumberDetailedFormat);
			Add(IntegerFormat);
			Add(PercentFormat);
			
			Add(DateTimeFormat);
			Add(TimeSpanFormat);
			Add(TimeFormat);
		}
		
		#endregion
		
		#region Properties

		public static CFormats Instance 
		{
			// Created on first read; Formats is an alias that reads and writes this same instance.
			get 
			{
				if (Instance_ == null) Instance_ = new CFormats();
				return Instance_;
			}
			set => Instance_ = value;
		}

		public static CFormats Formats
		{
			get => Instance;
			set => Instance = value;
		}

		public System.Collections.IDictionary FormatStrings => FormatStrings_;
		
		#endregion
		
		protected void Add(CFormatString formatString)
		{
			FormatStrings.Add(formatString.Name, formatString);
		}
		
		#region Formats & Format Strings

		/// <summary>
		/// Built once on first access and cached in the backing field; later reads return the same
		/// object, so edits to it persist.
		/// </summary>
		public CFormatStringNumber NumberFormat => NumberFormat_ ?? 
		                                           (NumberFormat_ = new CFormatStringNumber(enmFormats.Number, "", "#,##0.00;(#,##0.00)", 123.456789, "#,##0.{0};(#,##0.{0})", new CFormatString("Default", "#,##0.00;(#,##0.00)")));

		public CFormatStringNumber NumberDetailedFormat => NumberDetailedFormat_ ?? 
		                                                   (NumberDetailedFormat_ = new CFormatStringNumber(enmFormats.NumberDetailed, "", "#,##0.0000;(#,##0.0000)", 123.456789, "#,##0.{0};(#,##0.{0})", new CFormatString("Default", "#,##0.0000;(#,##0.0000)")));

		public CFormatStringComplex IntegerFormat => IntegerFormat_ ?? 
		                                             (IntegerFormat_ = new CFormatStringComplex(enmFormats.Integer, "", "#,##0", 123.456789, new CFormatString("Default", "#,##0")));

		public CFormatStringComplex PercentFormat => PercentFormat_ ?? 
		                                             (PercentFormat_ = new CFormatStringComplex(enmFormats.Percent, "", "p", 0.123456789, new CFormatString("Default", "p")));

		public CFormatStringComplex DateTimeFormat => DateTimeFormat_ ?? 
		                                              (DateTimeFormat_ = new CFormatStringComplex(enmFormats.DateTime, "", "t", new System.DateTime(2005, 3, 8, 12, 15, 33), new CFormatString("Default", "d")));

		public CFormatStringComplex TimeSpanFormat => TimeSpanFormat_ ?? 
		                                              (TimeSpanFormat_ = new CFormatStringComplex(enmFormats.TimeSpan, "", "t", new System.TimeSpan(1, 8, 12, 55), new CFormatString("Default", "t")));

		public CFormatStringComplex TimeFormat => TimeFormat_ ?? 
		                                          (TimeFormat_ = new CFormatStringComplex(enmFormats.Time, "", "t", new System.DateTime(2005, 3, 8, 12, 15, 33), new CFormatString("Default", "t")));

		/// <summary>
		/// Current format strings read through the objects; Number, for example, is
		/// "#,##0.00;(#,##0.00)" until that object's FormatString is changed.
		/// </summary>
		public string Number => NumberFormat.FormatString;
		public string NumberDetailed => NumberDetailedFormat.FormatString;
		public string Integer => IntegerFormat.FormatString;
		public string Percent => PercentFormat.FormatString;

		public string DateTime => DateTimeFormat.FormatString;
		public string TimeSpan => TimeSpanFormat.FormatString;
		public string Time => TimeFormat.FormatString;
		#endregion
		
		#region Colors and representations of double.NaN

		public System.Drawing.Color PositiveColor
		{
			get => PositiveColor_;
			set => PositiveColor_ = value;
		}
	
		public System.Drawing.Color NegativeColor
		{
			get => NegativeColor_;
			set => NegativeColor_ = value;
		}

		#endregion
		
		/// <summary>
		/// Replaces each double, float or int in args with its text from DoubleToString, then hands
		/// the array to string.Format. The caller's array is changed in place, and other numeric
		/// types such as decimal or long are left to string.Format. Example: "{0} units" with 1234
		/// and "#,##0.00;(#,##0.00)" gives "1,234.00 units" in an English culture, and -5 gives
		/// "(5.00) units".
		/// </summary>
		public string FormatString(string format, object[] args, string doubleFormatString)
		{
			for (var i = 0; i < args.Length; i++) 
			{
				object obj = args[i];
				if (obj is double || obj is float || obj is int) 
				{
					var arg = System.Convert.ToDouble(obj);
					obj = DoubleToString(arg, doubleFormatString);
					args[i] = obj;
				}
			}

			var str = string.Format(format, args);

			return str;
		}

		/// <summary>
		/// Same as above, with the Number format applied to every numeric argument.
		/// </summary>
		public string FormatString(string format, params object[] args)
		{
			var result = FormatString(format, args, Number);
			return result;
		}
		
		public string DoubleToString(double value) => DoubleToString(value, Number);

		public string DoubleToString(double value, string formatString)
		{
			// NaN maps to NanString; a null or empty format string falls back to the default
			// double.ToString.
			string result= double.IsNaN(value) ? 
							NanString :
							(formatString == null || formatString == string.Empty ?
							value.ToString() :
							value.ToString(formatString));

			return result;
		}

		/// <summary>
		/// Negative percentages appear in parentheses without a sign. For example, -0.123 formats
		/// with "p" to "-12.30%" in an English culture, becomes "(-12.30%)" and then "(12.30%)"
		/// once every '-' is removed.
		/// </summary>
		public string DoublePercentToString(double value)
		{
			string result;
			if (double.IsNaN(value)) 
			{
				result = NanString;
			} 
			else if (value >= 0) 
			{
				result = value.ToString(Percent);
			} 
			else 
			{
				result = "(" + value.ToString(Percent) + ")";
				result = result.Replace("-", "");
			}

			return result;
		}

		/// <summary>
		/// Strips only trailing spaces and percent signs and parses the rest with the current
		/// culture, so "12.5 %" gives 0.125; a null obj or unparsable text throws.
		/// </summary>
		public double PercentToDouble(object obj)
		{
			var str = obj.ToString();
			str = str.TrimEnd(' ', '%');
			var result = double.Parse(str) * 0.01;
			return result;
		}

		public string NanString
		{
			get => NanString_;
			set => NanString_ = value;
		}

		public string TimeSpanToString(System.TimeSpan timeSpan)
		{
			string result;
			// MaxValue marks a missing period and is shown as NanString.
			if (timeSpan == System.TimeSpan.MaxValue) 
			{
				result = NanString;
			} 
			else if (timeSpan < new System.TimeSpan(0, 59, 59)) 
			{
				result =
					string.Format("{0:00}", timeSpan.Minutes) + ":" +
					string.Format("{0:00}", timeSpan.Seconds);
			} 
			else
			{
				result = timeSpan.ToString();
			}
			return result;
		}
	}
}
