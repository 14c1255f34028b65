using BaseClasses;

namespace Raldevel.Curves
{
	public enum enmBases
	{
		/// <summary>
		/// ACT/360 and ACT/365 carry their day-count denominator as their value; ACTACT (1) counts a year's length.
		/// </summary>
		[DisplayName("ACT/ACT")]
		ACTACT = 1,
		[DisplayName("ACT/360")]
		ACT360 = 360,
		[DisplayName("ACT/365")]
		ACT365 = 365
	}

	public enum enmInterpolationMethod
	{                   
		/// <summary>
		/// Explicit values; stored settings may hold these numbers.
		/// </summary>
		Spline = 0, 
		Linear = 1, 
		Simple = 2
	}
}
