/*
 * Finds by bisection the x in [minimumX, maximumX] where FunctionValue(x) comes within accuracy of
 * a target value, halving the interval on each step. FunctionValue calls the Function delegate by
 * default, and a subclass may override it to supply the curve itself.
 */
using System;

namespace BaseClasses
{
	public class CSolver
	{
		public delegate double FunctionDelegate( double x );

		private FunctionDelegate Function_;

		public CSolver()
		{
		}

		public CSolver( FunctionDelegate function )
		{
			Function = function;
		}

		public double Solve( double targetValue, double minimumX, double maximumX )
		{
			double result = Solve( targetValue, minimumX, maximumX, 1e-05, 200 );
			return result;
		}

		public double Solve( double targetValue, double minimumX, double maximumX, double accuracy, int maximumIterations )
		{
			double result = double.NaN;
			double lowerLimitX = minimumX;
			double upperLimitX = maximumX;

			result = (upperLimitX + lowerLimitX)*0.5;
			for( int i=0; i<maximumIterations; i++ )
			{
				double functionResult = FunctionValue( result );
				double bracket = functionResult - targetValue;
				if( Math.Abs( bracket ) < accuracy )
				{
					break;
				}
				// This assumes the function rises over the interval, because a value below the
				// target moves the lower limit up. For example, with f(x)=x*x, a target of 4 and
				// the interval [0,4], the first midpoint is 2, f(2)=4, and 2 is returned at once.
				if( bracket < 0 ) lowerLimitX = result; else upperLimitX = result;
				result = (upperLimitX + lowerLimitX)*0.5;
			}
			return result;
		}

		public virtual double FunctionValue( double x )
		{
			double r = Function( x );
			return r;
		}

		public FunctionDelegate Function
		{
			get
			{
				return Function_;
			}
			set
			{
				Function_ = value;
			}
		}
	}
}
