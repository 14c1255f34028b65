/*
 * Persists a Yahoo import link whose only argument is a ticker, and builds a daily Yahoo web query
 * from it for a date range. Imported CSV rows are split on commas, with the date read from column
 * 0 and the value from column 4.
 */
using System;
using DevExpress.Xpo;
using DbCollection;
using DbObjects;
using ImportMarketData.WebQueries;
using Settings;

namespace Raldevel.MarketData {
	/// <summary>
	/// Stored in the parent class's table; only members marked Persistent are mapped.
	/// </summary>
	[
	MapInheritance(MapInheritanceType.ParentTable),
	DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent)
	]
	public class CMarketDataImportYahooLink : CMarketDataImportLink, IPropertiesInfo {
		public const string TypeName = "Yahoo";
		/// <summary>
		/// The ticker is kept in the shared Argument1 column, limited to 100 characters.
		/// </summary>
		[Persistent("Argument1"), Size(100)]
		private string Quote_;

		public CMarketDataImportYahooLink() { }

		public CMarketDataImportYahooLink(Session session)
			: base(session) { }

		public override void AfterSetMarketUniversalKey() {
			// Each time the universal key is set, the ticker is reset to DefaultTicker,
			// overwriting any earlier value.
			Quote = DefaultTicker;
		}

		public override string Name {
			get { return TypeName; }
		}

		public override string Arguments {
			get { return Quote; }
		}

		public override int DateColumnIndex {
			get { return 0; }
		}

		public override int ValueColumnIndex {
			get { return 4; }
		}

		public override string CsvDelimiter {
			get { return ","; }
		}

		public string Quote {
			get { return Quote_; }
			set { Quote_ = value; }
		}

		public override CWebQuery GetQuery(System.DateTime dateFrom, System.DateTime dateTill) {
			var query = new CYahooQuery();
			query.Quote = Quote;
			query.DateFrom = dateFrom;
			query.DateTill = dateTill;
			query.PeriodicityType = YahooPeriodicityTypes.Daily;
			return query;
		}

		public override CPropertyInfoCollection PropertiesInfo {
			get {
				CPropertyInfoCollection result = base.PropertiesInfo;
				result.Add("Quote", "Ticker",
					"Open http://finance.yahoo.com/ to search ticker values. Example: MSFT.",
					"Main", typeof(string), true);
				return result;
			}
		}
	}
}
