/*
 * Central data-access point: it builds persistent collections per object type on demand, loads
 * their contents into in-memory dictionaries and caches, and composes the market-data service from
 * several sources. LoadCaches has to run before the caches and the possible-values lookups return
 * anything, because the cache dictionaries start empty. A separate read-only trades session is
 * shared by all the Trades* collections, while the other collections are built without a session
 * argument. It also runs raw SQL over the shared connection, recording the last command text, and
 * can rewrite the assembly names in the XPObjectType table.
 */
using System;
using System.Collections;
using System.Data;
using System.Reflection;
using System.Xml.Serialization;

using DataDictionaryValue = DbCollection.CDataDictionaryValueXpo;

using DraroVel;

using Settings;

using BaseClasses;

using Raldevel.Trades;
using Raldevel.MarketData;

using OperationProgress;

using Log;

namespace Raldevel
{
	public class CDb
	{
		// Members
		private DbCollection.CDataCollectionBase AssetsDb_;
		private DbCollection.CDataCollectionBase PortfoliosDb_;
		private DbCollection.CDataCollectionBase CtptsDb_;
		private DbCollection.CDataCollectionBase TradersDb_;
		private DbCollection.CDataCollectionBase DatasetsDb_;
		
		/// <summary>
		/// The editable trades collection is built without an explicit session, while the read-only
		/// one is given a fresh session from the database singleton.
		/// </summary>
		private DbCollection.CDataCollectionBase EditableTradesDb_;
		private DbCollection.CDataCollectionBase ReadOnlyTradesDb_;

		private DbCollection.CDataCollectionBase AssetInflowOutflowsDb_;
		private DbCollection.CDataCollectionBase MarginCallsDb_;

		private DbCollection.CDataCollectionBase FuturesExchangesDb_;
		private DbCollection.CDataCollectionBase FuturesContractsDb_;
		private DbCollection.CDataCollectionBase ExchangeOptionContractsDb_;
		private DbCollection.CDataCollectionBase FuturesPricesDb_;
		private DbCollection.CDataCollectionBase CalendarsDb_;

		/// <summary>
		/// Lookup collections bound to the read-only trades session; see the Trades* properties.
		/// </summary>
		private DbCollection.CDataCollectionBase TradesAssetsDb_;
		private DbCollection.CDataCollectionBase TradesPortfoliosDb_;
		private DbCollection.CDataCollectionBase TradesCtptsDb_;
		private DbCollection.CDataCollectionBase TradesTradersDb_;
		private DbCollection.CDataCollectionBase TradesFuturesExchangesDb_;
		private DbCollection.CDataCollectionBase TradesFuturesContractsDb_;
		private DbCollection.CDataCollectionBase TradesExchangeOptionContractsDb_;

		/// <summary>
		/// Created eagerly and replaceable through the Adrs property, unlike the other object
		/// wrappers below, which have getters only.
		/// </summary>
		private DbObjects.CAdrs Adrs_ = new DbObjects.CAdrs();

		/// <summary>
		/// These wrappers exist from construction but stay unfilled until LoadCaches assigns their
		/// Dictionary.
		/// </summary>
		private DbObjects.CAssets Assets_ = new DbObjects.CAssets();
		private DbObjects.CCtpts Ctpts_ = new DbObjects.CCtpts();
		private DbObjects.CPortfolios Portfolios_ = new DbObjects.CPortfolios();
		private DbObjects.CTraders Traders_ = new DbObjects.CTraders();
		private DbObjects.CDatasets Datasets_ = new DbObjects.CDatasets();

		private DbObjects.CMarginCalls MarginCalls_;
		/// <summary>
		/// Start as empty tables, so lookups before LoadCaches see no entries. LoadCaches replaces
		/// each object rather than filling it.
		/// </summary>
		private IDictionary FuturesExchangesCache_ = new Hashtable();
		private IDictionary FuturesContractsCache_ = new Hashtable();
		private IDictionary ExchangeOptionContractsCache_ = new Hashtable();
		private IDictionary CalendarsCache_ = new Hashtable();
		private CFxRatesService FxRates_;
		private CCachesPlAccess Caches_;
		private CTradesService TradesService_;

		private CMarketServiceBase MarketService_;
		/// <summary>
		/// Selects the source for price, percent, volatility and FX rate data; changing it through
		/// the property discards the built MarketService.
		/// </summary>
		private enmMarketServiceType MarketServiceType_ = enmMarketServiceType.Xpo;
		private CEndOfDay EndOfDay_;
		/// <summary>
		/// Empty until the first Execute or QueryDataReader call.
		/// </summary>
		private string LastCommandText_ = "";
		private CLog AuditLog_;

		/// <summary>
		/// Audit is off by default; SetEnabled checks LogWritersCollection_ to decide whether
		/// writers need setting up.
		/// </summary>
		private bool EnableAudit_ = false;
		private int LogWritersDelay_ = 5000;
		private ArrayList LogWritersCollection_ = new ArrayList();

		public event System.EventHandler CachesLoaded;		


		/// <summary>
		/// Each CDb that is created adds its own handler to the global CMembersInfoFactory event.
		/// </summary>
		public CDb()
		{
			Subscribe();
		}

		/// <summary>
		/// Exceptions thrown by subscribers are caught and passed to CGui.Exception, so a failing
		/// handler does not propagate out of LoadCaches.
		/// </summary>
		private void OnCachesLoaded()
		{
			try
			{
				if (CachesLoaded != null)
					CachesLoaded(this, EventArgs.Empty);
			}
			catch (Exception e)
			{
				CGui.Exception(e);
			}
		}

		/// <summary>
		/// Loads everything in a fixed order and advances the progress counter by 80 in total (six
		/// steps of 10 and one of 20), so a counter that starts at 20 ends at 100. If a load
		/// throws, the later steps and the CachesLoaded event are skipped, while the caches already
		/// loaded keep their new contents.
		/// </summary>
		public void LoadCaches(COperationProgress op)
		{
			op.CompleteCount += 10;
			op.ActivityDescription = "Loading Assets...";
			IDictionary assets = AssetsDb.GetAllDictionary();
			this.Assets.Dictionary = assets;

			op.CompleteCount += 10;
			op.ActivityDescription = "Loading Portfolios...";
			IDictionary portfolios = PortfoliosDb.GetAllDictionary();
			this.Portfolios.Dictionary = portfolios;

			op.CompleteCount += 10;
			op.ActivityDescription = "Loading Ctpts...";
			IDictionary ctpts = CtptsDb.GetAllDictionary();
			this.Ctpts.Dictionary = ctpts;

			op.CompleteCount += 10;
			op.ActivityDescription = "Loading Datasets...";
			IDictionary datasets = DatasetsDb.GetAllDictionary();
			this.Datasets.Dictionary = datasets;

			op.CompleteCount += 10;
			op.ActivityDescription = "Loading Traders...";
			IDictionary traders = TradersDb.GetAllDictionary();
			this.Traders.Dictionary = traders;

			op.CompleteCount += 10;
			op.ActivityDescription = "Loading Margin Calls...";
			this.LoadMarginCallsCache();

			// The four lookup caches are replaced by fresh dictionaries. Current market data is
			// then loaded through MarketService, which is built at this point if nothing has read
			// it before.
			op.CompleteCount += 20;
			op.ActivityDescription = "Loading Caches...";
			this.FuturesExchangesCache_ = this.FuturesExchangesDb.GetAllDictionary();
			this.FuturesContractsCache_ = this.FuturesContractsDb.GetAllDictionary();
			this.ExchangeOptionContractsCache_ = this.ExchangeOptionContractsDb.GetAllDictionary();
			this.CalendarsCache_ = this.CalendarsDb.GetAllDictionary();
			this.MarketService.CurrentMarketDataCache.LoadCurrentMarketData();

			// Trade-side lookups load after the main caches, and the event fires last, so
			// subscribers see every cache filled.
			LoadTradesCaches();

			OnCachesLoaded();
		}

		public void LoadMarginCallsCache()
		{
			// Replaces the margin-call list as a whole; MarginCalls creates its wrapper on first
			// access.
			IList collection = MarginCallsDb.GetAllList();
			MarginCalls.Collection = collection;
		}

		public void LoadTradesCaches()
		{
			// The returned dictionaries are discarded; each call runs a lookup collection against
			// the read-only trades session.
			TradesAssetsDb.GetAllDictionary();
			TradesPortfoliosDb.GetAllDictionary();
			TradesCtptsDb.GetAllDictionary();
			TradesTradersDb.GetAllDictionary();
			TradesFuturesExchangesDb.GetAllDictionary();
			TradesFuturesContractsDb.GetAllDictionary();
			TradesExchangeOptionContractsDb.GetAllDictionary();
		}

		/// <summary>
		/// Bound to the read-only trades session, so reading this first also creates
		/// ReadOnlyTradesDb. The cast relies on that collection being a CDataCollectionXpo, which
		/// it is as built here. The six properties that follow use the same pattern.
		/// </summary>
		public DbCollection.CDataCollectionBase TradesAssetsDb
		{
			get
			{
				if (TradesAssetsDb_ == null)
					TradesAssetsDb_ = new DbCollection.CDataCollectionXpo(typeof(DbObjects.CAsset), ((DbCollection.CDataCollectionXpo)ReadOnlyTradesDb).Session);
				return TradesAssetsDb_;
			}
		}

		public DbCollection.CDataCollectionBase TradesPortfoliosDb
		{
			get
			{
				if (TradesPortfoliosDb_ == null)
					TradesPortfoliosDb_ = new DbCollection.CDataCollectionXpo(typeof(DbObjects.CPortfolio), ((DbCollection.CDataCollectionXpo)ReadOnlyTradesDb).Session);
				return TradesPortfoliosDb_;
			}
		}

		public DbCollection.CDataCollectionBase TradesCtptsDb
		{
			get
			{
				if (TradesCtptsDb_ == null)
					TradesCtptsDb_ = new DbCollection.CDataCollectionXpo(typeof(DbObjects.CCtpt), ((DbCollection.CDataCollectionXpo)ReadOnlyTradesDb).Session);
				return TradesCtptsDb_;
			}
		}

		public DbCollection.CDataCollectionBase TradesTradersDb
		{
			get
			{
				if (TradesTradersDb_ == null)
					TradesTradersDb_ = new DbCollection.CDataCollectionXpo(typeof(DbObjects.CTrader), ((DbCollection.CDataCollectionXpo)ReadOnlyTradesDb).Session);
				return TradesTradersDb_;
			}
		}

		public DbCollection.CDataCollectionBase TradesFuturesExchangesDb
		{
			get
			{
				if (TradesFuturesExchangesDb_ == null)
					TradesFuturesExchangesDb_ = new DbCollection.CDataCollectionXpo(typeof(DbObjects.CFuturesExchange), ((DbCollection.CDataCollectionXpo)ReadOnlyTradesDb).Session);
				return TradesFuturesExchangesDb_;
			}
		}

		public DbCollection.CDataCollectionBase TradesFuturesContractsDb
		{
			get
			{
				if (TradesFuturesContractsDb_ == null)
					TradesFuturesContractsDb_ = new DbCollection.CDataCollectionXpo(typeof(DbObjects.CFuturesContract), ((DbCollection.CDataCollectionXpo)ReadOnlyTradesDb).Session);
				return TradesFuturesContractsDb_;
			}
		}

		public DbCollection.CDataCollectionBase TradesExchangeOptionContractsDb
		{
			get
			{
				if (TradesExchangeOptionContractsDb_ == null)
					TradesExchangeOptionContractsDb_ = new DbCollection.CDataCollectionXpo(typeof(DbObjects.CExchangeOptionContract), ((DbCollection.CDataCollectionXpo)ReadOnlyTradesDb).Session);
				return TradesExchangeOptionContractsDb_;
			}
		}



		/// <summary>
		/// Main-side collections are created on first read with only the object type. The same lazy
		/// pattern repeats for each collection property down to CalendarsDb.
		/// </summary>
		public DbCollection.CDataCollectionBase AssetsDb
		{
			get
			{
				if (AssetsDb_ == null)
					AssetsDb_ = new DbCollection.CDataCollectionXpo(typeof(DbObjects.CAsset));
				return AssetsDb_;
			}
		}

		public DbCollection.CDataCollectionBase PortfoliosDb
		{
			get
			{
				if (PortfoliosDb_ == null)
					PortfoliosDb_ = new DbCollection.CDataCollectionXpo(typeof(DbObjects.CPortfolio));
				return PortfoliosDb_;
			}
		}

		public DbCollection.CDataCollectionBase CtptsDb
		{
			get
			{
				if (CtptsDb_ == null)
					CtptsDb_ = new DbCollection.CDataCollectionXpo(typeof(DbObjects.CCtpt));
				return CtptsDb_;
			}
		}

		public DbCollection.CDataCollectionBase DatasetsDb
		{
			get
			{
				if (DatasetsDb_ == null)
					DatasetsDb_ = new DbCollection.CDataCollectionXpo(typeof(DbObjects.CDataset));
				return DatasetsDb_;
			}
		}

		public DbCollection.CDataCollectionBase TradersDb
		{
			get
			{
				if (TradersDb_ == null)
					TradersDb_ = new DbCollection.CDataCollectionXpo(typeof(DbObjects.CTrader));
				return TradersDb_;
			}
		}



		public DbCollection.CDataCollectionBase EditableTradesDb
		{
			get
			{
				if (EditableTradesDb_ == null)
					EditableTradesDb_ = new DbCollection.CDataCollectionXpo(typeof(Raldevel.Trades.CTrade));
				return EditableTradesDb_;
			}
		}

		public DbCollection.CDataCollectionBase ReadOnlyTradesDb
		{
			get
			{
				// A new session is taken from the database singleton once, on first read, and the
				// Trades* collections reuse it.
				if (ReadOnlyTradesDb_ == null)
					ReadOnlyTradesDb_ = new DbCollection.CDataCollectionXpo(typeof(Raldevel.Trades.CTrade), DbCollection.CDatabaseXpo.Instance.NewSession);
				return ReadOnlyTradesDb_;
			}
		}

		public DbCollection.CDataCollectionBase AssetInflowOutflowsDb
		{
			get
			{
				if (AssetInflowOutflowsDb_ == null)
					AssetInflowOutflowsDb_ = new DbCollection.CDataCollectionXpo(typeof(DbObjects.CAssetInflowOutflow));
				return AssetInflowOutflowsDb_;
			}
		}

		public DbCollection.CDataCollectionBase MarginCallsDb
		{
			get
			{
				if (MarginCallsDb_ == null)
					MarginCallsDb_ = new DbCollection.CDataCollectionXpo(typeof(DbObjects.CMarginCall));
				return MarginCallsDb_;
			}
		}

		public DbCollection.CDataCollectionBase FuturesExchangesDb
		{
			get
			{
				if (FuturesExchangesDb_ == null)
					FuturesExchangesDb_ = new DbCollection.CDataCollectionXpo(typeof(DbObjects.CFuturesExchange));
				return FuturesExchangesDb_;
			}
		}

		public DbCollection.CDataCollectionBase FuturesContractsDb
		{
			get
			{
				if (FuturesContractsDb_ == null)
					FuturesContractsDb_ = new DbCollection.CDataCollectionXpo(typeof(DbObjects.CFuturesContract));
				return FuturesContractsDb_;
			}
		}

		public DbCollection.CDataCollectionBase ExchangeOptionContractsDb
		{
			get
			{
				if (ExchangeOptionContractsDb_ == null)
					ExchangeOptionContractsDb_ = new DbCollection.CDataCollectionXpo(typeof(DbObjects.CExchangeOptionContract));
				return ExchangeOptionContractsDb_;
			}
		}

		public DbCollection.CDataCollectionBase FuturesPricesDb
		{
			get
			{
				if (FuturesPricesDb_ == null)
					FuturesPricesDb_ = new DbCollection.CDataCollectionXpo(typeof(Raldevel.MarketData.CFuturesPrice));
				return FuturesPricesDb_;
			}
		}

		public DbCollection.CDataCollectionBase CalendarsDb
		{
			get
			{
				if (CalendarsDb_ == null)
					CalendarsDb_ = new DbCollection.CDataCollectionXpo(typeof(DbObjects.CCalendarWithSpecialDays));
				return CalendarsDb_;
			}
		}



		public DbCollection.CDataDictionary DataDictionary
		{
			get
			{
				return DbCollection.CDataDictionaryXpo.Instance;
			}
		}

		public DbObjects.CAdrs Adrs
		{
			get
			{
				return Adrs_;
			}
			set
			{
				Adrs_ = value;
			}
		}

		public CTradesService TradesService
		{
			get
			{
				if (TradesService_ == null)
					TradesService_ = new CTradesService();

				return TradesService_;
			}
		}

		/// <summary>
		/// Built once and cached. A collection routes price, percent, volatility and FX rate
		/// requests to the service for the current MarketServiceType, and futures prices to the
		/// FuturesPricesDb collection. The whole collection is then wrapped in the time-in-dates
		/// logic service.
		/// </summary>
		public CMarketServiceBase MarketService
		{
			get
			{
				if (MarketService_ == null)
				{
					CMarketServicesCollection collection = new CMarketServicesCollection();
					collection.AddMarketService(CreateMarketService(MarketServiceType), 
						enmMarketObjectType.Price,
						enmMarketObjectType.Percent,
						enmMarketObjectType.Volatility,
						enmMarketObjectType.FxRate);

					collection.AddMarketService(new CMarketServiceDataCollectionXpo((DbCollection.CDataCollectionXpo)FuturesPricesDb), enmMarketObjectType.FuturesPrice);

					CMarketServiceWithTimeInDatesLogic service = new CMarketServiceWithTimeInDatesLogic(collection);
					MarketService_ = service;
				}

				return MarketService_;
			}
		}

		public enmMarketServiceType MarketServiceType
		{
			get
			{
				return MarketServiceType_;
			}
			set
			{
				MarketServiceType_ = value;
				// Only the service is dropped, so the next MarketService read rebuilds it.
				// EndOfDay keeps the instance it was created with.
				MarketService_ = null;
			}
		}

		/// <summary>
		/// Maps the enum value to a factory method; any value outside the three listed cases throws
		/// ArgumentException.
		/// </summary>
		private CMarketServiceBase CreateMarketService(enmMarketServiceType type)
		{
			CMarketServiceBase service = null;

			switch (type)
			{
				case enmMarketServiceType.DbCollection:
					service = CreateMarketServiceDbCollections();
					break;
				case enmMarketServiceType.Memory:
					service = CreateMarketServiceMemory();
					break;
				case enmMarketServiceType.Xpo:
					service = CreateMarketServiceXpo();
					break;
				default:
					throw new ArgumentException();
			}

			return service;
		}

		private CMarketServiceBase CreateMarketServiceDbCollections()
		{
			return null;
		}

		private CMarketServiceBase CreateMarketServiceXpo()
		{
			// Connects with the connection string from the application configuration.
			MarketData.XPO.CMarketServiceXPO service = new MarketData.XPO.CMarketServiceXPO(App.Config.XpoConnectionString);

			return service;
		}

		private CMarketServiceBase CreateMarketServiceMemory()
		{
			CMarketServiceMemory service = new CMarketServiceMemory();

			return service;
		}

		/// <summary>
		/// Created on first read around the MarketService current at that moment, and kept after
		/// that.
		/// </summary>
		public CEndOfDay EndOfDay
		{
			get
			{
				if (EndOfDay_ == null)
					EndOfDay_ = new CEndOfDay(MarketService);
				return EndOfDay_;
			}
		}

		public CPortfolioFactory PortfolioFactory
		{
			get
			{
				return CPortfolioFactory.Instance;
			}
		}

		public DbObjects.CAssets Assets
		{
			get
			{
				return Assets_;
			}
		}

		public DbObjects.CCtpts Ctpts
		{
			get
			{
				return Ctpts_;
			}
		}

		public DbObjects.CPortfolios Portfolios
		{
			get
			{
				return Portfolios_;
			}
		}

		public DbObjects.CDatasets Datasets
		{
			get
			{
				return Datasets_;
			}
		}

		public DbObjects.CTraders Traders
		{
			get
			{
				return Traders_;
			}
		}

		public DbObjects.CMarginCalls MarginCalls
		{
			get
			{
				if (MarginCalls_ == null)
					MarginCalls_ = new DbObjects.CMarginCalls();
				return MarginCalls_;
			}
		}

		public IDictionary FuturesExchangesCache
		{
			get
			{
				return FuturesExchangesCache_;
			}
		}

		public IDictionary FuturesContractsCache
		{
			get
			{
				return FuturesContractsCache_;
			}
		}

		public IDictionary ExchangeOptionContractsCache
		{
			get
			{
				return ExchangeOptionContractsCache_;
			}
		}

		public IDictionary CalendarsCache
		{
			get
			{
				return CalendarsCache_;
			}
		}

		public CFxRatesService FxRatesService
		{
			get
			{
				// Created on first read and reused.
				if (FxRates_ == null)
					FxRates_ = new CFxRatesService();

				return FxRates_;
			}
		}

		public CCachesPlAccess Caches
		{
			get
			{
				if (Caches_ == null)
					Caches_ = new CCachesPlAccess();

				return Caches_;
			}
		}

		/// <summary>
		/// Today's date with no time part, taken from the local clock on each read.
		/// </summary>
		public DateTime DateSystem
		{
			get
			{
				return DateTime.Today;
			}
		}

		/// <summary>
		/// Every query and command in this class runs on this shared connection from the database
		/// singleton.
		/// </summary>
		public IDbConnection Connection
		{
			get
			{
				return DbCollection.CDatabaseXpo.Instance.Connection;
			}
		}

		/// <summary>
		/// Convenience form: builds a command on the shared connection and hands it to the
		/// overload, which records the text and executes it. The caller receives the open reader.
		/// </summary>
		public IDataReader QueryDataReader(string sqlQuery)
		{
			IDbCommand command = Connection.CreateCommand();
			command.CommandText = sqlQuery;
			IDataReader r = QueryDataReader(command);

			return r;
		}

		public IDataReader QueryDataReader(IDbCommand command)
		{
			// Recorded before execution, so LastCommandText shows the failing statement when
			// ExecuteReader throws.
			LastCommandText_ = command.CommandText;
			
			// The connection is set again, so a command created elsewhere also runs on the shared
			// connection.
			command.Connection = Connection;
			IDataReader r = command.ExecuteReader();

			return r;
		}

		/// <summary>
		/// Same pattern as QueryDataReader, returning the affected-row count from ExecuteNonQuery.
		/// </summary>
		public int Execute(string sqlQuery)
		{
			IDbCommand command = Connection.CreateCommand();
			command.CommandText = sqlQuery;
			int rowCount = Execute(command);

			return rowCount;
		}

		public int Execute(IDbCommand command)
		{
			LastCommandText_ = command.CommandText;

			IDbConnection con = Connection;
			command.Connection = con;
			int i = command.ExecuteNonQuery();
			return i;
		}

		public string LastCommandText
		{
			get
			{
				return LastCommandText_;
			}
		}

		protected void Subscribe()
		{
			// Attaches the possible-values handler below to the global factory; this runs from the
			// constructor.
			CMembersInfoFactory.Instance.CreatePossibleValuesEvent += new CMembersInfoFactory.CreatePossibleValuesEventHandler(Instance_CreatePossibleValuesEvent);
		}

		/// <summary>
		/// Supplies choice lists by exact type match, so subclasses of these types fall through.
		/// Currencies come from App.Db rather than this instance. The cache-based lists are empty
		/// until LoadCaches has run.
		/// </summary>
		private void Instance_CreatePossibleValuesEvent(Type type, ref CPossibleValues possibleValues)
		{
			ICollection possibleInstances = null;

			if (type == typeof(DbObjects.CAsset))
				possibleInstances = Assets.CreateAssetsCollection();
			else if (type == typeof(DbObjects.CCurrency))
				possibleInstances = Functions.GetSortedList(App.Db.Assets.CurrenciesWithoutDeposit);
			else if (type == typeof(Raldevel.CCalculationsOptions))
				possibleInstances = Raldevel.CCalculationsOptions.AvailableOptionsCalculationsObjects;
			else if (type == typeof(DbObjects.CFuturesExchange))
				possibleInstances = Functions.GetSortedList(FuturesExchangesCache.Values);
			else if (type == typeof(DbObjects.CFuturesContract))
				possibleInstances = Functions.GetSortedList(FuturesContractsCache.Values);
			else if (type == typeof(DbObjects.CExchangeOptionContract))
				possibleInstances = Functions.GetSortedList(ExchangeOptionContractsCache.Values);
			else if (type == typeof(DbObjects.CCalendar))
				possibleInstances = Functions.GetSortedList(CalendarsCache.Values);

			// For a type not listed above, possibleValues is left as the caller passed it.
			if (possibleInstances != null)
			{
				possibleValues = new CPossibleValues();
				possibleValues.Collection = possibleInstances;
			}
		}

		public DbCollection.CDbCollectionHelper Helper
		{
			get
			{
				return DbCollection.CDbCollectionHelper.Instance;
			}
		}

		/// <summary>
		/// Returns the short date in the current culture, or currentString when isCurrent is true,
		/// in which case the date is ignored.
		/// </summary>
		public string GetDateString(DateTime date, bool isCurrent, string currentString)
		{
			string s = date.ToShortDateString();
			if (isCurrent)
				s = currentString;

			return s;
		}

		public string GetDateString(DateTime date, bool isCurrent)
		{
			return GetDateString(date, isCurrent, CurrentString);
		}

		/// <summary>
		/// Returns either a boxed DateTime with its time stripped (15:30 on some day becomes 00:00
		/// of that day) or the string Current, so callers must handle both types.
		/// </summary>
		public object GetDateObject(DateTime date, bool isCurrent)
		{
			object o = date.Date;
			if (isCurrent)
				o = CurrentString;

			return o;
		}

		public string CurrentString
		{
			get
			{
				return "Current";
			}
		}

		public int[] GetObjectKeys(ICollection objects)
		{
			return Helper.GetObjectKeys(objects);
		}

		public CLog AuditLog
		{
			get
			{
				return AuditLog_;
			}
			set
			{
				AuditLog_ = value;
			}
		}

		private void SetLogWriters()
		{
			SetLogWritersDelay();
		}

		public void DisposeLogWriters()
		{
		}

		public int LogWritersDelay
		{
			get
			{
				return LogWritersDelay_;
			}
			set
			{
				// Stores the delay and reapplies it through SetLogWritersDelay.
				LogWritersDelay_ = value;
				SetLogWritersDelay();
			}
		}

		private void SetLogWritersDelay()
		{
		}

		public bool EnableAudit
		{
			get
			{
				return EnableAudit_;
			}
			set
			{
				EnableAudit_ = value;
				SetEnabled();
			}
		}

		/// <summary>
		/// Writers are set up only when auditing is on and the writer list is empty; turning
		/// auditing off calls DisposeLogWriters each time.
		/// </summary>
		private void SetEnabled()
		{
			if (EnableAudit && LogWritersCollection_.Count == 0)
			{
				SetLogWriters();
			}
			else if (!EnableAudit)
			{
				DisposeLogWriters();
			}
		}

		/// <summary>
		/// Меняет тип объекта XPObject. Если true ChangeXPObjectTypeToCompact, если false ChangeXPObjectTypeToNormal
		/// </summary>
		/// <param name="isCompact"></param>
		public void ChangeXPObjectType(bool isCompact)
		{
			if (isCompact) ChangeXPObjectTypeToCompact(); else ChangeXPObjectTypeToNormal();
		}

		/// <summary>
		/// Меняет тип всех объектов XPObject, AssemblyName='CalculatorsCompact'. Для демок
		/// </summary>
		private void ChangeXPObjectTypeToCompact()
		{
			// Updates every XPObjectType row, as the statement has no WHERE clause. It runs on a
			// command from App.Db's connection, not through Execute, so LastCommandText is not
			// updated.
			IDbCommand cmd = App.Db.Connection.CreateCommand();

			cmd.CommandText = "UPDATE XPObjectType SET AssemblyName = 'CalculatorsCompact'";
			cmd.ExecuteNonQuery();
		}
		private void ChangeXPObjectTypeToNormal()
		{
			// Only type names listed in the dictionary are rewritten; rows for other types keep
			// their current assembly name.
			System.Collections.Generic.Dictionary<string, string> xPObjectTypes = this.NormalXPObjectType;

			IDbCommand cmd = App.Db.Connection.CreateCommand();
			foreach (string keyTypeName in xPObjectTypes.Keys)
			{
				// One command object is reused with new text for each type. {0} is the type name
				// and {1} the assembly, so the DbObjects.CTrader entry sets AssemblyName to
				// DbObjects for that row.
				cmd.CommandText = String.Format("UPDATE XPObjectType SET AssemblyName = '{1}' WHERE TypeName='{0}'", keyTypeName, xPObjectTypes[keyTypeName]);
				cmd.ExecuteNonQuery();
			}

		}
		private System.Collections.Generic.Dictionary<string, string> NormalXPObjectType
		{
			get
			{
				// A new dictionary is built on every read. Add throws ArgumentException on a
				// repeated key, so each type name may appear only once.
				System.Collections.Generic.Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>();
				dictionary.Add("DbObjects.CCtpt", "Pl");
				dictionary.Add("DbObjects.CCurrency", "Pl");
				dictionary.Add("DbObjects.CCurrencyPair", "Pl");
				dictionary.Add("DbObjects.CStock", "Pl");
				dictionary.Add("DbObjects.CBond", "Pl");
				dictionary.Add("DbObjects.CCoupon", "Pl");
				dictionary.Add("DbObjects.CAdr", "Pl");
				dictionary.Add("DbObjects.CTrader", "DbObjects");
				dictionary.Add("DbObjects.CDataset", "DbObjects");
				dictionary.Add("DbObjects.CPortfolio", "DbObjects");
				dictionary.Add("Pl.Trades.CTradeForward", "Pl");
				dictionary.Add("Pl.Trades.CTradeOption", "Pl");
				dictionary.Add("Pl.Covariances.CMarketReturnKey", "Covariances");
				dictionary.Add("Pl.Covariances.CMarketReturn", "Covariances");
				dictionary.Add("Pl.Covariances.CMatrixInfo", "Covariances");
				dictionary.Add("Pl.Covariances.CCorrelation", "Covariances");
				dictionary.Add("Pl.Covariances.CStandardDeviation", "Covariances");
				dictionary.Add("DbObjects.CMarginCall", "Pl");
				dictionary.Add("DbCollection.CDataDictionaryValueXpo", "DbCollection");
				dictionary.Add("DbObjects.CDividend", "Pl");
				dictionary.Add("DbCollection.Users.CUser", "DbCollection");
				dictionary.Add("Trades.CTradeEquityLinkedNote", "Trades");
				dictionary.Add("DbObjects.CFuturesExchange", "Pl");
				dictionary.Add("DbObjects.CFuturesContract", "Pl");
				dictionary.Add("DbObjects.CIndex", "Pl");
				dictionary.Add("Trades.CTradeFutures", "Trades");
				dictionary.Add("Trades.CTradeDeposit", "Trades");
				dictionary.Add("Pl.MarketData.CFuturesPrice", "Pl");
				dictionary.Add("DbObjects.CExchangeOptionContract", "Pl");
				dictionary.Add("Trades.CTradeExchangeOption", "Trades");
				dictionary.Add("DbObjects.CCalendarWithSpecialDays", "DbObjects");
				dictionary.Add("DbObjects.CCalendarDay", "DbObjects");
				dictionary.Add("DbObjects.CAssetInflowOutflow", "Pl");
				dictionary.Add("Trades.CTradeStructuredProductLadder", "Trades");
				dictionary.Add("Trades.CTradeStructuredProductCircle", "Trades");
				dictionary.Add("DbCollection.CXpoCollection", "DbCollection");
				dictionary.Add("DbCollection.CXpoCollectionItem", "DbCollection");
				dictionary.Add("DbCollection.CXpoMultiCollection", "DbCollection");
				dictionary.Add("DbCollection.CXpoMultiCollectionItem", "DbCollection");
				dictionary.Add("DbObjects.CPoint", "DbObjects");
				dictionary.Add("Trades.CTradeStructuredProductGenericTemplate", "Trades");
				dictionary.Add("Trades.CTradeStructuredProductGeneric", "Trades");
				dictionary.Add("DbCollection.CXpoDateTime", "DbCollection");
				dictionary.Add("Trades.CTradeBinaryOption", "Trades");
				dictionary.Add("Trades.CTradeAsianOption", "Trades");
				dictionary.Add("Trades.CTradeLookbackOption", "Trades");
				dictionary.Add("Trades.CTradeBarrierOption", "Trades");
				dictionary.Add("DbObjects.CFortsRtsFuturesContract", "Pl");
				dictionary.Add("DbObjects.CFortsStockFuturesContract", "Pl");
				dictionary.Add("DbObjects.CFortsRtsExchangeOptionContract", "Pl");
				dictionary.Add("DbObjects.CFortsStockExchangeOptionContract", "Pl");
				dictionary.Add("Pl.MarketData.CMarketUniversalKey", "Pl");
				dictionary.Add("Pl.MarketData.CPersistentMarketObjectExcelLink", "Pl");
				dictionary.Add("Pl.MarketData.CMarketDataImportRtsLink", "Pl");
				dictionary.Add("Pl.MarketData.CMarketDataImportRbcLink", "Pl");
				dictionary.Add("Pl.MarketData.CMarketDataImportFinamLink", "Pl");
				dictionary.Add("Pl.MarketData.CMarketDataImportYahooLink", "Pl");
				dictionary.Add("Pl.MarketData.CMarketDataImportBlock", "Pl");
				dictionary.Add("Columns.CColumnInfo", "Columns");
				dictionary.Add("Columns.CColumnsInfo", "Columns");
				return dictionary;
			}
		}
	}
}
