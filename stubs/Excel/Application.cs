// Stand-in for the Excel host program (Excel COM interop, namespace Excel): the application with
// its open workbooks, the active workbook, sheet and selection, workbook-level names, and the
// application events, raised on the calling thread when a workbook is added, activated or closed,
// a sheet is activated or a selection changes.
// In place of the running object table, the application last started (and not quit) is
// Application.Running; that is the one a client connecting to "the running Excel" takes.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Excel
{
	/// <summary>
	/// The Excel application.
	/// </summary>
	public class Application : AppEvents_Event
	{
		#region Running instance

		static Application Running_;

		/// <summary>
		/// The running Excel application (the last one started and not quit), or null.
		/// </summary>
		public static Application Running
		{
			get { return Running_; }
		}

		#endregion

		Workbooks Workbooks_;
		Workbook ActiveWorkbook_;
		int NextBookNumber_ = 1;

		/// <summary>
		/// Starts an Excel application with no workbook open; it becomes the running one.
		/// </summary>
		public Application()
		{
			Workbooks_ = new Workbooks(this);
			Running_ = this;
		}

		#region Properties

		public Workbooks Workbooks
		{
			get { return Workbooks_; }
		}

		/// <summary>
		/// The active workbook, or null when no workbook is open.
		/// </summary>
		public Workbook ActiveWorkbook
		{
			get { return ActiveWorkbook_; }
		}

		/// <summary>
		/// The active sheet of the active workbook, or null.
		/// </summary>
		public object ActiveSheet
		{
			get { return ActiveWorkbook_ == null ? null : ActiveWorkbook_.ActiveSheet; }
		}

		/// <summary>
		/// The selected range of the active sheet, or null.
		/// </summary>
		public object Selection
		{
			get
			{
				Worksheet sheet = ActiveSheet as Worksheet;
				return sheet == null ? null : sheet.Selection;
			}
		}

		/// <summary>
		/// The names of the active workbook.
		/// </summary>
		public Names Names
		{
			get
			{
				if (ActiveWorkbook_ == null)
					throw new COMException("No workbook is open.");
				return ActiveWorkbook_.Names;
			}
		}

		public bool Visible { get; set; }

		public bool ScreenUpdating { get; set; } = true;

		#endregion

		#region Events

		public event AppEvents_WorkbookBeforeCloseEventHandler WorkbookBeforeClose;
		public event AppEvents_SheetActivateEventHandler SheetActivate;
		public event AppEvents_WorkbookActivateEventHandler WorkbookActivate;
		public event AppEvents_NewWorkbookEventHandler NewWorkbook;
		public event AppEvents_SheetSelectionChangeEventHandler SheetSelectionChange;

		#endregion

		#region Methods

		/// <summary>
		/// Closes every workbook (each may cancel its close) and ends the application; it is no
		/// longer the running one.
		/// </summary>
		public void Quit()
		{
			foreach (Workbook workbook in new List<Workbook>(Workbooks_.List))
				workbook.Close();
			if (Running_ == this)
				Running_ = null;
		}

		#endregion

		#region Internal: workbook life and events

		internal string NextBookName()
		{
			return "Book" + (NextBookNumber_++);
		}

		internal void Activated(Workbook workbook)
		{
			if (ActiveWorkbook_ == workbook)
				return;
			ActiveWorkbook_ = workbook;
			if (workbook != null && WorkbookActivate != null)
				WorkbookActivate(workbook);
		}

		internal void Added(Workbook workbook)
		{
			if (NewWorkbook != null)
				NewWorkbook(workbook);
			Activated(workbook);
		}

		/// <summary>
		/// Raises WorkbookBeforeClose; false when a handler cancels the close.
		/// </summary>
		internal bool BeforeClose(Workbook workbook)
		{
			bool cancel = false;
			if (WorkbookBeforeClose != null)
				WorkbookBeforeClose(workbook, ref cancel);
			return !cancel;
		}

		internal void Closed(Workbook workbook)
		{
			Workbooks_.List.Remove(workbook);
			if (ActiveWorkbook_ == workbook)
			{
				ActiveWorkbook_ = null;
				if (Workbooks_.List.Count > 0)
					Activated(Workbooks_.List[Workbooks_.List.Count - 1]);
			}
		}

		internal void RaiseSheetActivate(Worksheet sheet)
		{
			if (SheetActivate != null)
				SheetActivate(sheet);
		}

		internal void RaiseSheetSelectionChange(Worksheet sheet, Range target)
		{
			if (SheetSelectionChange != null)
				SheetSelectionChange(sheet, target);
		}

		#endregion
	}

	/// <summary>
	/// The open workbooks of an application.
	/// </summary>
	public class Workbooks : IEnumerable
	{
		Application Application_;
		internal List<Workbook> List = new List<Workbook>();

		internal Workbooks(Application application)
		{
			Application_ = application;
		}

		public int Count
		{
			get { return List.Count; }
		}

		/// <summary>
		/// Workbook by 1-based index or by name.
		/// </summary>
		public Workbook this[object Index]
		{
			get
			{
				if (Index is string)
				{
					foreach (Workbook workbook in List)
						if (string.Equals(workbook.Name, (string)Index, StringComparison.OrdinalIgnoreCase))
							return workbook;
					throw new COMException("Workbook not found: " + Index);
				}
				int i = Convert.ToInt32(Index);
				if (i < 1 || i > List.Count)
					throw new COMException("Workbook index out of range: " + i);
				return List[i - 1];
			}
		}

		/// <summary>
		/// Opens a new workbook ("Book1", "Book2", ...) with the sheets Sheet1 to Sheet3; it
		/// becomes the active workbook.
		/// </summary>
		public Workbook Add(object Template = null)
		{
			Workbook workbook = new Workbook(Application_, Application_.NextBookName());
			List.Add(workbook);
			Application_.Added(workbook);
			return workbook;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Workbook>(List).GetEnumerator();
		}
	}

	/// <summary>
	/// The defined names of a workbook.
	/// </summary>
	public class Names : IEnumerable
	{
		Workbook Workbook_;
		internal List<Name> List = new List<Name>();

		internal Names(Workbook workbook)
		{
			Workbook_ = workbook;
		}

		public int Count
		{
			get { return List.Count; }
		}

		/// <summary>
		/// Defines (or redefines) a name referring to a range, as "=Sheet1!B12".
		/// </summary>
		public Name Add(object Name, object RefersTo, object Visible, object MacroType, object ShortcutKey, object Category,
			object NameLocal, object RefersToLocal, object CategoryLocal, object RefersToR1C1, object RefersToR1C1Local)
		{
			string name = Convert.ToString(Name);
			string refersTo = Convert.ToString(RefersTo);
			if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(refersTo))
				throw new COMException("A name and the range it refers to are required.");
			List.RemoveAll(n => string.Equals(n.Name, name, StringComparison.OrdinalIgnoreCase));
			Name result = new DefinedName(Workbook_, name, refersTo);
			List.Add(result);
			return result;
		}

		public IEnumerator GetEnumerator()
		{
			return List.GetEnumerator();
		}

		internal Name Find(string name)
		{
			foreach (Name n in List)
				if (string.Equals(n.Name, name, StringComparison.OrdinalIgnoreCase))
					return n;
			return null;
		}
	}

	/// <summary>
	/// A defined name.
	/// </summary>
	public interface Name
	{
		string Name { get; }

		string RefersTo { get; }

		/// <summary>
		/// The range the name refers to.
		/// </summary>
		Range RefersToRange { get; }
	}

	/// <summary>
	/// A defined name of a workbook; its text is the name.
	/// </summary>
	internal class DefinedName : Name
	{
		Workbook Workbook_;
		string Name_;
		string RefersTo_;

		internal DefinedName(Workbook workbook, string name, string refersTo)
		{
			Workbook_ = workbook;
			Name_ = name;
			RefersTo_ = refersTo.StartsWith("=") ? refersTo : "=" + refersTo;
		}

		public string Name
		{
			get { return Name_; }
		}

		public string RefersTo
		{
			get { return RefersTo_; }
		}

		public Range RefersToRange
		{
			get { return Workbook_.ResolveReference(RefersTo_.Substring(1)); }
		}

		public override string ToString()
		{
			return Name_;
		}
	}
}
