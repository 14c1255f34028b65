/*
 * Decides when a Monte Carlo run has enough samples. NewValue adds each sample to a running count,
 * sum and sum of squares. IsStopped uses these to estimate the standard error of the mean,
 * optionally divides it by the mean, multiplies it by SigmaNumber and compares the result with
 * Epsilon. Reset clears the sums so the instance can be reused.
 */
using System;
using DraroVel;
using DraroVel.Validation;

namespace Calculators
{
	public class CMonteCarloStopAlgorithm
	{
		private double Epsilon_ = 0.01;
		private enmSimulationEpsilonType
			EpsilonType_ = enmSimulationEpsilonType.Absolute;
		
		private double SigmaNumber_ = 3.0;
		
		private double
			ValuesSum_ = 0.0,
			ValuesSquareSum_ = 0.0;
		
		private int
			IterationsNumber_ = 0;
		
		public CMonteCarloStopAlgorithm(double epsilon, enmSimulationEpsilonType epsilonType)
		{
			Epsilon = epsilon;
			EpsilonType = epsilonType;
			
			Reset();
		}
		
		public CMonteCarloStopAlgorithm(CCalculatorsSettings settings)
			: this(settings.IterationsEpsilon, settings.IterationsEpsilonType)
		{}
		
		public double Epsilon
		{
			get
			{
				return Epsilon_;
			}
			set
			{
				if (value <= 0)
					throw new UserException("The iterations epsilon must be positive.");
				
				Epsilon_ = value;
			}
		}
		
		public enmSimulationEpsilonType EpsilonType
		{
			get
			{
				return EpsilonType_;
			}
			set
			{
				EpsilonType_ = value;
			}
		}
		
		public double SigmaNumber
		{
			get
			{
				return SigmaNumber_;
			}
			set
			{
				if (value <= 0)
					throw new UserException("The sigma number must be positive.");
				
				SigmaNumber_ = value;
			}
		}
		
		public void Reset()
		{
			ValuesSum_ = ValuesSquareSum_ = 0.0;
			IterationsNumber_ = 0;
		}
		
		public void NewValue(double value)
		{
			// Once the rule is met, further values are ignored, so the sums stay as they were at
			// the stopping point.
			if (!IsStopped)
			{
				IterationsNumber_++;
				
				ValuesSum_ += value;
				ValuesSquareSum_ += value * value;
			}
		}
		
		public bool IsStopped
		{
			get
			{
				bool isStopped = false;
				
				// With fewer than ten values the run never stops.
				if (IterationsNumber_ >= 10)
				{
					// Example: five 1s and five 3s give sum 20 and square sum 50, so average 2,
					// dispersion 5 - 4 = 1 and error 0.1. That makes absoluteValue about 0.316,
					// and with sigma 3 the result is about 0.95, which is not below 0.01. Math.Max
					// keeps rounding from producing a negative value under the root.
					double
						average = ValuesSum_ / IterationsNumber_,
						dispersion = ValuesSquareSum_ / IterationsNumber_
						- average * average,
						error = dispersion / IterationsNumber_,
						absoluteValue = Math.Sqrt(Math.Max(0, error)),
						result;
					
					// A zero mean falls back to the absolute error, which avoids dividing by zero.
					if (EpsilonType == enmSimulationEpsilonType.Relative
					    && average != 0)
					{
						result = absoluteValue / average;
						absoluteValue = result;
					}
					else
					{
						result = absoluteValue;
					}
					
					result = Math.Abs(result) * SigmaNumber;
					
					isStopped = result < Epsilon;
				}
				
				return isStopped;
			}
		}
	}
}
