/*
 * Contract for a factor computed from a tenor, from a day range, or from a current date with a
 * date range.
 */
using System;

namespace Raldevel.Curves
{
	/// <summary>
	/// Описание IFactor.
	/// </summary>
	public interface IFactor
	{
		double Factor(double tenor);
		double Factor(double daysFrom, double daysTill);
		double Factor(DateTime dateCurrent, DateTime dateFrom, DateTime dateTill);
	}
}
