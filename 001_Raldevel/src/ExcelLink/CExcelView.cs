/*
 * Keeps an abstract view in step with the workbook and worksheet that are active in Excel.
 * Subclasses supply SetView and ClearView, and this base calls them whenever the selection
 * changes. The constructor subscribes to CExcelHelper's static ExcelFound and ExcelDied events.
 * ExcelFound reads the active book and sheet, calls SetView, then attaches the Application event
 * handlers; ExcelDied and Dispose detach them. Every Excel call runs with the thread culture
 * switched to LCID 1033, and the old culture is restored in a finally block.
 */
using System;
using Excel;

namespace ExcelLink
{
	public abstract class CExcelView
	{
		#region Event Handling

		/// <summary>
		/// Kept in fields so that the delegate instances added in CExcelHelper_ExcelFound are the
		/// same ones removed in CExcelHelper_ExcelDied and Dispose.
		/// </summary>
		private Excel.AppEvents_WorkbookBeforeCloseEventHandler EventDel_BeforeBookClose;
		private Excel.AppEvents_SheetActivateEventHandler EventDel_SheetActivate;
		private Excel.AppEvents_WorkbookActivateEventHandler EventDel_WorkbookActivate;
		/// <summary>
		/// Bound to WorkbookActivate in the constructor, so a newly created workbook is handled
		/// exactly like an activated one.
		/// </summary>
		private Excel.AppEvents_NewWorkbookEventHandler EventDel_NewWorkbook;
		#endregion Event Handling

		#region View Handling

		#region Excel Handling
		/// <summary>
		/// SetView runs after the selection fields are updated, and ClearView runs before they are
		/// cleared, so implementations can read SelectedWorkbook and SelectedWorksheet in both.
		/// </summary>
		abstract public void SetView();
		abstract public void ClearView();
		#endregion Excel Handling

		/// <summary>
		/// Hands the Excel event handlers on and follows CExcelHelper; Dispose unhooks them.
		/// </summary>
		protected CExcelView()
		{
			EventDel_BeforeBookClose = BeforeBookClose;
			EventDel_SheetActivate = SheetActivate;
			EventDel_WorkbookActivate = WorkbookActivate;
			EventDel_NewWorkbook = WorkbookActivate;
			CExcelHelper.ExcelFound += new CExcelHelper.ExcelFoundHandler(CExcelHelper_ExcelFound);
			CExcelHelper.ExcelDied += new CExcelHelper.ExcelDiedHandler(CExcelHelper_ExcelDied);
		}

		~CExcelView()
		{
			// Do not re-create Dispose clean-up code here.
			// Calling Dispose(false) is optimal for readability and maintainability.
			Dispose( false );
		}

		/// <summary>
		/// Finalization is suppressed first, so the finalizer's Dispose(false) cannot run a second
		/// time after this explicit dispose.
		/// </summary>
		public virtual void Dispose()
		{
			System.GC.SuppressFinalize( this );
			// Dispose of the managed and unmanaged resources.
			Dispose( true );
		}


		/// <summary>
		/// Only the disposing path detaches from CExcelHelper and Excel. Both paths drop the
		/// workbook and worksheet references, but the cached Bookname and Sheetname are left
		/// unchanged.
		/// </summary>
		protected virtual void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Free other state (managed objects).
				CExcelHelper.ExcelFound -= new CExcelHelper.ExcelFoundHandler(CExcelHelper_ExcelFound);
				CExcelHelper.ExcelDied -= new CExcelHelper.ExcelDiedHandler(CExcelHelper_ExcelDied);
				// When no Application is present there are no Excel handlers to remove and
				// ClearView is not called. Any exception from detaching the COM events is ignored,
				// so Dispose still completes.
				if(CExcelHelper.Application != null)
				{
					ClearView();
					try
					{
						CExcelHelper.Application.WorkbookBeforeClose -= EventDel_BeforeBookClose;
						CExcelHelper.Application.SheetActivate -= EventDel_SheetActivate;
						CExcelHelper.Application.WorkbookActivate -= EventDel_WorkbookActivate;
						((Excel.AppEvents_Event)CExcelHelper.Application).NewWorkbook -= EventDel_NewWorkbook;
					}
					catch
					{
					}
				}
			}
			SelectedWorksheet_	= null;
			SelectedWorkbook_	= null;
		}




		#region Properties

		public virtual Excel.Workbook SelectedWorkbook
		{
			get {return SelectedWorkbook_;}
			set
			{
				if (value == null)
				{
					SelectedWorkbook_ = null;
					Bookname_ = "";
				}
				else 
				{
					SelectedWorkbook_ = value;
					// The Name read happens under culture 1033, and the finally block restores the
					// caller's culture even if the read throws.
					System.Globalization.CultureInfo	ExCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
					System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(1033);
					try
					{
						Bookname_ = SelectedWorkbook_.Name;
					}
					catch (Exception e)
					{
						// A failed Name read writes the thread id, the time, the method, the
						// message and the stack trace to Trace at indent 4. The workbook reference
						// stays set, but Bookname becomes empty.
						System.Diagnostics.Trace.WriteLine(System.AppDomain.GetCurrentThreadId() + "\t" + System.DateTime.Now.ToString("HH:mm:ss") + ":" + System.Reflection.MethodBase.GetCurrentMethod().Name + ":\t\tException in set_SelectedWorkbook.");
						System.Diagnostics.Trace.IndentLevel = 4;
						System.Diagnostics.Trace.WriteLine("Message: " + e.Message);
						System.Diagnostics.Trace.WriteLine("Stack Trace: " + e.StackTrace);
						System.Diagnostics.Trace.IndentLevel = 0;
						Bookname_ = "";
					}
					finally
					{
						System.Threading.Thread.CurrentThread.CurrentCulture = ExCulture;
					}
				}
			}
		}
		public string Bookname
		{
			get {return Bookname_;}
		}
		public virtual Excel.Worksheet SelectedWorksheet
		{
			get {return SelectedWorksheet_;}
			set
			{
				if (value == null)
				{
					SelectedWorksheet_ = null;
					Sheetname_ = "";
				}
				else 
				{
					SelectedWorksheet_ = value;
					System.Globalization.CultureInfo	ExCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
					System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(1033);
					try
					{
						Sheetname_ = SelectedWorksheet_.Name;
					}
					catch (Exception e)
					{
						System.Diagnostics.Trace.WriteLine(System.AppDomain.GetCurrentThreadId() + "\t" + System.DateTime.Now.ToString("HH:mm:ss") + ":" + System.Reflection.MethodBase.GetCurrentMethod().Name + ":\t\tException in set_SelectedWorksheet.");
						System.Diagnostics.Trace.IndentLevel = 4;
						System.Diagnostics.Trace.WriteLine("Message: " + e.Message);
						System.Diagnostics.Trace.WriteLine("Stack Trace: " + e.StackTrace);
						System.Diagnostics.Trace.IndentLevel = 0;
						Sheetname_ = "";
					}
					finally
					{
						System.Threading.Thread.CurrentThread.CurrentCulture = ExCulture;
					}
				}
			}
		}
		public string Sheetname
		{
			get {return Sheetname_;}
		}
		public bool AutoSetView
		{
			get {return AutoSetView_;}
			set
			{
				// Turning AutoSetView off also clears both dependent flags, so neither can stay
				// true without it.
				AutoSetView_ = value;
				if (!AutoSetView)
				{
					AutoSelectView_ = false;
					AutoSelectExcel_ = false;
				}
			}
		}
		public bool AutoSelectView
		{
			get {return AutoSelectView_;}
			set
			{
				// When AutoSetView is off, assigning false is a no-op because the flag is already
				// false, while assigning true throws.
				if (AutoSetView)
				{
					AutoSelectView_ = value;
				}
				else
				{
					if (value)
						throw new ExcelLinkException("Auto selection of view is prohibited when auto set of view is not set");
				}
			}
		}
		public bool AutoSelectExcel
		{
			get {return AutoSelectExcel_;}
			set
			{
				if (AutoSetView)
				{
					AutoSelectExcel_ = value;
				}
				else
				{
					if (value)
						throw new ExcelLinkException("Activation of Excel is prohibited when auto set of view is not set");
				}
			}
		}

		#endregion Properties
		#endregion View Handling

		/// <summary>
		/// The name fields start as null, not "", until a setter or an event handler assigns them.
		/// </summary>
		private Excel.Workbook		SelectedWorkbook_;
		private string				Bookname_;
		private Excel.Worksheet		SelectedWorksheet_;
		private string				Sheetname_;
		private bool				AutoSetView_	= false;
		private bool				AutoSelectView_	= false;
		private bool				AutoSelectExcel_= false;

		#region Event Functions

		/// <summary>
		/// Reacts only when AutoSetView is on, and never sets Cancel. The closing workbook still
		/// counts in Workbooks, so a Count of at most 1 means it is the last one. For example, with
		/// two books open the Count is 2, so the else branch runs.
		/// </summary>
		private void BeforeBookClose(Excel.Workbook Wb, ref bool Cancel )
		{
			if (AutoSetView)
			{
				System.Globalization.CultureInfo	ExCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
				System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(1033);
				try
				{
					if (CExcelHelper.Application.Workbooks == null || CExcelHelper.Application.Workbooks.Count <= 1)
					{		// Closing the last workbook, similar WorkbookActivate with null. Clear view
						ClearView();
						SelectedWorkbook = null;
					}
					else
					{
						// SetView is called with SelectedWorkbook null here. Implementations must
						// handle having no selected workbook until a later activation event sets
						// one.
						ClearView();
						SelectedWorkbook = null;
						SetView();
					}
				}
				finally
				{
					System.Threading.Thread.CurrentThread.CurrentCulture = ExCulture;
				}
			}	// End if (AutoSetView)
		}


		private void SheetActivate(object Sh)
		{
			// Chart sheets and other non-worksheet sheets are ignored, so the current selection
			// stays as it is.
			if (!(Sh is Excel.Worksheet))
				return;

			if (AutoSetView)
			{
				System.Globalization.CultureInfo	ExCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
				System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(1033);
				try
				{
					// If the same book and sheet names are already selected, SetView is not called
					// again. Any return inside the try still restores the culture through finally.
					if (SelectedWorksheet != null && Bookname_ == ((Excel.Workbook)((Excel.Worksheet)Sh).Parent).Name && Sheetname_ == ((Excel.Worksheet)Sh).Name)
						return;

					// These lines assign the backing fields directly, so the property setters'
					// trace logging does not apply and exceptions propagate to Excel.
					SelectedWorkbook_ = (Excel.Workbook)((Excel.Worksheet)Sh).Parent;
					
					if (SelectedWorkbook_ == null)
					{
						Bookname_ = "";
					}
					else
					{
						Bookname_ = SelectedWorkbook_.Name;
					}

					SelectedWorksheet_ = (Excel.Worksheet)Sh;
					Sheetname_ = SelectedWorksheet_.Name;
					SetView();
				}
				finally
				{
					System.Threading.Thread.CurrentThread.CurrentCulture = ExCulture;
				}
			}	// End if (AutoSetView)
		}

		private void WorkbookActivate(Excel.Workbook Wb)
		{
			System.Globalization.CultureInfo	ExCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(1033);
			try
			{
				// Excel is made visible and screen updating is switched on for every activation,
				// even when AutoSetView is off.
				CExcelHelper.Application.Visible = true;
				CExcelHelper.Application.ScreenUpdating = true;

				if (AutoSetView)
				{
					// Returns early when a workbook is already selected and its name matches,
					// which skips the worksheet refresh and SetView.
					if (SelectedWorkbook != null && Bookname_ == Wb.Name)
						return;
					SelectedWorkbook_ = Wb;

					if (SelectedWorkbook_ == null)
					{
						Bookname_ = "";
					}
					else
					{
						Bookname_ = SelectedWorkbook_.Name;
					}

					// If the active sheet is not a worksheet, the code falls back to the first
					// worksheet. Excel collections are 1-based, so index 1 is the first.
					object	Sh = Wb.ActiveSheet;
					if (Sh is Excel.Worksheet)
					{
						SelectedWorksheet_ = (Excel.Worksheet)Sh;
					}
					else
					{
						SelectedWorksheet_ = (Excel.Worksheet)Wb.Worksheets[1];
					}

					if (SelectedWorksheet_ == null)
					{
						Sheetname_ = "";
					}
					else 
					{
						Sheetname_ = SelectedWorksheet_.Name;
					}
					SetView();
				}	// End if AutoSetView
			}
			finally
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = ExCulture;
			}
		}

		protected void CExcelHelper_ExcelFound()
		{
			System.Globalization.CultureInfo	ExCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(1033);
			try
			{
				// Unlike the other handlers, this one is not gated by AutoSetView, so it selects
				// the active book and calls SetView whenever Excel is found.
				SelectedWorkbook_ = CExcelHelper.Application.ActiveWorkbook;
				if (SelectedWorkbook_ == null)
				{
					Bookname_ = "";
				}
				else
				{
					Bookname_ = SelectedWorkbook_.Name;
				}

				object	Sh = CExcelHelper.Application.ActiveSheet;
				// If the active sheet is not a worksheet, the previous worksheet and Sheetname are
				// kept.
				if (Sh is Excel.Worksheet)
				{
					SelectedWorksheet_ = (Excel.Worksheet)Sh;
					if (SelectedWorksheet_ == null)
					{
						Sheetname_ = "";
					}
					else 
					{
						Sheetname_ = SelectedWorksheet_.Name;
					}
				}

				SetView();
				// The Excel handlers are attached only after the first SetView, so events can only
				// reach this view once it has been set up.
				CExcelHelper.Application.WorkbookBeforeClose += EventDel_BeforeBookClose;
				CExcelHelper.Application.SheetActivate += EventDel_SheetActivate;
				CExcelHelper.Application.WorkbookActivate += EventDel_WorkbookActivate;
				((Excel.AppEvents_Event)CExcelHelper.Application).NewWorkbook += EventDel_NewWorkbook;
			}
			finally
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = ExCulture;
			}
		}

		/// <summary>
		/// Only detaches the Excel handlers. ClearView is not called, and the selected workbook,
		/// worksheet and names keep their last values.
		/// </summary>
		private void CExcelHelper_ExcelDied()
		{
			if(CExcelHelper.Application != null)
			{
				System.Globalization.CultureInfo	ExCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
				System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(1033);
				try
				{
					CExcelHelper.Application.WorkbookBeforeClose -= EventDel_BeforeBookClose;
					CExcelHelper.Application.SheetActivate -= EventDel_SheetActivate;
					CExcelHelper.Application.WorkbookActivate -= EventDel_WorkbookActivate;
					((Excel.AppEvents_Event)CExcelHelper.Application).NewWorkbook -= EventDel_NewWorkbook;
				}
				finally
				{
					System.Threading.Thread.CurrentThread.CurrentCulture = ExCulture;
				}
			}
		}
		#endregion	// Event Functions
	}
}
