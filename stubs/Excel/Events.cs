// Stand-in for the Excel object model (Excel COM interop, namespace Excel) as the ExcelLink code
// uses it: the event delegates, the event interface of the application, the reference styles and
// the two "underscore" interfaces that the code casts to.

namespace Excel
{
	public delegate void AppEvents_WorkbookBeforeCloseEventHandler(Workbook Wb, ref bool Cancel);
	public delegate void AppEvents_SheetActivateEventHandler(object Sh);
	public delegate void AppEvents_WorkbookActivateEventHandler(Workbook Wb);
	public delegate void AppEvents_NewWorkbookEventHandler(Workbook Wb);
	public delegate void AppEvents_SheetSelectionChangeEventHandler(object Sh, Range Target);
	public delegate void DocEvents_ChangeEventHandler(Range Target);
	public delegate void WorkbookEvents_SheetCalculateEventHandler(object Sh);

	/// <summary>
	/// Events of the application (the code casts the application to it for NewWorkbook).
	/// </summary>
	public interface AppEvents_Event
	{
		event AppEvents_NewWorkbookEventHandler NewWorkbook;
		event AppEvents_WorkbookBeforeCloseEventHandler WorkbookBeforeClose;
		event AppEvents_SheetActivateEventHandler SheetActivate;
		event AppEvents_WorkbookActivateEventHandler WorkbookActivate;
		event AppEvents_SheetSelectionChangeEventHandler SheetSelectionChange;
	}

	/// <summary>
	/// Workbook methods (the code casts a workbook to it for Activate).
	/// </summary>
	public interface _Workbook
	{
		void Activate();
	}

	/// <summary>
	/// Worksheet methods (the code casts a worksheet to it for get_Range).
	/// </summary>
	public interface _Worksheet
	{
		Range get_Range(object Cell1, object Cell2);
	}

	/// <summary>
	/// Style of a cell reference: A1 ("$B$12") or R1C1 ("R12C2").
	/// </summary>
	public enum XlReferenceStyle
	{
		xlA1 = 1,
		xlR1C1 = -4150
	}
}
