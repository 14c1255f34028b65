/*
 * Keeps the monitoring-date schedule of a path-dependent option and turns stored prices on those
 * dates into a cash settlement. The monitoring dates come from one of two sources, chosen by
 * UseStandardMonitoringDates: a schedule generated from first date, last date and frequency, or a
 * persisted custom list. Either source is exposed through MonitoringDates and then
 * SortedMonitoringDates. DefaultCsPayment loads prices for the sorted dates and hands the series
 * to the subclass's PdoPayoff, which SetupPdoPayoff fills with the option terms. Exercise and
 * UndoExercise set or clear CsPayment and DateExercise and then save the trade.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using static BaseClasses.Functions;
using CovariancesCalculation.TimeSeries;
using DbCollection;
using DevExpress.Xpo;
using Raldevel;
using Raldevel.Curves;
using Raldevel.Trades;
using Settings;
using StructuredProducts;
using DraroVel;
using DraroVel.Validation;
#endregion

namespace Trades
{
	/// <summary>
	/// Base for options whose payoff depends on the price path of the underlying.
	/// </summary>
	[DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent)]
	[MapInheritance(MapInheritanceType.ParentTable)]
	public abstract class CTradePathDependentOption : CTradeOption
	{
		#region Members

		[Persistent("UseStandardMonitoringDates")]
		private bool UseStandardMonitoringDates_;

		[Persistent("FirstMonitoringDate")]
		private DateTime FirstMonitoringDate_;

		[Persistent("LastMonitoringDate")]
		private DateTime LastMonitoringDate_;

		[Persistent("MonitoringFrequency")]
		private int MonitoringFrequency_;

		/// <summary>
		/// Aggregated, so the custom date objects are owned by and persisted with this trade.
		/// </summary>
		[Persistent("CustomMonitoringDatesId")]
		[Aggregated]
		private DbCollection.CXpoCollection CustomMonitoringDates_;

		/// <summary>
		/// A separate static from the parent's cache, built once and shared by every instance of
		/// every subclass.
		/// </summary>
		private static ListDictionary Constraints_;

		#endregion

		#region Methods

		#region PdoPayoff
		/// <summary>
		/// 
		/// </summary>
		public abstract CPathDependentOptionPayoff PdoPayoff { get; }
		#endregion

		/// <summary>
		/// 
		/// </summary>
		public CTradePathDependentOption()
		{
		}
		
		/// <summary>
		/// 
		/// </summary>
		public override System.Collections.ICollection Flows(DateTime date)
		{
			// These trades hand callers null instead of a flow collection.
			return null;
		}

		/// <summary>
		/// 
		/// </summary>
		public override double PriceFxRate
		{
			// The rate between the strike currency, which is CurrencyPrice, and the asset's own
			// pricing currency.
			get
			{
				// Get result
				double result = GetPriceFxRate(CurrencyStrike, Asset.CurrencyPricing);

				// Return result
				return result;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public override bool IsSupportedInPositionCharts
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public override object ShownCsPayment
		{
			get
			{
				// The parent's IsExercised is true once DateExercise is not the null date, so the
				// payment is shown only after Exercise.
				return IsExercised() ? CsPayment : (object) "Not Exercised";
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public void Exercise()
		{
			// Validate operation
			App.Db.TradesService.ValidateOperation(this, enmTradesOperations.Exercise);

			// Save settlement payment and exercise date
			CsPayment = DefaultCsPayment;
			// Setting DateExercise is what makes IsExercised() return true and can move DateClose
			// earlier for American options.
			DateExercise = DateTime.Now;

			// Save
			App.Db.TradesService.SaveToDb(this);
		}

		/// <summary>
		/// 
		/// </summary>
		public void UndoExercise()
		{
			// Validate operation
			App.Db.TradesService.ValidateOperation(this, enmTradesOperations.UndoExercise);

			// Save settlement payment and exercise date
			CsPayment = 0.0;
			// Restoring the null date makes IsExercised() false again.
			DateExercise = CNullObjects.Instance.NullDate;

			// Save
			App.Db.TradesService.SaveToDb(this);
		}

		/// <summary>
		/// 
		/// </summary>
		public double DefaultCsPayment
		{
			get
			{
				// Extract monitoring dates into a market data key
				CMarketDataKeys keys = new CMarketDataKeys();
				foreach (DateTime monitoringDate in SortedMonitoringDates)
				{
					DateTime dateTime = monitoringDate;
					// All keys are gathered first so the prices can be loaded in one GetMarketData
					// call.
					keys.Add(CMarketObjectKey.Factory.CreatePriceKey(Asset.Id, dateTime, false, CDefaultValues.Instance.DefaultDataset.Id));
				}

				// Load from db into a market data object
				CMarketData monitoringData = App.Db.MarketService.GetMarketData(keys);

				// Create time series
				CTimeSeries series = new CTimeSeries();
				foreach (DateTime monitoringDate in SortedMonitoringDates)
				{
					DateTime dateTime = monitoringDate;
					CMarketObjectKey key = CMarketObjectKey.Factory.CreatePriceKey(Asset.Id, dateTime, false, CDefaultValues.Instance.DefaultDataset.Id);
					// A monitoring date with no stored price is filled with the strike. For
					// example, with three dates where the second has no price, the series becomes
					// price1, Strike, price3.
					double price = monitoringData.Dictionary.Contains(key) ? monitoringData.GetMarketObject(key).Middle : Strike;

					series.Add(dateTime, price);
				}

				// Calculate payoff
				CPathDependentOptionPayoff payoff = PdoPayoff;
				// The sorted dates give the payoff a chronological series.
				double result = payoff.GetPayoff(series);

				// Return result
				return result;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		protected void SetupPdoPayoff(CPathDependentOptionPayoff payoff)
		{
			// Subclasses call this when building PdoPayoff so that the payoff sees the trade's
			// current terms and the sorted dates.
			payoff.IsCall = IsCall;
			payoff.Strike = Strike;
			payoff.DateExpiry = DateExpiry;
			payoff.MonitoringDates = SortedMonitoringDates;
		}
		
		#region DateTradeDate

		/// <summary>
		/// 
		/// </summary>
		public DateTime DateTradeDate
		{
			get
			{
				// Drops the time of day so that date-only constraints pass on the trade day. For
				// example, a 14:30 trade still satisfies DateTradeDate <= a FirstMonitoringDate at
				// midnight of that day.
				return DateTrade.Date;
			}
		}
		
		#endregion

		#region UseStandardMonitoringDates

		/// <summary>
		/// 
		/// </summary>
		public bool UseStandardMonitoringDates
		{
			get
			{
				return UseStandardMonitoringDates_;
			}
			set
			{
				// When switching from standard to custom with an empty custom list, the standard
				// schedule is copied in first. This keeps the list from being empty, which
				// constraint 6 would reject.
				if (UseStandardMonitoringDates_ && !value && CustomMonitoringDates.Count == 0) CustomMonitoringDates.AddRange(StandardMonitoringDates);
				UseStandardMonitoringDates_ = value;
			}
		}
		
		#endregion
		
		#region FirstMonitoringDate

		/// <summary>
		/// 
		/// </summary>
		public DateTime FirstMonitoringDate
		{
			get
			{
				return FirstMonitoringDate_;
			}
			set
			{
				// Values before the trade's day are ignored without error, and the previous value
				// is kept.
				if (value >= DateTrade.Date) FirstMonitoringDate_ = value;
			}
		}

		#endregion

		#region LastMonitoringDate

		/// <summary>
		/// 
		/// </summary>
		public DateTime LastMonitoringDate
		{
			get
			{
				return LastMonitoringDate_;
			}
			set
			{
				// Values later than DateExpiry, including its time of day, are ignored.
				if (value <= DateExpiry) LastMonitoringDate_ = value;
			}
		}

		#endregion

		#region MonitoringFrequency
		
		/// <summary>
		/// 
		/// </summary>
		public int MonitoringFrequency
		{
			get
			{
				return MonitoringFrequency_;
			}
			set
			{
				// Zero or negative frequencies are ignored.
				if (value > 0) MonitoringFrequency_ = value;
			}
		}

		#endregion
		
		/// <summary>
		/// 
		/// </summary>
		public IList StandardMonitoringDates
		{
			// A fresh list is built on each read, so the schedule always follows the current first
			// date, last date and frequency.
			get
			{
				// Declare result
				ArrayList result = new ArrayList();

				// Get frequency and calendar
				int freq = MonitoringFrequency;
				// Both the workday rolling and the stepping use the default calendar.
				DbObjects.CCalendar calendar = CDefaultValues.Instance.DefaultCalendar;

				// Get start date
				DateTime startDate = calendar.FirstWorkday(FirstMonitoringDate).Date;

				// Step through the workdays
				for (DateTime d = startDate; d <= LastMonitoringDate; d = calendar.NextWorkday(d, freq))
				{
					// The loop advances by the calendar's NextWorkday with MonitoringFrequency as
					// its step and stops once past LastMonitoringDate. If LastMonitoringDate falls
					// before the rolled start date, the list is empty.
					DateTime dateTime = d;

					// Add monitoring date
					result.Add(new CXpoDateTime(dateTime));
				}

				// Return result
				return result;
			}
		}
		
		/// <summary>
		/// 
		/// </summary>
		public CXpoCollection CustomMonitoringDates
		{
			get
			{
				// Created lazily, so callers never receive null.
				if (CustomMonitoringDates_ == null)	CustomMonitoringDates_ = new CXpoCollection();
				return CustomMonitoringDates_;
			}
			set
			{
				CustomMonitoringDates_ = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public IList MonitoringDates
		{
			get
			{
				// Standard dates are a computed, unsaved list. Custom dates are the persisted
				// collection.
				return UseStandardMonitoringDates ? StandardMonitoringDates : CustomMonitoringDates.List;
			}
		}

		#region MonitoringDatesCount

		/// <summary>
		/// 
		/// </summary>
		public int MonitoringDatesCount
		{
			get
			{
				return MonitoringDates.Count;
			}
		}

		#endregion

		/// <summary>
		/// 
		/// </summary>
		public List<DateTime> SortedMonitoringDates
		{
			get
			{
				// A new list on each call, so callers may sort or change it without touching the
				// stored dates.
				List<DateTime> result = new List<DateTime>(CXpoDateTime.GetDateTimeCollection(MonitoringDates));
				result.Sort();
				return result;
			}
		}

		#region MinMonitoringDate

		/// <summary>
		/// 
		/// </summary>
		public DateTime MinMonitoringDate
		{
			// Read by constraint 4 to check that no monitoring date precedes the trade day.
			get
			{
				// Get result
				DateTime result = GetMinimumCollectionValue(CXpoDateTime.GetDateTimeCollection(MonitoringDates));

				// Return result
				return result;
			}
		}
		
		#endregion

		#region MaxMonitoringDate

		/// <summary>
		/// 
		/// </summary>
		public DateTime MaxMonitoringDate
		{
			// Read by constraint 5 to check that no monitoring date falls after expiry.
			get
			{
				// Get result
				DateTime result = GetMaximumCollectionValue(CXpoDateTime.GetDateTimeCollection(MonitoringDates));

				// Return result
				return result;
			}
		}
		
		#endregion

		/// <summary>
		/// 
		/// </summary>
		public bool DbContainPricesInAllMonitoringDates
		{
			// True only when every sorted monitoring date has a stored price, the case in which
			// DefaultCsPayment needs no strike fallback.
			get
			{
				// Declare keys
				CMarketDataKeys keys = new CMarketDataKeys();

				// Add all dates
				foreach (DateTime date in SortedMonitoringDates) keys.Add(CMarketObjectKey.Factory.CreatePriceKey(Asset.Id, date, false, CDefaultValues.Instance.DefaultDataset.Id));

				// Get data
				CMarketData data = App.Db.MarketService.GetMarketData(keys);

				// Return result
				return data.GetMissingKeys(keys).Collection.Count == 0;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public override string ToString()
		{
			// Get result
			string result = @"{1}{0}{2}{0}{3}{0}Quantity {4}{0}Price {5}{0}Trade {6}{0}Expiry {7}";
			
			// Index 0 is the separator repeated between fields, which gives output such as "Id |
			// Description | Buy | Quantity 100 | Price ... | Trade ... | Expiry ...".
			object[] arguments = new object[8];
			arguments[0] = " | ";
			arguments[1] = Id;
			arguments[2] = Description;
			arguments[3] = BuySellString;
			arguments[4] = Quantity;
			arguments[5] = Price;
			arguments[6] = DateTrade;
			arguments[7] = DateExpiry;
			result = string.Format(result, arguments);

			// Return result
			return result;
		}

		/// <summary>
		/// 
		/// </summary>
		public override object Clone()
		{
			//Clone all but monitoring dates
			CTradePathDependentOption clone = (CTradePathDependentOption)base.Clone();
		
			//Overwrite custom dates date with clone copy of date
			clone.CustomMonitoringDates = (CXpoCollection)CustomMonitoringDates.Clone();
			// Return result
			return clone;
		}

		/// <summary>
		/// 
		/// </summary>
		public override System.Collections.IDictionary Constraints
		{
			get
			{
				// Use default code for first initialization
				if (Constraints_ == null)
				{
					// Declare new dictionary
					Constraints_ = new ListDictionary();

					// Add specific members
					Constraints_.Add(1, new CConstraintComparer("DateTradeDate", CTradePathDependentOption.enmTradePathDependentOptionProperties.DateExpiry, enmOperators.LessEqual));
					// Compares against DateTradeDate rather than DateTrade, so a monitoring date
					// at midnight of the trade day is allowed.
					Constraints_.Add(2, new CConstraintComparer("DateTradeDate", CTradePathDependentOption.enmTradePathDependentOptionProperties.FirstMonitoringDate, enmOperators.LessEqual));
					// The configured end of the schedule may not pass expiry.
					Constraints_.Add(3, new CConstraintComparer(CTradePathDependentOption.enmTradePathDependentOptionProperties.LastMonitoringDate, CTradePathDependentOption.enmTradePathDependentOptionProperties.DateExpiry, enmOperators.LessEqual));
					// The remaining rules check the actual dates in use, so they also cover custom
					// lists.
					Constraints_.Add(4, new CConstraintComparer("DateTradeDate", "MinMonitoringDate", enmOperators.LessEqual));
					Constraints_.Add(5, new CConstraintComparer("MaxMonitoringDate", CTradePathDependentOption.enmTradePathDependentOptionProperties.DateExpiry, enmOperators.LessEqual));
					// At least one monitoring date is required.
					Constraints_.Add(6, new CConstraintComparer("MonitoringDatesCount", 1, enmOperators.GreaterEqual));
				}

				// Return result
				return Constraints_;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public override CPropertyInfoCollection PropertiesInfo
		{
			get
			{
				// The parent returns a fresh clone on each read, so the additions below do not
				// build up across calls.
				CPropertyInfoCollection result = base.PropertiesInfo;

				result.Add("MinMonitoringDate", "Minimum Monitoring Date", "","", typeof(DateTime), false);
				result.Add("MaxMonitoringDate", "Maximum Monitoring Date", "", "", typeof(DateTime), false);
				result.Add("FirstMonitoringDate", "First Monitoring Date", "", "", typeof(DateTime), false);
				result.Add("LastMonitoringDate", "Last Monitoring Date", "", "", typeof(DateTime), false);
				result.Add("MonitoringDatesCount", "Monitoring Dates Count", "", "", typeof(int), false);
				result.Add("DateTradeDate", "Trade Date", "", "", typeof(DateTime), false);

				return result;
			}
		}
		#endregion

		#region enmTradePathDependentOptionProperties

		/// <summary>        
		/// 
		/// </summary>
		public class enmTradePathDependentOptionProperties : enmTradeOptionProperties
		{
			#region Properties

			/// <summary>
			/// 
			/// </summary>
			public static new string[] GetValues()
			{
				// Get values and return them
				return ReflectionFunctions.GetStringEnumValues(typeof(enmTradePathDependentOptionProperties));
			}

			#endregion
			#region Members

			/// <summary>
			/// 
			/// </summary>
			public static string UseStandardMonitoringDates = "UseStandardMonitoringDates";

			/// <summary>
			/// 
			/// </summary>
			public static string FirstMonitoringDate = "FirstMonitoringDate";

			/// <summary>
			/// 
			/// </summary>
			public static string LastMonitoringDate = "LastMonitoringDate";


			/// <summary>
			/// 
			/// </summary>
			public static string MonitoringFrequency = "MonitoringFrequency";

			#endregion
		}
		#endregion
	}
}
