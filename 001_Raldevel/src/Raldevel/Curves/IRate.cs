using System;

namespace Raldevel.Curves
{
	/// <summary>
	/// Описание IRate.
	/// </summary>
	public interface IRate : IFactor
	{
		/// <summary>
		/// Rate for a tenor or for a date span.
		/// </summary>
		double Rate(double tenor);
		double Rate(DateTime dateCurrent, DateTime dateTill);
	}
}
