/*
 * Measures elapsed time for a counted operation across pauses and estimates the time left from the
 * share of items done. Start sets the first start time only once and marks the beginning of the
 * running stretch, and Pause adds that stretch to the stored total. Setting CompleteCount to
 * exactly TotalCount calls Stop. TimeLeft, EstimatedEndTime and PercentLeft are all derived from
 * CompletePercent and TimeTaken.
 */
using System;

namespace OperationProgress
{
	public class CProgressCalculator
	{
		private DateTime StartTime_ = DateTime.MinValue;
		private DateTime EndTime_;
		private DateTime ResumeTime_;
		private TimeSpan TimeTaken_ = new TimeSpan(0);
		private int TotalCount_ = 1;
		private int CompleteCount_ = 0;
		private bool IsCalculationFinished_ = false;

		public CProgressCalculator()
		{
		}
		public CProgressCalculator(bool autoStart)
		{
			if (autoStart) Start();
		}
		public DateTime StartTime
		{
			get
			{
				return StartTime_;
			}
		}
		public DateTime EndTime
		{
			get
			{
				return EndTime_;
			}
		} 
		public TimeSpan TimeTaken  
		{
			get
			{
				// Adds the current stretch, which runs to EndTime_ once finished or to now
				// otherwise, to the stored total.
				return ((IsCalculationFinished? EndTime_ : DateTime.Now).Subtract(ResumeTime_)).Add(TimeTaken_);
			}
		}
		public TimeSpan TimeLeft
		{
			get
			{
				// Zero progress gives zero instead of dividing by zero. Otherwise the pace so far
				// is extrapolated: 30 s taken at 0.25 complete gives 30 / 0.25 - 30 = 90 s left.
				if (CompletePercent == 0) return TimeSpan.FromMilliseconds(0);
				else
				{
					double val = TimeTaken.TotalMilliseconds;
					return TimeSpan.FromMilliseconds(val / CompletePercent - val);
				}
			}
		}
		public DateTime EstimatedEndTime
		{
			get
			{
				return DateTime.Now.Add(TimeLeft);
			}
		}
		public int TotalCount
		{
			get
			{
				return TotalCount_;
			}
			set
			{
				if (TotalCount < 0) throw new ArgumentOutOfRangeException("TotalCount must be non-negative integer.");
				TotalCount_ = value;
			}
		} 
		public int CompleteCount
		{
			get
			{
				return CompleteCount_;
			}
			set
			{
				if (TotalCount < 0) throw new ArgumentOutOfRangeException("CompleteCount must be non-negative integer.");
				CompleteCount_ = value;
				// Only exact equality stops: with TotalCount 10 and a count of 8, Increment(3)
				// reaches 11 and keeps running.
				if (CompleteCount_ == TotalCount_) Stop();
			}
		} 
		public void Increment()
		{
			CompleteCount += 1;
		}
		/// <summary>
		/// Increments by specified value
		/// </summary>

		public void Increment(int count)
		{
			if (count < 0) throw new ArgumentOutOfRangeException("CProgressCalculator.Increment argument must be non-negative value");
			CompleteCount += count;
		}
		public int CompleteLeft()
		{
			return TotalCount_ - CompleteCount_;
		}
		public bool IsCalculationFinished
		{
			get
			{
				return IsCalculationFinished_;
			}
		}
		public double CompletePercent
		{
			get
			{
				// This is a fraction from 0 to 1, not a percentage, and a TotalCount of 0 reads as
				// 0.
				if (TotalCount_ == 0) return 0;
				else return (double)CompleteCount_/(double)TotalCount_;
			}
		}
		public double PercentLeft
		{
			get
			{
				return 1.0 - CompletePercent;
			}
		}
		public void Start()
		{
			// A second Start keeps the first StartTime_ and only resets ResumeTime_, which is how
			// a paused calculation resumes.
			if (StartTime_ == DateTime.MinValue) StartTime_ = DateTime.Now ;
			ResumeTime_ = DateTime.Now;
		}
		public void Pause()
		{
			if (IsCalculationFinished_) throw new Exception("Error in CProgressCalculator class : Pause() called after Stop() method.");
			EndTime_ = DateTime.Now;
			// TimeSpan is immutable, so the sum returned by Add is stored back in TimeTaken_.
			TimeTaken_ = TimeTaken_.Add(EndTime_.Subtract(ResumeTime_));
		}
		public void Stop()
		{

			EndTime_ = DateTime.Now;
			TimeTaken_.Add(EndTime_.Subtract(ResumeTime_));
			IsCalculationFinished_ = true;
		}
	}
}
