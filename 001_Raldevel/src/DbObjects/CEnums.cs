/*
 * Fixed numeric codes for asset types, day types and months.
 */
using System;

namespace DbObjects
{
	public enum enmAssetTypes
	{
		Stock = 0, 
		Bond = 1, 
		Index = 2, 
		Currency = 3, 
		CurrencyPair = 4
	}

	public enum enmDayTypes
	{
		RegularWorkday = 0, 
		RegularWeekend = 1, 
		WorkdayOnWeekend = 2, 
		HolidayDuringWorkweek = 3
	}

	/// <summary>
	/// Months are numbered from 0, so January is 0 and December is 11, one less than
	/// DateTime.Month.
	/// </summary>
	public enum enmMonth
	{
		January = 0, 
		February = 1, 
		March = 2, 
		April = 3, 
		May = 4, 
		June = 5, 
		July = 6, 
		August = 7, 
		September = 8, 
		October = 9, 
		November = 10, 
		December = 11
	}
}
