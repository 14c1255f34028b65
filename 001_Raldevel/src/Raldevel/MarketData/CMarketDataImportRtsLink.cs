/*
 * Import link for futures prices that stores a ticker and builds a futures web query for a date
 * range from it. The ticker is the link's only argument, and it is reset to the base default
 * whenever the market key is set. In the property editor the ticker is shown and the market object
 * type is locked.
 */
using System;
using DevExpress.Xpo;

namespace Raldevel.MarketData
{
    /// <summary>
    /// Persistence attributes map this class to its own table.
    /// </summary>
    [
        DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclared),
        MapInheritance(MapInheritanceType.OwnTable)
    ]
    public class CMarketDataImportRtsLink : CMarketDataImportLink, Settings.IPropertiesInfo
    {
        /// <summary>
        /// Only the parameterless constructor sets the object type; the session constructor leaves
        /// it to the base.
        /// </summary>
        public CMarketDataImportRtsLink() : base() { MarketObjectType = enmMarketObjectType.FuturesPrice; }
        public CMarketDataImportRtsLink(Session session) : base(session) { }

        public override void AfterSetMarketUniversalKey()
        {
            Ticker = DefaultTicker;
        }

        public const string TypeName = "RTS";
        public override string Name { get { return TypeName; } }

        public override string Arguments
        {
            get { return Ticker; }
        }
        /// <summary>
        /// Stored in the Argument1 column with room for 100 characters.
        /// </summary>
        [Persistent("Argument1"), Size(100)]
        string Ticker_;
        public string Ticker
        {
            get { return Ticker_; }
            set { Ticker_ = value; }
        }

        /// <summary>
        /// Fixed column indexes reported to the base: 0 for the date and 2 for the value.
        /// </summary>
        public override int DateColumnIndex
        {
            get { return 0; }
        }

        public override int ValueColumnIndex
        {
            get { return 2; }
        }

        public override ImportMarketData.WebQueries.CWebQuery GetQuery(DateTime dateFrom, DateTime dateTill)
        {
            ImportMarketData.WebQueries.CRtsFuturesWebQuery query = new ImportMarketData.WebQueries.CRtsFuturesWebQuery();
            query.FuturesCode = Ticker;
            query.DateFrom = dateFrom;
            query.DateTill = dateTill;

            return query;
        }

        public override Settings.CPropertyInfoCollection PropertiesInfo
        {
            get
            {
                Settings.CPropertyInfoCollection info = base.PropertiesInfo;

                // Market object type editing is turned off, and Ticker is added as a string
                // property in the Main category.
                info.GetPropertyInfo("MarketObjectType").AllowEditing = false;
                info.Add("Ticker", "Ticker", "Open http://www.rts.ru/s187 to look at the full tickers list. Example: LKOH-12.09.", "Main", typeof(string), true);

                return info;
            }
        }
    }
}
