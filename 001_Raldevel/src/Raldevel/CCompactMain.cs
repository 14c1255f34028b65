/*
 * CFormatSettings keeps an editable, persistable copy of each global display format in
 * CFormats.Instance: its fields snapshot the globals at construction, ApplySettings writes them
 * back, ResetSettings reloads them, and Read and Clone copy values between settings objects. The
 * nested CPersistentFormatString classes form a chain in which each level adds its own fields and
 * calls its base first. CDebugSettings is a lazily created single instance whose properties mostly
 * forward to application-wide settings. CRbcWebSupport downloads the source and ticker lists once
 * and keeps them in static caches; on a failed or empty download it reports the error and returns
 * an empty list.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using Raldevel.MarketData;
using DbObjects;
using DbCollection;

namespace Raldevel
{
	public class CFormatSettings : CSettingsSimple, IPersistentInfo
	{
		public CFormatSettings()
		{
		}

		/// <summary>
		/// Each field initializer snapshots the current global format, so a new CFormatSettings
		/// mirrors the formats in effect when it is created.
		/// </summary>
		private CPersistentFormatStringNumber Number_ = new CPersistentFormatStringNumber(DraroVel.Formats.CFormats.Instance.NumberFormat);
		public CPersistentFormatStringNumber Number { get { return Number_; } set { Number_ = value; } }

		private CPersistentFormatStringNumber NumberDetailed_ = new CPersistentFormatStringNumber(DraroVel.Formats.CFormats.Instance.NumberDetailedFormat);
		public CPersistentFormatStringNumber NumberDetailed { get { return NumberDetailed_; } set { NumberDetailed_ = value; } }

		private CPersistentFormatStringComplex Integer_ = new CPersistentFormatStringComplex(DraroVel.Formats.CFormats.Instance.IntegerFormat);
		public CPersistentFormatStringComplex Integer { get { return Integer_; } set { Integer_ = value; } }

		private CPersistentFormatStringComplex Percent_ = new CPersistentFormatStringComplex(DraroVel.Formats.CFormats.Instance.PercentFormat);
		public CPersistentFormatStringComplex Percent { get { return Percent_; } set { Percent_ = value; } }

		private CPersistentFormatStringComplex DateTime_ = new CPersistentFormatStringComplex(DraroVel.Formats.CFormats.Instance.DateTimeFormat);
		public CPersistentFormatStringComplex DateTime { get { return DateTime_; } set { DateTime_ = value; } }

		private CPersistentFormatStringComplex TimeSpan_ = new CPersistentFormatStringComplex(DraroVel.Formats.CFormats.Instance.TimeSpanFormat);
		public CPersistentFormatStringComplex TimeSpan { get { return TimeSpan_; } set { TimeSpan_ = value; } }

		private CPersistentFormatStringComplex Time_ = new CPersistentFormatStringComplex(DraroVel.Formats.CFormats.Instance.TimeFormat);
		public CPersistentFormatStringComplex Time { get { return Time_; } set { Time_ = value; } }

		/// <summary>
		/// ApplyTo is overloaded rather than virtual, so the overload for each call is chosen at
		/// compile time from the declared types, and each overload writes its own fields after the
		/// base overload has run.
		/// </summary>
		public override void ApplySettings()
		{
			Number.ApplyTo(DraroVel.Formats.CFormats.Instance.NumberFormat);
			NumberDetailed.ApplyTo(DraroVel.Formats.CFormats.Instance.NumberDetailedFormat);
			Integer.ApplyTo(DraroVel.Formats.CFormats.Instance.IntegerFormat);
			Percent.ApplyTo(DraroVel.Formats.CFormats.Instance.PercentFormat);
			DateTime.ApplyTo(DraroVel.Formats.CFormats.Instance.DateTimeFormat);
			TimeSpan.ApplyTo(DraroVel.Formats.CFormats.Instance.TimeSpanFormat);
			Time.ApplyTo(DraroVel.Formats.CFormats.Instance.TimeFormat);
		}

		public override void ResetSettings()
		{
			// Discards any edits by reloading every field from the current global formats.
			Number.ResetFrom(DraroVel.Formats.CFormats.Instance.NumberFormat);
			NumberDetailed.ResetFrom(DraroVel.Formats.CFormats.Instance.NumberDetailedFormat);
			Integer.ResetFrom(DraroVel.Formats.CFormats.Instance.IntegerFormat);
			Percent.ResetFrom(DraroVel.Formats.CFormats.Instance.PercentFormat);
			DateTime.ResetFrom(DraroVel.Formats.CFormats.Instance.DateTimeFormat);
			TimeSpan.ResetFrom(DraroVel.Formats.CFormats.Instance.TimeSpanFormat);
			Time.ResetFrom(DraroVel.Formats.CFormats.Instance.TimeFormat);
		}

		public override object Clone()
		{
			// The new object first snapshots the globals, and then Read overwrites every format
			// with this object's values.
			CFormatSettings Result = new CFormatSettings();
			Result.Read(this);
			return Result;
		}

		/// <summary>
		/// Copies the formats from obj into this instance.
		/// </summary>
		public override void Read(object obj)
		{
			// The cast throws if obj is not a CFormatSettings. Each format reads into its existing
			// object instead of replacing it, so references to those objects held elsewhere stay
			// in use.
			CFormatSettings FormatSettings = (CFormatSettings)obj;
			Number.Read(FormatSettings.Number);
			NumberDetailed.Read(FormatSettings.NumberDetailed);
			Integer.Read(FormatSettings.Integer);
			Percent.Read(FormatSettings.Percent);
			DateTime.Read(FormatSettings.DateTime);
			TimeSpan.Read(FormatSettings.TimeSpan);
			Time.Read(FormatSettings.Time);
		}

		public string[] PropertiesToSave
		{
			// Names the seven format properties in the same order that ApplySettings and
			// ResetSettings use.
			get { return new string[] { "Number", "NumberDetailed", "Integer", "Percent", "DateTime", "TimeSpan", "Time" }; }
		}

		public class CPersistentFormatString : ICloneable, BaseClasses.IReadable, IPersistentInfo
		{
			public CPersistentFormatString(DraroVel.Formats.CFormatString format)
			{
				// Inside this constructor the call binds to the base overload and sets only
				// BaseFormatString, so each derived constructor calls its own ResetFrom again to
				// fill its extra fields.
				ResetFrom(format);
			}

			private string BaseFormatString_;
			public string BaseFormatString { get { return BaseFormatString_; } set { BaseFormatString_ = value; } }

			public void ApplyTo(DraroVel.Formats.CFormatString format)
			{
				format.BaseFormatString = BaseFormatString;
			}

			public void ResetFrom(DraroVel.Formats.CFormatString format)
			{
				BaseFormatString = format.BaseFormatString;
			}

			/// <summary>
			/// MemberwiseClone copies the fields one by one, and every field here is a string or a
			/// value type, so the clone can be changed independently.
			/// </summary>
			public object Clone() { return MemberwiseClone(); }

			public void Read(object obj)
			{
				// Copying is delegated to CDataDictionaryXpo with this object and the source;
				// PropertiesToSave is virtual, so a derived instance reports its longer list.
				DbCollection.CDataDictionaryXpo.Instance.ReadPropertiesToSave(this, obj);
			}

			public virtual string[] PropertiesToSave
			{
				get { return new string[] { "BaseFormatString" }; }
			}
		}

		public class CPersistentFormatStringComplex : CPersistentFormatString
		{
			public CPersistentFormatStringComplex(DraroVel.Formats.CFormatStringComplex format)
				: base(format)
			{
				// Reruns the base step and adds the selected index and custom flag; without this
				// call those two fields would stay at 0 and false.
				ResetFrom(format);
			}

			private int FormatStringSelectedIndex_;
			public int FormatStringSelectedIndex { get { return FormatStringSelectedIndex_; } set { FormatStringSelectedIndex_ = value; } }

			private bool IsCustom_;
			public bool IsCustom { get { return IsCustom_; } set { IsCustom_ = value; } }

			public void ApplyTo(DraroVel.Formats.CFormatStringComplex format)
			{
				base.ApplyTo(format);
				// A negative index leaves the format's selection untouched, which happens whenever
				// ResetFrom stored a negative IndexOf result.
				if (FormatStringSelectedIndex >= 0)
					format.FormatStringSelected = (DraroVel.Formats.CFormatString)format.FormatStrings[FormatStringSelectedIndex];
				format.IsCustom = IsCustom;
			}

			public void ResetFrom(DraroVel.Formats.CFormatStringComplex format)
			{
				base.ResetFrom(format);
				FormatStringSelectedIndex = format.FormatStrings.IndexOf(format.FormatStringSelected);
				IsCustom = format.IsCustom;
			}

			public override string[] PropertiesToSave
			{
				get
				{
					// Extends the base list, so a complex format saves three names, and a number
					// format, which adds three more below, saves six.
					List<string> Result = new List<string>(base.PropertiesToSave);
					Result.Add("FormatStringSelectedIndex");
					Result.Add("IsCustom");
					return Result.ToArray();
				}
			}
		}

		public class CPersistentFormatStringNumber : CPersistentFormatStringComplex
		{
			public CPersistentFormatStringNumber(DraroVel.Formats.CFormatStringNumber format)
				: base(format)
			{
				// Follows the same pattern as the complex constructor: it reloads every level so
				// that the digit settings are filled as well.
				ResetFrom(format);
			}

			private bool UseDecimalDigitsFormat_;
			public bool UseDecimalDigitsFormat { get { return UseDecimalDigitsFormat_; } set { UseDecimalDigitsFormat_ = value; } }

			private string FormatStringNumber_;
			public string FormatStringNumber { get { return FormatStringNumber_; } set { FormatStringNumber_ = value; } }

			private int DecimalDigits_;
			public int DecimalDigits { get { return DecimalDigits_; } set { DecimalDigits_ = value; } }

			public void ApplyTo(DraroVel.Formats.CFormatStringNumber format)
			{
				base.ApplyTo(format);
				format.UseDecimalDigitsFormat = UseDecimalDigitsFormat;
				format.FormatStringNumber = FormatStringNumber;
				format.DecimalDigits = DecimalDigits;
			}

			public void ResetFrom(DraroVel.Formats.CFormatStringNumber format)
			{
				base.ResetFrom(format);
				UseDecimalDigitsFormat = format.UseDecimalDigitsFormat;
				FormatStringNumber = format.FormatStringNumber;
				DecimalDigits = format.DecimalDigits;
			}

			public override string[] PropertiesToSave
			{
				get
				{
					List<string> Result = new List<string>(base.PropertiesToSave);
					Result.Add("UseDecimalDigitsFormat");
					Result.Add("FormatStringNumber");
					Result.Add("DecimalDigits");
					return Result.ToArray();
				}
			}
		}
	}

	public class CDebugSettings
	{
		/// <summary>
		/// Created through the private constructor on the first access to Instance, then reused.
		/// </summary>
		static CDebugSettings Instance_;
		private CDebugSettings() { }
		public static CDebugSettings Instance
		{
			get
			{
				if (Instance_ == null)
					Instance_ = new CDebugSettings();
				return Instance_;
			}
		}

		public bool UseMissingMarketObjectFactory
		{
			get
			{
				// These settings live on App.Db and its market service, and only
				// EnableVisualStyles keeps state in this class.
				return App.Db.MarketService.UseMissingMarketObjectFactory;
			}
			set
			{
				App.Db.MarketService.UseMissingMarketObjectFactory = value;
			}
		}
		public enmMarketServiceType MarketServiceType
		{
			get
			{
				return App.Db.MarketServiceType;
			}
			set
			{
				App.Db.MarketServiceType = value;
			}
		}

		public int MarketObjectsExcelUpdateInterval
		{
			get { return CObjectsSaverSmart.TimerIntervalDefault; }
			// Reads and writes a static value on CObjectsSaverSmart.
			set { CObjectsSaverSmart.TimerIntervalDefault = value; }
		}

		bool EnableVisualStyles_ = false;
		public bool EnableVisualStyles
		{
			get { return EnableVisualStyles_; }
			set
			{
				// Acts as a one-way switch: the first true enables visual styles for the
				// application, later trues do nothing, and false is ignored, so the getter never
				// goes back to false.
				if (value && !EnableVisualStyles_)
				{
					EnableVisualStyles_ = value;
					if (value)
						System.Windows.Forms.Application.EnableVisualStyles();
				}
			}
		}

		public bool UseCoolControls
		{
			get { return DraroVel.CFormsFactory.Instance.DoChangeControls; }
			set { DraroVel.CFormsFactory.Instance.DoChangeControls = value; }
		}

		public bool UseInvokeInTables
		{
			get { return DraroVel.Table.CTable.UseInvoke; }
			set { DraroVel.Table.CTable.UseInvoke = value; }
		}
	}
}

namespace ImportMarketData.Support
{
	public abstract class CRbcWebSupport
	{
		public const string ErrorMessage = "Could not download data from the Internet. You may need to check your proxy server settings in 'PLaNETa Settings' window.";

		/// <summary>
		/// A null cache and an empty one both count as free, so after a failed or empty download
		/// the next call tries again.
		/// </summary>
		public static bool SourcesCacheIsFree { get { return (Sources_ == null || Sources_.Count == 0); } }

		public static List<ImportMarketData.Parsers.CDropDownListItem> Sources(System.Net.WebProxy proxy)
		{
			if (SourcesCacheIsFree)
			{
				// The cache is replaced with an empty list before downloading, so a failure leaves
				// the caller an empty list rather than null.
				Sources_ = new List<ImportMarketData.Parsers.CDropDownListItem>();
				try
				{
					ImportMarketData.WebQueries.CCustomQuery query = new ImportMarketData.WebQueries.CCustomQuery("http://export.rbc.ru");
					query.Proxy = proxy;
					byte[] output = query.Download();
					ImportMarketData.Parsers.CRbcSourcesParser parser = new ImportMarketData.Parsers.CRbcSourcesParser();
					Sources_.AddRange(parser.Parse(output));
					if (Sources_.Count == 0)
						throw new Exception("Invalid downloading result from http://export.rbc.ru. Source list is empty.");
				}
				catch (Exception e)
				{
					DraroVel.CGui.MessageBox(null, e, ErrorMessage, true);
					DraroVel.CGui.Exception(e);
				}
			}
			return Sources_;
		}

		private static List<ImportMarketData.Parsers.CDropDownListItem> Sources_;
		private static Dictionary<string, List<ImportMarketData.Parsers.CDropDownListItem>> Tickers_;
		public static Dictionary<string, List<ImportMarketData.Parsers.CDropDownListItem>> Tickers
		{
			get
			{
				if (Tickers_ == null)
					Tickers_ = new Dictionary<string, List<ImportMarketData.Parsers.CDropDownListItem>>();
				return Tickers_;
			}
		}
		public static List<ImportMarketData.Parsers.CDropDownListItem> GetTickers(ImportMarketData.Parsers.CDropDownListItem source, System.Net.WebProxy proxy)
		{
			List<ImportMarketData.Parsers.CDropDownListItem> tickers = null;
			// Tickers are cached per source value, and only non-empty lists are stored, so a
			// failed source is downloaded again on the next request while the caller gets the
			// empty list.
			if (Tickers.ContainsKey(source.Value))
				tickers = Tickers[source.Value];
			else
			{
				tickers = new List<ImportMarketData.Parsers.CDropDownListItem>();
				try
				{
					ImportMarketData.WebQueries.CRbcTickersWebQuery query = new ImportMarketData.WebQueries.CRbcTickersWebQuery(source.Value);
					query.Proxy = proxy;
					byte[] output = query.Download();
					ImportMarketData.Parsers.CRbcTickersParser parser = new ImportMarketData.Parsers.CRbcTickersParser();
					tickers.AddRange(parser.Parse(output));
					if (tickers.Count > 0)
						Tickers.Add(source.Value, tickers);
					else
						throw new Exception("Invalid downloading result from http://export.rbc.ru. Tickers list is empty.");
				}
				catch (Exception e)
				{
					DraroVel.CGui.MessageBox(null, e, ErrorMessage, true);
					DraroVel.CGui.Exception(e);
				}
			}
			return tickers;
		}
	}
}
