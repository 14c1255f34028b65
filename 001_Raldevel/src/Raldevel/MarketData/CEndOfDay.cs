/*
 * Copies the current market data of the chosen object types onto every day of a date range and
 * stores the copies through a market service, working on a BackgroundWorker. EndOfDay packs the
 * service, type flags and dates into a dictionary for DoWork. DoWork fetches the current data,
 * clones each object once per day, then saves the clones in batches of 20. Progress reads 0 at the
 * start, 10 after fetching, 10 to 40 while cloning and 40 to 100 while saving. ProgressChanged and
 * Completed re-raise the worker's events with this object as sender. Only one run can be active
 * per instance.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;

namespace Raldevel.MarketData
{
	#region CEndOfDay

	public sealed class CEndOfDay : IDisposable
	{
		#region LifeCycle

		public CEndOfDay(CMarketServiceBase marketService)
		{
			if (marketService == null)
				throw new ArgumentNullException("marketService");

			this.MarketService_ = marketService;

			// Handlers are attached once here, so every later run reuses them.
			this.Woker_ = new BackgroundWorker();
			this.Woker_.WorkerReportsProgress = true;
			this.Woker_.WorkerSupportsCancellation = true;
			this.Woker_.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.RunWorkerCompleted);
			this.Woker_.ProgressChanged += new ProgressChangedEventHandler(this.WokerProgressChanged);
			this.Woker_.DoWork += new DoWorkEventHandler(this.DoWork);
		}

		public event ProgressChangedEventHandler ProgressChanged;
		public event RunWorkerCompletedEventHandler Completed;

		#endregion
		#region Properties

		private readonly CMarketServiceBase MarketService_;
		public CMarketServiceBase MarketService
		{
			get
			{
				return this.MarketService_;
			}
		}

		#endregion
		#region Methods

		public void EndOfDayAll(DateTime endDayFrom, DateTime endDayTill)
		{
			this.EndOfDay(enmMarketObjectTypeFlags.All, endDayFrom, endDayTill);
		}

		public void EndOfDay(enmMarketObjectTypeFlags type, DateTime endDayFrom, DateTime endDayTill)
		{
			if (type == enmMarketObjectTypeFlags.None)
				throw new ArgumentException("Value of the argument 'type' cannot be equals 'None'.", "type");

			// A BackgroundWorker cannot start again while running, so a second call is refused
			// here.
			if (this.Woker_.IsBusy)
				throw new InvalidOperationException("This instance is busy.");

			Dictionary<string, object> argument = new Dictionary<string, object>(3);
			argument.Add("MarketService", this.MarketService);
			argument.Add("MarketObjectType", type);
			argument.Add("EndDayFrom", endDayFrom);
			argument.Add("EndDayTill", endDayTill);

			this.Woker_.RunWorkerAsync(argument);
		}

		/// <summary>
		/// Only requests cancellation. The run stops at DoWork's next per-object check, and batches
		/// already saved stay saved.
		/// </summary>
		public void Stop()
		{
			if (this.Woker_.IsBusy)
				this.Woker_.CancelAsync();
		}

		#endregion
		#region Helpers

		internal static CMarketObjectQuery CreateQuery(CMarketServiceBase marketService, enmMarketObjectType type)
		{
			CMarketObjectQuery query = marketService.CreateQuery(type);
			// Selects all assets, datasets and price currencies, limited to the current date, so
			// the query returns the latest values.
			query.Asset.AllSelected = true;
			query.Dataset.AllSelected = true;
			if (query.PriceCurrency != null)
				query.PriceCurrency.AllSelected = true;
			query.Date.CurrentDateOnly = true;
			return query;
		}

		internal static CMarketData GetData(CMarketServiceBase marketService, enmMarketObjectTypeFlags type)
		{
			if (marketService == null)
				throw new ArgumentNullException("marketService");

			CMarketData marketData = new CMarketData();
			if (type != enmMarketObjectTypeFlags.None)
			{
				// Each set flag is queried separately and the results are merged. For example,
				// FxRate | Price makes two service calls.
				if ((type & enmMarketObjectTypeFlags.FxRate) == enmMarketObjectTypeFlags.FxRate)
					marketData.Add(GetDataForMarketObject(marketService, enmMarketObjectType.FxRate));
				if ((type & enmMarketObjectTypeFlags.Percent) == enmMarketObjectTypeFlags.Percent)
					marketData.Add(GetDataForMarketObject(marketService, enmMarketObjectType.Percent));
				if ((type & enmMarketObjectTypeFlags.Price) == enmMarketObjectTypeFlags.Price)
					marketData.Add(GetDataForMarketObject(marketService, enmMarketObjectType.Price));
				if ((type & enmMarketObjectTypeFlags.Volatility) == enmMarketObjectTypeFlags.Volatility)
					marketData.Add(GetDataForMarketObject(marketService, enmMarketObjectType.Volatility));
				if ((type & enmMarketObjectTypeFlags.FuturesPrice) == enmMarketObjectTypeFlags.FuturesPrice)
					marketData.Add(GetDataForMarketObject(marketService, enmMarketObjectType.FuturesPrice));
			}
			else
				throw new ArgumentException("Value of the argument  'type' cannot be equals 'None'.", "type");
			return marketData;
		}

		private static CMarketData GetDataForMarketObject(CMarketServiceBase marketService, enmMarketObjectType type)
		{
			CMarketObjectQuery query = CreateQuery(marketService, type);
			CMarketData marketData = marketService.GetMarketData(query);
			// A null result from the service is treated as no data.
			return marketData == null ? new CMarketData() : marketData;
		}

		#endregion
		#region Worker

		private void DoWork(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker woker = (BackgroundWorker)sender;
			Dictionary<string, object> argument = (Dictionary<string, object>)e.Argument;
			CMarketServiceBase marketService = (CMarketServiceBase)argument["MarketService"];
			enmMarketObjectTypeFlags type = (enmMarketObjectTypeFlags)argument["MarketObjectType"];
			DateTime endDayFrom = (DateTime)argument["EndDayFrom"];
			DateTime endDayTill = (DateTime)argument["EndDayTill"];

			woker.ReportProgress(0);

			CMarketData marketData = GetData(marketService, type);

			woker.ReportProgress(10);

			// Spreads 30 points over the fetched objects. With 3 objects each step adds 10,
			// reporting 20, 30 and 40. An empty result divides by 1 instead of 0.
			double increment = 30.0 / (marketData.Dictionary.Count > 0 ? marketData.Dictionary.Count : 1.0);
			double progress = 10;
			int previousProgress = 10;
			CMarketData data = new CMarketData();

			foreach (CMarketObject marketObject in marketData)
			{
				if (woker.CancellationPending)
				{
					e.Cancel = true;
					return;
				}
				// If cloning an object throws, the object is skipped, but the finally block still
				// advances progress for it.
				try
				{
					// Both ends of the range are inclusive. A start date after the end date gives
					// no copies for that object.
					for (DateTime date = endDayFrom; date <= endDayTill; date = date.AddDays(1.0))
					{
						CMarketObject marketObjectClone = (CMarketObject)marketObject.Clone();
						// Each copy is marked as not current and is dated to its day of the range.
						marketObjectClone.Key.IsCurrent = false;
						marketObjectClone.Key.Date = date;

						data.Add(marketObjectClone);
					}
				}
				catch
				{
					//just continue
					continue;
				}
				finally
				{

					progress += increment;
					int iProgress = (int)Math.Truncate(progress);
					if (iProgress != previousProgress)
					{
						previousProgress = iProgress;
						woker.ReportProgress(previousProgress);
					}
				}
			}

			woker.ReportProgress(40);

			CMarketData part = new CMarketData();
			increment = 60.0 / (data.Dictionary.Count > 0 ? data.Dictionary.Count : 1.0);
			progress = 40;
			previousProgress = 40;
			IDictionaryEnumerator enumerator = data.Dictionary.GetEnumerator();
			while (enumerator.MoveNext())
			{
				if (woker.CancellationPending)
				{
					e.Cancel = true;
					return;
				}
				// A full batch is saved before the next object is added. For example, 45 copies
				// are saved as 20, then 20, then the last 5 after the loop.
				if (part.Dictionary.Count == 20)
				{
					marketService.Add(part, true);
					part.Dictionary.Clear();
				}
				part.Add((CMarketObject)enumerator.Value);

				progress += increment;
				int iProgress = (int)Math.Truncate(progress);
				if (iProgress != previousProgress)
				{
					previousProgress = iProgress;
					woker.ReportProgress(previousProgress);
				}
			}

			// Saves the final partial batch, and makes no call when nothing is left.
			if (part.Dictionary.Count > 0)
				marketService.Add(part, true);
			woker.ReportProgress(100);
		}

		private void WokerProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			if (this.ProgressChanged != null)
				this.ProgressChanged(this, e);
		}

		private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (this.Completed != null)
				this.Completed(this, e);
		}

		private readonly BackgroundWorker Woker_;

		#endregion
		#region Disposable

		/// <summary>
		/// Stop only requests cancellation, so the worker is disposed without waiting for DoWork to
		/// finish.
		/// </summary>
		public void Dispose()
		{
			this.Stop();
			this.Woker_.Dispose();
			GC.SuppressFinalize(this);
		}

		#endregion
	}

	#endregion
}
