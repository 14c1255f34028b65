/*
 * Provides the shared Monte Carlo machinery for options whose payoff depends on prices at a set of
 * monitoring dates. Monitoring dates live in a date-to-price dictionary; the first date, last date
 * and frequency rebuild that schedule, and single dates can also be added, moved or removed. For
 * the property grid, dates and past prices are exposed as linked lists of property controls bound
 * by path strings such as "...First.Next.Value.Value". Edits reach the calculator through SetValue
 * handlers that are detached and rebuilt around every property-info update. PerformCalculation
 * runs simulation batches, keeps a running weighted average of each result and stops per result
 * through a stop algorithm. Subclasses supply only the payoff.
 */
using System;
using System.Collections.Generic;

using BaseClasses;
using Raldevel;
using StructuredProducts;
using Trades;
using DraroVel;
using DraroVel.Validation;


namespace Calculators
{
    public abstract class CCalculatorPathDependentOptionBase : CCalculatorOptionBase
    {
        /// <summary>
        /// The two bounds are written to fields directly, with no validation or rebuild. Setting
        /// MonitoringFrequency from its initial 0 to 30 is the step that first builds the schedule
        /// from current date to expiry day.
        /// </summary>
        public CCalculatorPathDependentOptionBase()
            : base()
        {
            IsAsynchronous = true;

            FirstMonitoringDate_ = DateCurrent;
            LastMonitoringDate_ = DateExpiry.Date;
            MonitoringFrequency = 30;
        }

        private const string MonitoringDatePrefix = "Monitoring Date";
        /// <summary>
        /// Keyed by monitoring date. The value is the asset price at that date; new dates start at
        /// the current Price and can later be overwritten for past dates.
        /// </summary>
        private Dictionary<DateTime, double> MonitoringDatesPrices_;
        private Dictionary<DateTime, double> MonitoringDatesPrices
        {
            get
            {
                if (MonitoringDatesPrices_ == null)
                    MonitoringDatesPrices_ = new Dictionary<DateTime, double>();

                return MonitoringDatesPrices_;
            }
        }
        /// <summary>
        /// Returns a sorted copy of the keys, so callers can change the dictionary while looping
        /// over the result.
        /// </summary>
        public List<DateTime> MonitoringDates
        {
            get
            {
                var keys = new List<DateTime>(MonitoringDatesPrices.Keys);
                keys.Sort();
                return keys;
            }
        }

        public void ClearMonitoringDates()
        {
            MonitoringDatesPrices.Clear();

            OnUpdatePropertiesInfo();
            CalculateOrResetCalculation();
        }
        public void AddMonitoringDate(DateTime date)
        {
            // Before the calculation of PropertyGrid data, since in the opposite case 
            // PropertyGrid hangs in some cases.

            ValidateNewMonitoringDate(date);

            MonitoringDatesPrices.Add(date, Price);

            OnUpdatePropertiesInfo();
            CalculateOrResetCalculation();
        }
        /// <summary>
        /// An unknown date is ignored. At least one monitoring date must always remain.
        /// </summary>
        public void RemoveMonitoringDate(DateTime date)
        {
            if (MonitoringDatesPrices.ContainsKey(date))
            {
                if (MonitoringDatesPrices.Count == 1)
                    throw new UserException("Can not remove last monitoring date.");

                MonitoringDatesPrices.Remove(date);

                OnUpdatePropertiesInfo();
                CalculateOrResetCalculation();
            }
        }
        /// <summary>
        /// The new date is added with the old date's price before the old date is removed, so an
        /// entered price moves with the date. A missing source date or an unchanged date does
        /// nothing.
        /// </summary>
        public void ChangeMonitoringDate(DateTime from, DateTime to)
        {
            if (MonitoringDatesPrices.ContainsKey(from) && to != from)
            {
                ValidateNewMonitoringDate(to);

                MonitoringDatesPrices.Add(to, MonitoringDatesPrices[from]);
                MonitoringDatesPrices.Remove(from);

                OnUpdatePropertiesInfo();
                CalculateOrResetCalculation();
            }
        }
        /// <summary>
        /// Only two checks are made: no duplicate date, and no date later than the expiry day. A
        /// date equal to the expiry day is accepted.
        /// </summary>
        public void ValidateNewMonitoringDate(DateTime date)
        {
            if (MonitoringDatesPrices.ContainsKey(date))
                throw new UserException("A monitoring date with such value already exists.");

            if (date > DateExpiry.Date)
                throw new UserException("The monitoring date must be smaller than the expiry date.");
        }
        /// <summary>
        /// Steps back one day at a time from the expiry day to the first date not yet used. For
        /// example, if the expiry day E and E-1 are taken, the result is E-2.
        /// </summary>
        public DateTime NewMonitoringDate
        {
            get
            {
                var newDate = DateExpiry.Date;
                while (MonitoringDatesPrices.ContainsKey(newDate))
                    newDate = newDate.AddDays(-1);

                return newDate;
            }
        }
        /// <summary>
        /// Returns NaN for a date that is not in the schedule.
        /// </summary>
        public double GetMonitoringDatePrice(DateTime date)
        {
            var monitoringDatePrice = MonitoringDatesPrices.ContainsKey(date) ? MonitoringDatesPrices[date] : Double.NaN;
            return monitoringDatePrice;
        }
        /// <summary>
        /// Unknown dates are ignored. No property refresh is needed because the set of rows stays
        /// the same; only the results are recalculated.
        /// </summary>
        public void SetMonitoringDatePrice(DateTime date, double price)
        {
            if (MonitoringDatesPrices.ContainsKey(date))
            {
                if (price <= 0)
                    throw new UserException("The price must be a positive number.");

                MonitoringDatesPrices[date] = price;

                CalculateOrResetCalculation();
            }
        }

        private DateTime FirstMonitoringDate_;
        public DateTime FirstMonitoringDate
        {
            get { return FirstMonitoringDate_; }

            // Any change regenerates the whole schedule, which discards individually added or
            // moved dates and entered prices.
            set
            {
                if (FirstMonitoringDate_ != value)
                {
                    if (value > LastMonitoringDate)
                        throw new UserException("The first monitoring date must be smaller than the last monitoring date.");

                    FirstMonitoringDate_ = value;

                    SetupMonitoringDates();
                }
            }
        }
        private DateTime LastMonitoringDate_;
        public DateTime LastMonitoringDate
        {
            get { return LastMonitoringDate_; }

            // Lowering the last date below the first date pulls the first date down to match, so
            // that the schedule keeps at least that one date.
            set
            {
                if (LastMonitoringDate_ != value)
                {
                    if (value > DateExpiry.Date)
                        throw new UserException("The last monitoring date must be smaller than the expiry date.");

                    LastMonitoringDate_ = value;
                    if (FirstMonitoringDate_ > value)
                        FirstMonitoringDate_ = value;

                    SetupMonitoringDates();
                }
            }
        }
        private int MonitoringFrequency_;
        public int MonitoringFrequency
        {
            get { return MonitoringFrequency_; }
            // A positive value is required because SetupMonitoringDates advances by this many
            // days. Zero or a negative value would never pass the last date.
            set
            {
                if (MonitoringFrequency_ != value)
                {
                    if (value <= 0)
                        throw new UserException("The monitoring frequency must be a positive number.");

                    MonitoringFrequency_ = value;

                    SetupMonitoringDates();
                }
            }
        }
        /// <summary>
        /// Builds dates from first to last, inclusive, in steps of the frequency, each priced at
        /// the current Price. For example, first day D, last day D+75 and frequency 30 give D, D+30
        /// and D+60.
        /// </summary>
        private void SetupMonitoringDates()
        {
            MonitoringDatesPrices.Clear();

            for (DateTime d = FirstMonitoringDate; d <= LastMonitoringDate; d = d.AddDays(MonitoringFrequency))
                MonitoringDatesPrices.Add(d, Price);

            OnUpdatePropertiesInfo();
            CalculateOrResetCalculation();
        }

        /// <summary>
        /// Grid-bound list of date controls. Access goes through the lock because a background
        /// thread also subscribes to its items.
        /// </summary>
        private LinkedList<PropertyControl<DateTime>> MonitoringDatesLinkedList_ = null;
        private readonly object MonitoringDatesLinkedListLock_ = new object();
        /// <summary>
        /// Rebuilt from the sorted dates whenever it is null or empty; BeforeUpdatePropertiesInfo
        /// empties it on each refresh. The SetValue handlers are attached later on a separate
        /// thread rather than here.
        /// </summary>
        public LinkedList<PropertyControl<DateTime>> MonitoringDatesLinkedList
        {
            get
            {
              lock (MonitoringDatesLinkedListLock_)
              {
                if (MonitoringDatesLinkedList_ == null || MonitoringDatesLinkedList_.Count == 0)
                {
                    MonitoringDatesLinkedList_ = new LinkedList<PropertyControl<DateTime>>();
                    foreach (var d in MonitoringDates)
                    {
                        PropertyControl<DateTime> p = new PropertyControl<DateTime>(d);
                        MonitoringDatesLinkedList_.AddLast(p);
                    }

                    System.Threading.Thread thread = new System.Threading.Thread(SubscribeMonitoringDatesLinkedList);
                    thread.Start();
                }

                return MonitoringDatesLinkedList_;
              }
            }
        }
        private LinkedList<PropertyControl<DateTime, double>> MonitoringDatesPricesLinkedList_ = null;
        /// <summary>
        /// Rebuilt when empty, like the date list and in the same sorted order, so node i holds the
        /// i-th date. Price handlers are attached here directly.
        /// </summary>
        public LinkedList<PropertyControl<DateTime, double>> MonitoringDatesPricesLinkedList
        {
            get
            {
                if (MonitoringDatesPricesLinkedList_ == null || MonitoringDatesPricesLinkedList_.Count == 0)
                {
                    MonitoringDatesPricesLinkedList_ = new LinkedList<PropertyControl<DateTime, double>>();
                    foreach (var d in MonitoringDates)
                    {
                        PropertyControl<DateTime, double> p = new PropertyControl<DateTime, double>(d, MonitoringDatesPrices[d]);
                        p.SetValue += new EventHandler<SingleEventArg<double>>(OnSetMonitoringDatePrice);
                        MonitoringDatesPricesLinkedList_.AddLast(p);
                    }
                }

                return MonitoringDatesPricesLinkedList_;
            }
        }
        /// <summary>
        /// Runs on its own thread: waits, triggers a property update, then subscribes under the
        /// lock. Each handler is removed before it is added, so repeated runs never leave a control
        /// with two subscriptions.
        /// </summary>
        private void SubscribeMonitoringDatesLinkedList()
        {
            System.Threading.Thread.Sleep(500);
            CallUpdatePropertiesInfo();

            lock (MonitoringDatesLinkedListLock_)
            {
                // Iterates a copy of the list; the getter may rebuild the list, and the lock is
                // re-entrant for this thread.
                var linkedList = new List<PropertyControl<DateTime>>(MonitoringDatesLinkedList);
                foreach (var i in linkedList)
                {
                    i.SetValue -= new EventHandler<SingleEventArg<DateTime>>(OnSetMonitoringDate);
                    i.SetValue += new EventHandler<SingleEventArg<DateTime>>(OnSetMonitoringDate);
                }
            }
        }
        /// <summary>
        /// The control's UncontrolledValue is used as the date being replaced, and the event
        /// argument is the new date.
        /// </summary>
        private void OnSetMonitoringDate(object obj, SingleEventArg<DateTime> arg)
        {
            var property = (PropertyControl<DateTime>)obj;
            ChangeMonitoringDate(property.UncontrolledValue, arg.Argument);
        }
        private void OnSetMonitoringDatePrice(object obj, SingleEventArg<double> arg)
        {
            var property = (PropertyControl<DateTime, double>)obj;
            SetMonitoringDatePrice(property.Key, arg.Argument);
        }

        /// <summary>
        /// A new asset resets every monitoring date's price, past ones included, to the new Price.
        /// Only the property rows are refreshed here; no recalculation is started.
        /// </summary>
        protected override void AfterSetAsset()
        {
            base.AfterSetAsset();

            foreach (var monitoringDate in MonitoringDates)
                MonitoringDatesPrices[monitoringDate] = Price;

            OnUpdatePropertiesInfo();
        }
        public override DateTime DateCurrent
        {
            get
            {
                return base.DateCurrent;
            }
            // Refreshing is needed because the past-price rows are chosen by comparing each date
            // with DateCurrent.
            set
            {
                base.DateCurrent = value;

                OnUpdatePropertiesInfo();
            }
        }
        public override DateTime DateExpiry
        {
            get
            {
                return base.DateExpiry;
            }
            // Dates beyond the new expiry are dropped before the base value changes. The base
            // value has to change before LastMonitoringDate is clamped, because that setter checks
            // against DateExpiry. The clamp also regenerates the schedule.
            set
            {
                if (value != base.DateExpiry)
                {
                    foreach (var d in MonitoringDates)
                        if (d > value)
                            MonitoringDatesPrices.Remove(d);

                    base.DateExpiry = value;

                    if (LastMonitoringDate > value)
                        LastMonitoringDate = value.Date;

                    CalculateOrResetCalculation();

                    OnUpdatePropertiesInfo();
                }
            }
        }

        /// <summary>
        /// Manual mode ignores the stop criteria and runs until MaxIterationsNumber is reached.
        /// Smart mode ignores the maximum and runs until every result's stop algorithm has stopped.
        /// Any other mode stops on either condition. Cancellation through IsStopped ends every
        /// mode.
        /// </summary>
        protected override void PerformCalculation()
        {
            // Read once, so each stop algorithm keeps its history across batches; every access to
            // ResultFunctions creates new ones.
            var resultsFunctions = ResultFunctions;
            bool CalcAlways = Settings.MonteCarloSimulationType == enmMonteCarloSimulationType.Manual;
            bool useStopCriteria = Settings.MonteCarloSimulationType == enmMonteCarloSimulationType.Smart;
            IterationsNumberCount = 0;
            // Drops the engine so that each run starts with a new one.
            MonteCarloPddValuationEngine_ = null;

            while (true)
            {
                int iterationsNumberStep = useStopCriteria ? Settings.IterationsNumberStep : Math.Min(Settings.IterationsNumberStep, Settings.MaxIterationsNumber - IterationsNumberCount);
                if (iterationsNumberStep <= 0)
                    break;

                bool allStoped = true;
                foreach (var function in resultsFunctions.Keys)
                {
                    var stopAlgorithm = resultsFunctions[function].Second;
                    if (CalcAlways || !stopAlgorithm.IsStopped)
                    {
                        string propertyName = resultsFunctions[function].First;
                        double oldValue = (double)Functions.GetPropertyValue(propertyName, this);
                        if (Double.IsNaN(oldValue))
                            oldValue = 0;
                        var newValue = CalculateValue(function, iterationsNumberStep);
                        // Weighted running mean over batches. For example, a stored 10 from 1000
                        // iterations and a new 12 from a 500-iteration batch give (10000 + 6000) /
                        // 1500 ≈ 10.667. On the first batch the count is 0, so the NaN-to-0 old
                        // value carries no weight.
                        double value = (oldValue * IterationsNumberCount + newValue * iterationsNumberStep) / (IterationsNumberCount + iterationsNumberStep);
                        Functions.SetPropertyValue(propertyName, this, value);

                        stopAlgorithm.NewValue(newValue);

                        if (CalcAlways || !stopAlgorithm.IsStopped)
                            allStoped = false;
                    }
                }

                int oldIterationsNumberCount = IterationsNumberCount;
                IterationsNumberCount += iterationsNumberStep;

                // After the first batch the Performed Iterations Number row becomes available, so
                // the property rows are rebuilt once.
                if (oldIterationsNumberCount == 0)
                    OnUpdatePropertiesInfo();

                OnCalculationResultsChanged();
                System.Threading.Thread.Sleep(10);

                if (allStoped || IsStopped)
                    return;
            }
        }

        public override List<Pair<string, EventHandler>> Menu
		{
			get
			{
				var menu = new List<Pair<string, EventHandler>>();
                menu.Add(new Pair<string, EventHandler>("Add Monitoring Date", new EventHandler(DoAddMonitoringDate)));
                menu.Add(new Pair<string, EventHandler>("Remove Monitoring Date", new EventHandler(DoRemoveMonitoringDate)));
                menu.Add(new Pair<string, EventHandler>("Clear Monitoring Dates", new EventHandler(DoClearMonitoringDates)));

				return menu;
			}
		}

        /// <summary>
        /// Each date row is bound to a path that walks the linked list node by node. The third
        /// date, for example, binds to "MonitoringDatesLinkedList.First.Next.Next.Value.Value". The
        /// label "Monitoring Date n" is also the text that DoRemoveMonitoringDate parses.
        /// </summary>
        protected override Settings.CPropertyInfoCollection ParametersPropertiesInfo
        {
            get
            {
                var collection = base.ParametersPropertiesInfo;

                string[] categories = new string[] { "Monitoring Dates Parameters", ParametersCategoryName };
                collection.Add("FirstMonitoringDate", "First Monitoring Date", "The first monitoring date, from which the monitoring period starts.", categories, typeof(DateTime), true);
                collection.Add("LastMonitoringDate", "Last Monitoring Date", "The last monitoring date when the monitoring period ends.", categories, typeof(DateTime), true);
                collection.Add("MonitoringFrequency", "Monitoring Frequency (Days)", "The interval between the monitoring dates.", categories, typeof(int), true);

                categories = new string[] { "Monitoring Dates", ParametersCategoryName };
                var monitoringDates = MonitoringDates;
                var rootName = "MonitoringDatesLinkedList.First";
                for (var i = 0; i < monitoringDates.Count; i++)
                {
                    var info = new Settings.CPropertyInfo(rootName + ".Value.Value", "Monitoring Date " + (i + 1).ToString(), "One of the monitoring dates. You can change this date or remove it using the \"Remove Monitoring Date\" menu.", categories, true, typeof(DateTime));
                    collection.Add(info);
                    rootName += ".Next";
                }

                return collection;
            }
        }
        protected override Settings.CPropertyInfoCollection MarketDataPropertiesInfo
        {
            get
            {
                var collection = base.MarketDataPropertiesInfo;

                string[] categories = new string[] { "Prices at Past Monitoring Dates", MarketDataCategoryName };
                var rootName = "MonitoringDatesPricesLinkedList.First";
                var monitoringDates = MonitoringDates;
                // Dates are sorted, so the loop stops at the first date not strictly before
                // DateCurrent. Row i then lines up with node i of the price list.
                for (var i = 0; i < monitoringDates.Count; i++)
                {
                    if (monitoringDates[i] >= DateCurrent)
                        break;

                    collection.Add(rootName + ".Value.Value", "Price at " + monitoringDates[i].ToShortDateString(), "The base asset price at a monitoring date in the past.", categories, typeof(double), true);
                    rootName += ".Next";
                }

                return collection;
            }
        }
        protected override Settings.CPropertyInfoCollection CalculationsPropertiesInfo
        {
            get
            {
                var collection = Settings.GetPropertiesInfo(false);
                collection.Remove("DefaultPrice");
                collection.Remove("DefaultRate");
                collection.Remove("DefaultVolatility");
                collection.Remove("UseAssets");
                collection.Remove("UseSimulationType");

                // Smart simulations have no Iterations Number row.
                if (collection["MaxIterationsNumber"] != null)
                    collection["MaxIterationsNumber"].Description = "The number of iterations that will be performed during the Monte Carlo simulation.";
                collection["IterationsNumberStep"].Description = "The frequency of updating of the calculation results.";

                // The prefix makes each row's path resolve through the Settings object rather than
                // through the calculator itself.
                collection.AddNamePrefix("Settings.");

                foreach (string name in collection.Dictionary.Keys)
                    collection[name].Category = "Monte Carlo Settings";

                return collection;
            }
        }
        protected override Settings.CPropertyInfoCollection ResultsPropertiesInfo
        {
            get
            {
                var collection = base.ResultsPropertiesInfo;
                collection.Remove("MoneynessStatus");
                collection.Remove("IntrinsicValue");
                collection.Remove("TimeValue");

                var categories = new string[] { ResultsCategoryName };
                collection.Get("MV").Categories = categories;
                collection.Get("Delta").Categories = categories;
                collection.Get("Gamma").Categories = categories;
                collection.Get("Vega").Categories = categories;
                collection.Get("Theta").Categories = categories;
                collection.Get("Rho").Categories = categories;

                if (IterationsNumberCount > 0)
                    collection.Add("IterationsNumberCount", "Performed Iterations Number", "The number of iterations that has been performed.", categories, typeof(int), false);

                return collection;
            }
        }

        /// <summary>
        /// Handlers are detached and both lists emptied so that the next access to either list
        /// rebuilds it from the current dates.
        /// </summary>
        protected override void BeforeUpdatePropertiesInfo()
        {
          lock (MonitoringDatesLinkedListLock_)
          {
            foreach (var i in MonitoringDatesLinkedList)
                i.SetValue -= new EventHandler<SingleEventArg<DateTime>>(OnSetMonitoringDate);

            foreach (var i in MonitoringDatesPricesLinkedList)
                i.SetValue -= new EventHandler<SingleEventArg<double>>(OnSetMonitoringDatePrice);

            MonitoringDatesLinkedList.Clear();
            MonitoringDatesPricesLinkedList.Clear();
          }
        }

        /// <summary>
        /// The copy gets its own dictionary and a schedule regenerated from first date, last date
        /// and frequency. Individually added dates and entered prices are therefore not copied.
        /// </summary>
        public override CCalculatorTradeBase Clone()
        {
            CCalculatorPathDependentOptionBase result = (CCalculatorPathDependentOptionBase)base.Clone();
            result.MonitoringDatesPrices_ = null;
            result.SetupMonitoringDates();

            return result;
        }

        private int IterationsNumberCount_ = 0;
        /// <summary>
        /// Total iterations done so far in the current run. It is the weight of the stored averages
        /// in PerformCalculation.
        /// </summary>
        public int IterationsNumberCount
        {
            get { return IterationsNumberCount_; }
            set { IterationsNumberCount_ = value; }
        }

        private CMonteCarloPddValuationEngine MonteCarloPddValuationEngine_=null;
        private CMonteCarloPddValuationEngine MonteCarloPddValuationEngine
        {
            get
            {
                if (MonteCarloPddValuationEngine_ == null)
                    MonteCarloPddValuationEngine_ = new CMonteCarloPddValuationEngine();

                return MonteCarloPddValuationEngine_;
            }
        }

        /// <summary>
        /// Maps each computed function to the name of the property that receives its result,
        /// together with a newly created stop algorithm.
        /// </summary>
        private Dictionary<CCalculationsOptions.enmFunctions, Pair<string, CMonteCarloStopAlgorithm>> ResultFunctions
        {
            get
            {
                var result = new Dictionary<CCalculationsOptions.enmFunctions, Pair<string, CMonteCarloStopAlgorithm>>();
                result.Add(CCalculationsOptions.enmFunctions.FullMV, new Pair<string, CMonteCarloStopAlgorithm>("MV", new CMonteCarloStopAlgorithm(Settings)));
                result.Add(CCalculationsOptions.enmFunctions.Delta, new Pair<string, CMonteCarloStopAlgorithm>("Delta", new CMonteCarloStopAlgorithm(Settings)));
                result.Add(CCalculationsOptions.enmFunctions.Gamma, new Pair<string, CMonteCarloStopAlgorithm>("Gamma", new CMonteCarloStopAlgorithm(Settings)));
                result.Add(CCalculationsOptions.enmFunctions.Vega, new Pair<string, CMonteCarloStopAlgorithm>("Vega", new CMonteCarloStopAlgorithm(Settings)));
                result.Add(CCalculationsOptions.enmFunctions.Theta, new Pair<string, CMonteCarloStopAlgorithm>("Theta", new CMonteCarloStopAlgorithm(Settings)));
                result.Add(CCalculationsOptions.enmFunctions.Rho, new Pair<string, CMonteCarloStopAlgorithm>("Rho", new CMonteCarloStopAlgorithm(Settings)));

                return result;
            }
        }

        /// <summary>
        /// Locks on the shared calculators manager, so simulations from different calculators never
        /// run at the same time. The prices of dates before DateCurrent are passed as the observed
        /// path; later dates are simulated. The result is scaled by Quantity.
        /// </summary>
        private double CalculateValue(CCalculationsOptions.enmFunctions function, int iterationsNumberStep)
        {
            lock (CCalculatorsManager.Instance)
            {
                var payoff = Payoff;
                payoff.IsCall = IsCall;
                payoff.Strike = Strike;
                payoff.DateExpiry = DateExpiry.Date;
                payoff.MonitoringDates = MonitoringDates;

                CovariancesCalculation.TimeSeries.CTimeSeries assets = new CovariancesCalculation.TimeSeries.CTimeSeries();
                foreach (DateTime d in payoff.MonitoringDates)
                {
                    if (d < DateCurrent)
                    {
                        double price = GetMonitoringDatePrice(d);
                        assets.Add(d, price);
                    }
                    else 
                        break;
                }

                double result = MonteCarloPddValuationEngine.CalculatePathDependentDerivativeFunction(payoff, DateCurrent, this.Rate, this.Price, this.Volatility, iterationsNumberStep, assets, function) * Quantity;

                return result;
            }
        }

        protected abstract CPathDependentOptionPayoff Payoff { get; }

        private void DoAddMonitoringDate(object sender, EventArgs e)
        {
            AddMonitoringDate(NewMonitoringDate);
        }

        /// <summary>
        /// The sender text must be the label followed by one separator character and a 1-based
        /// number. For example, "Monitoring Date 3" removes the third date in sorted order.
        /// </summary>
        private void DoRemoveMonitoringDate(object sender, EventArgs e)
        {
            var s = sender.ToString();
            if (s.StartsWith(MonitoringDatePrefix))
            {
                s = s.Substring(MonitoringDatePrefix.Length + 1);
                int i = 0;
                if (Int32.TryParse(s, out i))
                {
                    var md = MonitoringDates[i-1];
                    RemoveMonitoringDate(md);
                }
            }
        }

        private void DoClearMonitoringDates(object sender, EventArgs e)
        {
            ClearMonitoringDates();
        }
    }
}
