/*
 * Collects updated objects and saves them in batches on a background thread started from a Windows
 * Forms timer. ObjectWasUpdated queues each object once and enables the timer. On a tick with
 * queued objects and no save running, CreateThread moves the queue into the thread's list and
 * SaveProc saves that list through DataSource. Stop asks a running save to end early, and Dispose
 * stops the timer and saves what remains on the calling thread.
 */
using System;
using System.Threading;
using System.Collections;
using System.Windows.Forms;

namespace Raldevel.MarketData
{
	public class CObjectsSaverSmart: CObjectsSaver
	{
		/// <summary>
		/// Interval in milliseconds, read by each constructor, so a change affects only savers
		/// created afterwards.
		/// </summary>
		static int TimerIntervalDefault_ = 5 * 1000;
		System.Windows.Forms.Timer Timer_;
		ArrayList ObjectsToSave_ = null;
		ArrayList ObjectToSaveInThread_ = null;
		volatile bool IsRun_ = false;
		volatile bool StopFlag_ = false;

		public CObjectsSaverSmart(): this(null)
		{
		}
		public CObjectsSaverSmart(IDataSourceSave dataSource): base(dataSource)
		{
			Timer_ = new System.Windows.Forms.Timer();
			Timer_.Interval = TimerIntervalDefault;
			Timer_.Enabled = false;
			Timer_.Tick += new EventHandler(Timer_Tick);
		}
		public static int TimerIntervalDefault
		{
			get
			{
				return TimerIntervalDefault_;
			}
			set
			{
				// меньше одной секунды (пусть даже и при тестах) таймер устанавливать нельзя
				if (value >= 1000) TimerIntervalDefault_= value;
			}
		}
		public TimeSpan TimeInterval
		{
			get
			{
				return TimeSpan.FromMilliseconds(Timer_.Interval);
			}
			set
			{
				Timer_.Interval = (int)value.TotalMilliseconds;
			}
		}
		protected ArrayList ObjectsToSave
		{
			get 
			{
				if (ObjectsToSave_ == null) ObjectsToSave_ = new ArrayList();
				return ObjectsToSave_;
			}
		}
		public bool IsRun
		{
			get
			{
				return IsRun_;
			}
		}
		public void Stop()
		{
			if (IsRun_)
			{
				StopFlag_ = true;
			}
		}
		protected void AddObjectToSave(object obj)
		{
			if (obj != null && !ObjectsToSave.Contains(obj)) ObjectsToSave.Add(obj);
			if (!Timer_.Enabled)
			{
				Timer_.Enabled = true;
				Timer_.Start();
			}
		}
		public override void ObjectWasUpdated(object obj)
		{
			AddObjectToSave(obj);
		}
		void Timer_Tick(object sender, EventArgs e)
		{
			// запустить обработчик только если в коллекции есть
			// объект для сохранения и обработчик не выполняется
			if (ObjectsToSave.Count > 0 && !IsRun_) CreateThread().Start();
		}
		Thread CreateThread()
		{
			Thread thread;

			#region SyncRoot

			lock(ObjectsToSave_.SyncRoot)
			{
				if (ObjectToSaveInThread_ == null) ObjectToSaveInThread_ = new ArrayList();

				foreach (object obj in ObjectsToSave_)
				{
					// An ICloneable object is added as its Clone() result, so the thread saves
					// that result and not the instance passed to ObjectWasUpdated.
					ObjectToSaveInThread_.Add((obj is ICloneable) ? ((ICloneable)obj).Clone() : obj);
				}
				// Clearing the queue lets new updates collect for the next run while this batch is
				// being saved.
				ObjectsToSave_.Clear();
			}

			#endregion // SyncRoot

			thread = new Thread(new ThreadStart(SaveProc));
			thread.IsBackground = true;

			return thread;
		}
		void SaveProc()
		{
			IsRun_ = true;
			try
			{
				#region SyncRoot

				lock(ObjectToSaveInThread_.SyncRoot)
				{
					// Walks from the end so that RemoveAt keeps lower indexes valid. An item is
					// removed only after SaveObject returns. A set StopFlag_ leaves the rest in
					// the list for the next thread, which appends to the same list.
					for (int i = ObjectToSaveInThread_.Count - 1; i >= 0 && !StopFlag_; i--)
					{
						DataSource.SaveObject(ObjectToSaveInThread_[i]);
						ObjectToSaveInThread_.RemoveAt(i);
					}
				}

				#endregion // SyncRoot
			}
			catch (Exception ex)
			{
				// the item that failed stays in the list and is saved again on the next run
				DraroVel.CGui.Exception(ex);
			}
			finally
			{
				IsRun_ = false;
				// Clearing the flag here means a Stop affects only the run in progress.
				if (StopFlag_) StopFlag_ = false;
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				lock(this)
				{
					if (Timer_ != null)
					{
						if (Timer_ != null && Timer_.Enabled)
						{
							Timer_.Enabled = false;
							Timer_.Stop();
						}
						Timer_.Tick -= new EventHandler(Timer_Tick);
						Timer_.Dispose();
					}
					// save what is still queued, after a running save ends
					if (ObjectsToSave_ != null && ObjectsToSave_.Count > 0)
					{
						if (ObjectToSaveInThread_ == null) ObjectToSaveInThread_ = new ArrayList();
						lock (ObjectToSaveInThread_.SyncRoot)
						{
							CreateThread();
							SaveProc();
						}
					}
				}
			}
			base.Dispose(disposing);
		}
	}
}
