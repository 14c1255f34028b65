/*
 * Contract for an object tied to an Excel link that reads linked values, checks beforehand whether
 * it can, records read errors and signals connection changes.
 */
using System;
using DraroVel;

namespace ExcelLink
{
	/// <summary>
	/// Description of IHasExcelLink.
	/// </summary>
	public interface IHasExcelLink
	{
		CExcelLink ExcelLink { get; set; }
		void ReadExcelLinks();
		bool CanReadExcelLinks(object valueObject, ref string description);
		bool ReadExcelLinksErrorOccured { get; set; }
		event EventHandler ExcelConnectionChanged;
	}
}
