/*
 * Contract returning a conversion value between two currencies for a date, a current flag and a
 * dataset.
 */
using System;
using DbObjects;

namespace Raldevel 
{
	/// <summary>
	/// IFxRatesProvider  interface summary.
	/// </summary>
	public interface IFxRatesProvider
	{
		double Convert(CCurrency currencyFrom, CCurrency currencyTill, DateTime date, bool isCurrent, CDataset dataset);
	}
}
