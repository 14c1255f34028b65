// Stand-in for the Excel workbook and its sheets (Excel COM interop, namespace Excel): a workbook
// holds worksheets whose cells hold values; it is activated and closed through the application,
// which raises the matching application events. A workbook is not saved to or read from a file:
// its FullName is its name ("Book1"). Cells hold values only (no formulas are calculated).

using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Excel
{
	/// <summary>
	/// An open workbook.
	/// </summary>
	public class Workbook : _Workbook
	{
		Application Application_;
		string Name_;
		Sheets Worksheets_;
		Names Names_;
		Worksheet ActiveSheet_;
		bool IsClosed_;

		internal Workbook(Application application, string name)
		{
			Application_ = application;
			Name_ = name;
			Names_ = new Names(this);
			Worksheets_ = new Sheets();
			for (int i = 1; i <= 3; i++)
				Worksheets_.List.Add(new Worksheet(this, "Sheet" + i));
			ActiveSheet_ = Worksheets_.List[0];
		}

		#region Properties

		public string Name
		{
			get { return Name_; }
		}

		/// <summary>
		/// Full path of the workbook file; a workbook never saved has its name only.
		/// </summary>
		public string FullName
		{
			get { return Name_; }
		}

		public Application Application
		{
			get { return Application_; }
		}

		public Sheets Worksheets
		{
			get { return Worksheets_; }
		}

		public Sheets Sheets
		{
			get { return Worksheets_; }
		}

		public object ActiveSheet
		{
			get { return ActiveSheet_; }
		}

		public Names Names
		{
			get { return Names_; }
		}

		#endregion

		/// <summary>
		/// Raised after a sheet of this workbook has been recalculated (after every change of a value).
		/// </summary>
		public event WorkbookEvents_SheetCalculateEventHandler SheetCalculate;

		#region Methods

		/// <summary>
		/// Makes this the active workbook (raises the application's WorkbookActivate when it changes).
		/// </summary>
		public void Activate()
		{
			CheckOpen();
			Application_.Activated(this);
		}

		/// <summary>
		/// Closes the workbook, unless a WorkbookBeforeClose handler cancels it.
		/// </summary>
		public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
		{
			if (IsClosed_)
				return;
			if (!Application_.BeforeClose(this))
				return;
			IsClosed_ = true;
			Application_.Closed(this);
		}

		#endregion

		#region Internal

		internal bool IsClosed
		{
			get { return IsClosed_; }
		}

		internal void CheckOpen()
		{
			if (IsClosed_)
				throw new COMException("The workbook " + Name_ + " has been closed.");
		}

		internal void SheetActivated(Worksheet sheet)
		{
			Activate();
			if (ActiveSheet_ == sheet)
				return;
			ActiveSheet_ = sheet;
			Application_.RaiseSheetActivate(sheet);
		}

		internal void RaiseSheetCalculate(Worksheet sheet)
		{
			if (SheetCalculate != null)
				SheetCalculate(sheet);
		}

		internal Worksheet FindSheet(string name)
		{
			foreach (Worksheet sheet in Worksheets_.List)
				if (string.Equals(sheet.Name, name, StringComparison.OrdinalIgnoreCase))
					return sheet;
			return null;
		}

		/// <summary>
		/// Range of a reference in this workbook: "Sheet1!B12", "'[Book1]Sheet1'!$B$12:$C$13", a
		/// defined name, or a cell address on the active sheet.
		/// </summary>
		internal Range ResolveReference(string reference)
		{
			CheckOpen();
			Name name = Names_.Find(reference.Trim());
			if (name != null)
				return name.RefersToRange;

			string path, book, sheetName, cells;
			CellAddress.SplitReference(reference, out path, out book, out sheetName, out cells);
			if (book.Length > 0 && !string.Equals(book, Name_, StringComparison.OrdinalIgnoreCase))
				throw new COMException("The reference " + reference + " is not in the workbook " + Name_ + ".");
			Worksheet sheet = sheetName.Length > 0 ? FindSheet(sheetName) : ActiveSheet_;
			if (sheet == null)
				throw new COMException("There is no sheet " + sheetName + " in the workbook " + Name_ + ".");
			int row1, column1, row2, column2;
			if (!CellAddress.TryParseCells(cells, out row1, out column1, out row2, out column2))
				throw new COMException("Invalid reference: " + reference);
			return new Range(sheet, row1, column1, row2, column2);
		}

		#endregion
	}

	/// <summary>
	/// The worksheets of a workbook (1-based).
	/// </summary>
	public class Sheets : IEnumerable
	{
		internal List<Worksheet> List = new List<Worksheet>();

		public int Count
		{
			get { return List.Count; }
		}

		/// <summary>
		/// Sheet by 1-based index or by name.
		/// </summary>
		public object this[object Index]
		{
			get
			{
				if (Index is string)
				{
					foreach (Worksheet sheet in List)
						if (string.Equals(sheet.Name, (string)Index, StringComparison.OrdinalIgnoreCase))
							return sheet;
					throw new COMException("Sheet not found: " + Index);
				}
				int i = Convert.ToInt32(Index);
				if (i < 1 || i > List.Count)
					throw new COMException("Sheet index out of range: " + i);
				return List[i - 1];
			}
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Worksheet>(List).GetEnumerator();
		}
	}

	/// <summary>
	/// A worksheet: cells holding values, addressed through ranges.
	/// </summary>
	public class Worksheet : _Worksheet
	{
		Workbook Workbook_;
		string Name_;
		Dictionary<long, object> Cells_ = new Dictionary<long, object>();
		Range Selection_;

		internal Worksheet(Workbook workbook, string name)
		{
			Workbook_ = workbook;
			Name_ = name;
			Selection_ = new Range(this, 1, 1, 1, 1);
		}

		#region Properties

		public string Name
		{
			get { return Name_; }
			set
			{
				if (string.IsNullOrEmpty(value) || value.IndexOfAny(new char[] { ':', '\\', '/', '?', '*', '[', ']' }) >= 0)
					throw new COMException("Invalid sheet name: " + value);
				Name_ = value;
			}
		}

		/// <summary>
		/// The workbook of the sheet.
		/// </summary>
		public object Parent
		{
			get { return Workbook_; }
		}

		public Application Application
		{
			get { return Workbook_.Application; }
		}

		#endregion

		/// <summary>
		/// Raised after values of cells of this sheet have been changed.
		/// </summary>
		public event DocEvents_ChangeEventHandler Change;

		#region Methods

		/// <summary>
		/// Makes this the active sheet, and its workbook the active workbook.
		/// </summary>
		public void Activate()
		{
			Workbook_.CheckOpen();
			Workbook_.SheetActivated(this);
		}

		/// <summary>
		/// Range of an address ("B12", "$B$12", "B12:D20", a reference to this sheet such as
		/// "'[Book1]Sheet1'!B12", or a defined name); with a second cell, the range spanning both.
		/// </summary>
		public Range get_Range(object Cell1, object Cell2)
		{
			Workbook_.CheckOpen();
			Range first = ToRange(Cell1);
			if (Cell2 == null || Cell2 is System.Reflection.Missing)
				return first;
			Range second = ToRange(Cell2);
			return new Range(this,
				Math.Min(first.Row, second.Row), Math.Min(first.Column, second.Column),
				Math.Max(first.LastRow, second.LastRow), Math.Max(first.LastColumn, second.LastColumn));
		}

		#endregion

		#region Internal

		internal Workbook Workbook
		{
			get { return Workbook_; }
		}

		internal Range Selection
		{
			get { return Selection_; }
		}

		internal void Select(Range range)
		{
			Activate();
			bool changed = Selection_.Row != range.Row || Selection_.Column != range.Column
				|| Selection_.LastRow != range.LastRow || Selection_.LastColumn != range.LastColumn;
			Selection_ = range;
			if (changed)
				Workbook_.Application.RaiseSheetSelectionChange(this, range);
		}

		internal object GetCell(int row, int column)
		{
			Workbook_.CheckOpen();
			lock (Cells_)
			{
				object value;
				return Cells_.TryGetValue(Key(row, column), out value) ? value : null;
			}
		}

		internal void SetCell(int row, int column, object value)
		{
			Workbook_.CheckOpen();
			value = CellValue(value);
			lock (Cells_)
			{
				if (value == null)
					Cells_.Remove(Key(row, column));
				else
					Cells_[Key(row, column)] = value;
			}
		}

		/// <summary>
		/// Raises Change for the changed range, then the workbook's SheetCalculate.
		/// </summary>
		internal void Changed(Range target)
		{
			if (Change != null)
				Change(target);
			Workbook_.RaiseSheetCalculate(this);
		}

		static long Key(int row, int column)
		{
			return ((long)row << 20) | (uint)column;
		}

		/// <summary>
		/// A value as a cell keeps it: numbers as double, text that reads as a number (in the
		/// current culture) as that number, an empty text as an empty cell.
		/// </summary>
		static object CellValue(object value)
		{
			if (value == null || value is System.Reflection.Missing || value is DBNull)
				return null;
			if (value is string)
			{
				string text = (string)value;
				if (text.Length == 0)
					return null;
				double number;
				if (double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out number))
					return number;
				return text;
			}
			if (value is double || value is bool || value is DateTime)
				return value;
			if (value is float || value is decimal || value is int || value is long || value is short
				|| value is byte || value is uint || value is ulong || value is ushort || value is sbyte)
				return Convert.ToDouble(value);
			return value.ToString();
		}

		Range ToRange(object cell)
		{
			Range range = cell as Range;
			if (range != null)
				return range;
			string text = Convert.ToString(cell);
			int row1, column1, row2, column2;
			if (CellAddress.TryParseCells(text, out row1, out column1, out row2, out column2))
				return new Range(this, row1, column1, row2, column2);
			Range resolved = Workbook_.ResolveReference(text);
			if (resolved.Worksheet != this)
				throw new COMException("The reference " + text + " is not on the sheet " + Name_ + ".");
			return resolved;
		}

		#endregion
	}
}
