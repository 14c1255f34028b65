/*
 * Tracks the progress of a long operation and turns changes in completed count, description, stop
 * requests and errors into events for listeners. Worker code sets TotalCount and then advances
 * CompleteCount. The CompleteCount setter decides when to raise PercentageChanged,
 * ExecutionStarted and ExecutionFinished, and two flags make start and finish fire at most once
 * per run until Reset. Stopping is cooperative: Stop only sets a flag, which the worker must poll
 * through ThrowExceptionIfStopped. Two optional System.Timers timers add periodic TimeChanged
 * events and simulated progress during an indivisible stage, and their handlers run on thread-pool
 * threads.
 */
using System;
using System.Threading;
using System.Timers;
using DraroVel.Validation;

namespace OperationProgress
{
	public class COperationProgress
	{
		#region Fields

		CProgressCalculator Progress_;
		/// <summary>
		/// Completion ratio (0 to 1) at which PercentageChanged last fired; the next event needs
		/// the ratio to grow by ProgressUpdateFrequency from here.
		/// </summary>
		double PreviousPercentage_ = 0;
		
		/// <summary>
		/// How many PercentageChanged steps a full run is split into; 10 gives one event per tenth
		/// of progress.
		/// </summary>
		int ProgressUpdateNumber_ = 10;
		string ActivityDescription_ = "";
		
		object PauseData_;
		object ResultsSoFar_;

		bool StopEnabled_ = true;
		
		bool IsStopped_;
		Exception ExceptionCaught_;

		/// <summary>
		/// Set by OnExecutionStarted and OnExecutionFinished so each event fires at most once per
		/// run; only Reset clears them.
		/// </summary>
		bool ExecutionStartedOccured = false;
		bool ExecutionFinishedOccured = false;

		#endregion

		#region	Constructor Related

		/// <summary>
		/// Reset creates the progress calculator, so the counts are usable right after
		/// construction.
		/// </summary>
		public COperationProgress()
		{
			Reset();
		}
		#endregion

		#region	Events

		public event EventHandler CompleteCountChanged;
		public event EventHandler ActivityDescriptionChanged;
		public event EventHandler ExecutionStarted;
		public event EventHandler ExecutionFinished;
		public event EventHandler ResultsSoFarUpdated;
		public event EventHandler StopEnabledChanged;
		public event EventHandler ExceptionOccured;
		public event EventHandler PercentageChanged;
		public event EventHandler TimeChanged;

		#endregion	

		#region	Progress Related

		public CProgressCalculator Progress
		{
			get
			{
				return Progress_;
			}
		}

		public int TotalCount
		{
			get
			{
				return Progress_.TotalCount;
			}
			set
			{
				Progress_.TotalCount = value;
			}
		}

		/// <summary>
		/// A new value is recorded first. It may then raise PercentageChanged, ExecutionStarted,
		/// and the final PercentageChanged plus ExecutionFinished, always ending with
		/// CompleteCountChanged, in that order. Setting the same value does nothing.
		/// </summary>
		public int CompleteCount
		{
			get
			{
				return Progress_.CompleteCount;
			}
			set
			{
				if(Progress_.CompleteCount != value)
				{
					Progress_.CompleteCount = value;
					
					// Example: ProgressUpdateNumber 10 and TotalCount 200 give a step of 0.1, so
					// PercentageChanged fires roughly every 20 items counted from the last firing,
					// not on every increment.
					double v = (double)CompleteCount / (double)TotalCount;
					
					if(v - PreviousPercentage_ >= ProgressUpdateFrequency)
					{
						PreviousPercentage_ = v;
						OnPercentageChanged();
					}

					// The first change of a run also counts as the start, so workers that never
					// call Start still produce ExecutionStarted.
					if(!ExecutionStartedOccured)
						OnExecutionStarted();

					// Reaching TotalCount forces one last PercentageChanged even if the step
					// threshold was not met, so a display can reach 100% before ExecutionFinished.
					if (Progress_.CompleteCount == Progress_.TotalCount 
						&& !ExecutionFinishedOccured)
					{
						OnPercentageChanged();
						OnExecutionFinished();
					}

					OnCompleteCountChanged();
				}
			}
		}

		public int ProgressUpdateNumber
		{
			get
			{
				return ProgressUpdateNumber_;
			}
			set
			{
				// Accepted range is 1 to 100 inclusive.
				if(value < 1 || value > 100)
					throw new ArgumentOutOfRangeException("ProgressUpdateNumber must be > 1 and < 100.");
				ProgressUpdateNumber_ = value;
			}
		}
		
		public double ProgressUpdateFrequency
		{
			get
			{
				// Example: a value of 4 gives 0.25, so PercentageChanged fires at about each
				// quarter of the run.
				return 1.0 / ProgressUpdateNumber;
			}
		}
		
		public string ActivityDescription
		{
			get
			{
				return ActivityDescription_;
			}
			set
			{
				if(ActivityDescription_ != value)
				{
					ActivityDescription_ = value;
					OnActivityDescriptionChanged();
				}
			}
		}
		#endregion	

		#region PauseData/ResultsSoFar

		public object PauseData
		{
			get
			{
				return PauseData_;
			}
			set
			{
				PauseData_ = value;
			}
		}

		public object ResultsSoFar
		{
			get
			{
				return ResultsSoFar_;
			}
			set
			{
				ResultsSoFar_ = value;
			}
		}
		#endregion	

		#region	Methods

		/// <summary>
		/// Starts a fresh run: a new calculator replaces the counts and the start/finish flags are
		/// cleared. ProgressUpdateNumber, StopEnabled and the timer settings are kept.
		/// </summary>
		public void Reset()
		{
			Progress_ = new CProgressCalculator(true);
			PreviousPercentage_ = 0;
			ActivityDescription_ = "";
			PauseData_ = null;
			ResultsSoFar_ = null;
			IsStopped_ = false;
			ExceptionCaught_ = null;
			ExecutionStartedOccured = false;
			ExecutionFinishedOccured = false;
		}
		#endregion	

		#region	Time Related

		bool UseTimeChangedEvent_ = false;
		System.Timers.Timer TimeChangedTimer_;
		TimeSpan TimeChangedEventUpdateInterval_ = TimeSpan.FromSeconds(1);

		public bool UseTimeChangedEvent
		{
			get
			{
				return UseTimeChangedEvent_;
			}
			// Each time true is set, InitializeTimeChangedTimer builds and starts a new timer;
			// false only stops the current one.
			set
			{
				UseTimeChangedEvent_ = value;
				if (value) InitializeTimeChangedTimer();
				else
				{
					if (TimeChangedTimer_ != null)
						TimeChangedTimer_.Stop();
				}
			}
		}

		public TimeSpan TimeChangedEventUpdateInterval
		{
			get { return TimeChangedEventUpdateInterval_; }
			set 
			{
				 TimeChangedEventUpdateInterval_ = value;
				 // Also changes the running timer's period, so a new interval takes effect without
				 // re-enabling the event.
				 if (TimeChangedTimer_ != null) TimeChangedTimer_.Interval = value.TotalMilliseconds;
			}
		}

		private void InitializeTimeChangedTimer()
		{
			TimeChangedTimer_ = new System.Timers.Timer(TimeChangedEventUpdateInterval.TotalMilliseconds);
			TimeChangedTimer_.Elapsed += new ElapsedEventHandler(TimeChangedTimer_Elapsed);
			TimeChangedTimer_.Start();
		}

		/// <summary>
		/// Runs on a timer thread. Once the run is stopped or finished the timer is stopped, but
		/// this tick still raises TimeChanged.
		/// </summary>
		private void TimeChangedTimer_Elapsed(object sender, ElapsedEventArgs args)
		{
			if (IsStopped && TimeChangedTimer_ != null)
				TimeChangedTimer_.Stop();
			if (UseTimeChangedEvent_ && TimeChangedTimer_ != null)
			{
				OnTimeChanged();
			}
		}	
		#endregion	

		#region	Stop Related

		/// <summary>
		/// Clears the previous run through Reset before raising ExecutionStarted, so each call
		/// begins a separate run.
		/// </summary>
		public void Start()
		{
			Reset();
			OnExecutionStarted();
		}

		/// <summary>
		/// Assigning through the CompleteCount setter raises the final PercentageChanged and
		/// ExecutionFinished, unless the count was already at TotalCount.
		/// </summary>
		public void Finish()
		{
			CompleteCount = TotalCount;
			ActivityDescription = "Successfully Finished";
		}

		/// <summary>
		/// Only sets the flag and the description; the worker leaves when it next calls
		/// ThrowExceptionIfStopped.
		/// </summary>
		public void Stop()
		{
			IsStopped_ = true;
			ActivityDescription = "Stopping...";
		}
		
		public bool IsStopped
		{
			get
			{
				return IsStopped_;
			}
		}

		/// <summary>
		/// OnExecutionFinished also sets IsStopped, so this throws after a finish or a reported
		/// error as well. ExecutionFinished is raised before the throw, so listeners learn of the
		/// end while the worker unwinds.
		/// </summary>
		public void ThrowExceptionIfStopped()
		{
			if(IsStopped)
			{
				ActivityDescription = "Stopped by User.";
				OnExecutionFinished();
				throw new COperationStoppedException();
			}
		}

		public bool StopEnabled
		{
			get
			{
				return StopEnabled_;
			}
			set
			{
				if(StopEnabled_ != value)
				{
					StopEnabled_ = value;
					OnStopEnabledChanged();
				}
			}
		}
		#endregion	

		#region	Exception Related

		/// <summary>
		/// Null and COperationStoppedException are ignored. A user stop that unwinds as an
		/// exception is therefore not reported as an error, and an earlier error is kept.
		/// </summary>
		public Exception ExceptionCaught
		{
			get
			{
				return ExceptionCaught_;
			}
			set
			{
				if (value != null && !(value is COperationStoppedException))
				{
					ExceptionCaught_ = value;
					ActivityDescription = "Operation was completed with error(s).";
					if (value is IUserException && (value as IUserException).HasUserMessage)
						ActivityDescription += (value as IUserException).UserMessage;
					// ExecutionFinished is raised before ExceptionOccured and marks the run as
					// stopped.
					OnExecutionFinished();
					OnExceptionOccured(value);
				}
			}
		}
		#endregion	

		#region Indivisible Stage Related

		int IndivisibleStageEndCount_;
		double IndivisibleStageUpdateAmount_;
		System.Timers.Timer IndivisibleStageTimer_;

		/// <summary>
		/// Simulates progress for a stage that cannot report its own steps. A timer adds
		/// IndivisibleStageUpdateAmount_ to CompleteCount on each tick until
		/// IndivisibleStageEndCount_ is reached, and StopIndivisibleStage must be called to end it.
		/// </summary>
		public void StartIndivisibleStage(int lengthInOperations, TimeSpan approximateStageTime)
		{
			IndivisibleStageEndCount_ = CompleteCount + lengthInOperations;
			
			double updateFrequency;
			double updateAmount = 1;				// number of operations you must have done in order to be able to update progress with this amount
			updateFrequency = 0.25;
			// Doubles the tick period from 0.25 s until one tick covers at least one operation or
			// the period reaches the stage time. Example: 10 operations over 10 s try 0.25 s (0.25
			// operations), then 0.5 s (0.5), then 1 s gives exactly 1, so the timer ticks every
			// 1000 ms and adds 1.
			while (updateFrequency < approximateStageTime.TotalSeconds)
			{
				updateAmount = updateFrequency * lengthInOperations / approximateStageTime.TotalSeconds;
				if (updateAmount >= 1) break;
				updateFrequency *= 2;
			}
			
			IndivisibleStageUpdateAmount_ = updateAmount;
			// System.Timers.Timer takes its interval in milliseconds.
			IndivisibleStageTimer_ = new System.Timers.Timer(updateFrequency * 1000);
			IndivisibleStageTimer_.Elapsed += new System.Timers.ElapsedEventHandler(Timer_Elapsed);
			IndivisibleStageTimer_.Start();
		}

		public void StartIndivisibleStage(double lengthInPercents, TimeSpan approximateStageTime)
		{
			if (lengthInPercents < 0 || lengthInPercents > 1)
				throw new ArgumentOutOfRangeException("First argument in StartIndivisibleStage method must be non-negative and less than 1.");
			// Example: 0.25 with TotalCount 40 gives 10 operations; fractions are floored.
			int lengthInOperations = (int)Math.Floor(lengthInPercents * TotalCount);
			StartIndivisibleStage(lengthInOperations, approximateStageTime);
		}

		public void StopIndivisibleStage()
		{
			StopIndivisibleStage(true);
		}

		/// <summary>
		/// Needs an earlier StartIndivisibleStage, because it uses that call's timer. With
		/// updateProgress true the count jumps straight to the stage end, so a slow simulation
		/// never leaves progress short.
		/// </summary>
		public void StopIndivisibleStage(bool updateProgress)
		{
			IndivisibleStageTimer_.Stop();
			if (IndivisibleStageEndCount_ != 0 && updateProgress)
				CompleteCount = IndivisibleStageEndCount_;
			IndivisibleStageTimer_.Elapsed -= new System.Timers.ElapsedEventHandler(Timer_Elapsed);
			IndivisibleStageTimer_.Dispose();
		}

		private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			// Increments are floored to whole operations and go through the CompleteCount setter,
			// so ticks raise the same events as real progress.
			if (CompleteCount < IndivisibleStageEndCount_) CompleteCount += (int)Math.Floor(IndivisibleStageUpdateAmount_);
			System.Windows.Forms.Application.DoEvents();
		}

		#endregion

		#region	Event Invocators

		private void OnCompleteCountChanged()
		{
			if (CompleteCountChanged != null)
				CompleteCountChanged(this, EventArgs.Empty);
		}

		private void OnActivityDescriptionChanged()
		{
			if (ActivityDescriptionChanged != null)
				ActivityDescriptionChanged(this, EventArgs.Empty);
		}

		public void OnExecutionStarted()
		{
			if (ExecutionStarted != null && !ExecutionStartedOccured)
			{
				ExecutionStartedOccured = true;
				ExecutionStarted(this, EventArgs.Empty);		
			}
		}

		public void OnExecutionFinished()
		{
			IsStopped_ = true;
			if (!ExecutionFinishedOccured)
			{
				ExecutionFinishedOccured = true;
				if (ExecutionFinished != null)
					ExecutionFinished(this, EventArgs.Empty);
			}
		}

		private void OnResultsSoFarUpdated()
		{
			if (ResultsSoFarUpdated != null)
				ResultsSoFarUpdated(this, EventArgs.Empty);
		}

		private void OnStopEnabledChanged()
		{
			if(StopEnabledChanged != null)
				StopEnabledChanged(this, EventArgs.Empty);
		}

		private void OnExceptionOccured(Exception e)
		{
			if (ExceptionOccured != null)
				ExceptionOccured(this, EventArgs.Empty);
		}

		private void OnPercentageChanged()
		{
			if (PercentageChanged != null)
				PercentageChanged(this, EventArgs.Empty);
			if (!UseTimeChangedEvent_ && TimeChanged != null)
 				TimeChanged(this, EventArgs.Empty);
		}
		
		private void OnTimeChanged()
		{
			if (TimeChanged != null)
				TimeChanged(this, EventArgs.Empty);
		}
		#endregion	
	}
}
