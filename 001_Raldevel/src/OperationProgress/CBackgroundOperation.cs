/*
 * Tracks a background operation: its worker thread, its form, its COperationProgress, and its
 * name, category and description. An instance can register in the static shared Operations list,
 * whose changes are announced by the static CollectionChanged event. When constructed with
 * removeFromCollection, an instance takes itself out of that list once its progress raises
 * ExecutionFinished. Percentage, time and activity description events from the current progress
 * object are relayed through the instance's Changed event. Pause and Resume suspend and resume the
 * thread, and Stop stops the progress and can also abort the thread.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Threading;
using BaseClasses;
using DraroVel;
using Settings;
using System.Windows.Forms;

namespace OperationProgress
{
	/// <summary>
	/// CBackgroundOperation class summary.
	/// </summary>
	public class CBackgroundOperation : IHasChangedEvent
	{
		private Thread OperationThread_ = null;
		private Form OperationForm_ = null;
		private COperationProgress OperationProgress_ = null;
		/// <summary>
		/// Set once in the constructor and read by Subscribe and UnSubscribe to decide whether
		/// ExecutionFinished is hooked, so self-removal follows whichever progress object is
		/// current.
		/// </summary>
		private bool RemoveFromCollection_ = false;
        
		/// <summary>
		/// One list shared by every instance; each add or removal in this class is followed by
		/// OnCollectionChanged.
		/// </summary>
		private static ArrayList Operations_ = new ArrayList();

		public CBackgroundOperation() : this("", "", "", true, false)
		{
		}

		private string Category_ = "";
		private string Name_ = "";
		private string Description_ = "";

		public CBackgroundOperation(string name, string category, string description, bool addToCollection, bool removeFromCollection)
		{
			// Self-removal needs the instance to be in the list, so this combination is rejected
			// before any state is set.
			if(removeFromCollection && !addToCollection)
				throw new ArgumentException("You cannot remove CBackgroundOperation object from collection without adding it first.");

			OperationProgress_ = new COperationProgress();
			RemoveFromCollection_ = removeFromCollection;

			// Runs after RemoveFromCollection_ is assigned, so the ExecutionFinished handler is
			// hooked when requested.
			Subscribe();

			Name = name;
			Category = category;
			Description = description;

			if(addToCollection)
				Operations.Add(this);

			// CollectionChanged fires even when the instance was not added.
			OnCollectionChanged();
		}

		public static ArrayList Operations
		{
			get
			{
				return Operations_;
			}
		}

		private void OperationProgress_ExecutionFinished(object sender, EventArgs args)
		{
			// Hooked only when RemoveFromCollection_ was true at subscription time.
			Operations_.Remove(this);
			OnCollectionChanged();
		}

		public static void RemoveFinishedOperations()
		{
			// Entries that are not CBackgroundOperation are skipped; CollectionChanged fires
			// afterwards even if nothing was removed.
			for(int i = 0; i < Operations_.Count; i ++)
			{
				CBackgroundOperation bo = Operations_[i] as CBackgroundOperation;
				if(bo == null)
					continue;

				if(bo.OperationProgress.IsStopped)
				{
					Operations_.RemoveAt(i);
					// After RemoveAt the next entry shifts into slot i; stepping back rechecks it.
					// With stopped entries at 0 and 1, removing slot 0 moves the second to slot 0,
					// and i-- lets the loop catch it.
					i--;
				}
			}

			OnCollectionChanged();
		}

		public Thread OperationThread
		{
			set
			{
				OperationThread_ = value;
			}
			get
			{
				return OperationThread_;
			}
		}

		public Form OperationForm
		{
			set
			{
				OperationForm_ = value;
			}
			get
			{
				return OperationForm_;
			}
		}

		public COperationProgress OperationProgress
		{
			set
			{
				// A non-null replacement moves the handlers: they are detached from the old
				// progress object and attached to the new one. A null value is stored directly.
				if(value != null)
				{
					if(OperationProgress_ != null)
						UnSubscribe();

					OperationProgress_ = value;

					Subscribe();
				}
				else
					OperationProgress_ = value;
			}
			get
			{
				return OperationProgress_;
			}
		}

		public string Name
		{
			get
			{
				return Name_;
			}
			set
			{
				Name_ = value;
			}
		}

		public string Category
		{
			set
			{
				Category_ = value;
			}
			get
			{
				return Category_;
			}
		}

		public string Description
		{
			set
			{
				Description_ = value;
			}
			get
			{
				return Description_;
			}
		}

		private void Subscribe()
		{
			if(OperationProgress_ != null)
			{
				// All three progress events go to one handler that forwards them through Changed.
				OperationProgress_.PercentageChanged += new EventHandler(OperationProgress_PercentageChanged);
				OperationProgress_.TimeChanged += new EventHandler(OperationProgress_PercentageChanged);
				OperationProgress_.ActivityDescriptionChanged += new EventHandler(OperationProgress_PercentageChanged);
			}

			if(RemoveFromCollection_ && OperationProgress_ != null)
				OperationProgress_.ExecutionFinished += new EventHandler(OperationProgress_ExecutionFinished);
		}

		private void UnSubscribe()
		{
			if(OperationProgress_ != null)
			{
				// Removing through new delegates works because delegates to the same method on the
				// same instance compare equal.
				OperationProgress_.PercentageChanged -= new EventHandler(OperationProgress_PercentageChanged);
				OperationProgress_.TimeChanged -= new EventHandler(OperationProgress_PercentageChanged);
				OperationProgress_.ActivityDescriptionChanged -= new EventHandler(OperationProgress_PercentageChanged);
			}

			if(RemoveFromCollection_ && OperationProgress_ != null)
				OperationProgress_.ExecutionFinished -= new EventHandler(OperationProgress_ExecutionFinished);
		}

		private bool IsPaused_ = false;

		public void Resume()
		{
			// Once progress is stopped, Resume does nothing; otherwise it resumes only an existing
			// paused thread and then clears the flag.
			if(this.OperationProgress.IsStopped)
				return;

			if(OperationThread != null && IsPaused && !this.OperationProgress.IsStopped) 
			{
				OperationThread.Resume();
				IsPaused_ = false;
			}
		}

		public void Pause()
		{
			if(this.OperationProgress.IsStopped)
				return;

			if(OperationThread != null && !IsPaused) 
			{
				// The flag is set before Suspend, so it already reads paused if the thread
				// suspended is the calling one.
				IsPaused_ = true;
				OperationThread.Suspend();
			}
		}

		public bool IsPaused
		{
			get
			{
				return IsPaused_;
			}
		}

		public static event EventHandler CollectionChanged;

		public event EventHandler Changed;

		/// <summary>
		/// Raised with a null sender; exceptions from handlers are caught and passed to
		/// CGui.Exception instead of propagating.
		/// </summary>
		public static void OnCollectionChanged()
		{
			try
			{
				if(CollectionChanged != null)
					CollectionChanged(null, EventArgs.Empty);
			}
			catch(Exception exc)
			{
				CGui.Exception(exc);
			}
		}

		private void OnChanged()
		{
			try
			{
				if(Changed != null)
					Changed(this, EventArgs.Empty);
			}
			catch(Exception exc)
			{
				CGui.Exception(exc);
			}
		}

		/// <summary>
		/// Forwards the progress object's sender, not this instance, so Changed handlers receive
		/// the COperationProgress as sender.
		/// </summary>
		private void OperationProgress_PercentageChanged(object sender, EventArgs args)
		{
			try
			{
				if(Changed != null)
					Changed(sender, EventArgs.Empty);
			}
			catch(Exception exc)
			{
				CGui.Exception(exc);
			}
		}

		/// <summary>
		/// Progress is stopped first; when abortThread is true, OperationThread must be non-null.
		/// </summary>
		public void Stop(bool abortThread)
		{
			OperationProgress.Stop();

			if(abortThread)
				OperationThread.Abort();
		}
	}
}
