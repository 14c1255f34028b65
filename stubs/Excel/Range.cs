// Stand-in for the Excel range (Excel COM interop, namespace Excel): a rectangle of cells of a
// worksheet. Its value is the cell value for one cell and a 1-based object[,] for several cells;
// setting it stores the values and raises the sheet's Change and the workbook's SheetCalculate.
// Also the parsing and writing of A1 / R1C1 addresses.

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace Excel
{
	/// <summary>
	/// A range of cells of one worksheet.
	/// </summary>
	public class Range
	{
		Worksheet Worksheet_;
		int Row_, Column_, LastRow_, LastColumn_;

		internal Range(Worksheet worksheet, int row, int column, int lastRow, int lastColumn)
		{
			Worksheet_ = worksheet;
			Row_ = row;
			Column_ = column;
			LastRow_ = lastRow;
			LastColumn_ = lastColumn;
		}

		#region Properties

		public Worksheet Worksheet
		{
			get { return Worksheet_; }
		}

		public Application Application
		{
			get { return Worksheet_.Application; }
		}

		/// <summary>First row (1-based).</summary>
		public int Row
		{
			get { return Row_; }
		}

		/// <summary>First column (1-based).</summary>
		public int Column
		{
			get { return Column_; }
		}

		internal int LastRow
		{
			get { return LastRow_; }
		}

		internal int LastColumn
		{
			get { return LastColumn_; }
		}

		/// <summary>Number of cells.</summary>
		public int Count
		{
			get { return (LastRow_ - Row_ + 1) * (LastColumn_ - Column_ + 1); }
		}

		/// <summary>
		/// The cells of the range; index them as Cells[row, column], 1-based from the top-left cell.
		/// </summary>
		public Range Cells
		{
			get { return this; }
		}

		/// <summary>
		/// The cell at row and column (1-based) from the top-left cell of this range.
		/// </summary>
		[IndexerName("_Default")]
		public object this[object RowIndex, object ColumnIndex]
		{
			get { return Cell(RowIndex, ColumnIndex); }
		}

		/// <summary>
		/// The value: the cell value (null when empty) for one cell, a 1-based object[rows, columns]
		/// for several. Set with a two-dimensional array (placed from the top-left cell) or with one
		/// value for every cell.
		/// </summary>
		public object Value
		{
			get { return Read(); }
			set { Write(value); }
		}

		/// <summary>Cells hold values only: never a formula.</summary>
		public object HasFormula
		{
			get { Worksheet_.Workbook.CheckOpen(); return false; }
		}

		/// <summary>Cells hold values only: never an array formula.</summary>
		public object HasArray
		{
			get { Worksheet_.Workbook.CheckOpen(); return false; }
		}

		/// <summary>
		/// The defined name that refers to exactly this range; an error when there is none.
		/// </summary>
		public object Name
		{
			get
			{
				foreach (Name name in Worksheet_.Workbook.Names)
				{
					Range target;
					try { target = name.RefersToRange; }
					catch (COMException) { continue; }
					if (target.Worksheet_ == Worksheet_ && target.Row_ == Row_ && target.Column_ == Column_
						&& target.LastRow_ == LastRow_ && target.LastColumn_ == LastColumn_)
						return name;
				}
				throw new COMException("The range has no name.");
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// With both indexes missing, the value of the range (as Value); else the cell at row and
		/// column from the top-left cell.
		/// </summary>
		public object get_Item(object RowIndex, object ColumnIndex)
		{
			if (IsMissing(RowIndex) && IsMissing(ColumnIndex))
				return Read();
			return Cell(RowIndex, ColumnIndex);
		}

		/// <summary>
		/// With both indexes missing, sets the value of the range (as Value); else of the cell at
		/// row and column from the top-left cell.
		/// </summary>
		public void set_Item(object RowIndex, object ColumnIndex, object value)
		{
			if (IsMissing(RowIndex) && IsMissing(ColumnIndex))
				Write(value);
			else
				((Range)Cell(RowIndex, ColumnIndex)).Write(value);
		}

		/// <summary>
		/// The address: A1 ("$B$12", "B12:C13") or R1C1 ("R12C2", relative "R[11]C[1]" from
		/// RelativeTo or A1); External adds the workbook and sheet ("[Book1]Sheet1!$B$12").
		/// </summary>
		public string get_Address(object RowAbsolute, object ColumnAbsolute, XlReferenceStyle ReferenceStyle, object External, object RelativeTo)
		{
			bool rowAbsolute = IsMissing(RowAbsolute) || Convert.ToBoolean(RowAbsolute);
			bool columnAbsolute = IsMissing(ColumnAbsolute) || Convert.ToBoolean(ColumnAbsolute);
			bool external = !IsMissing(External) && Convert.ToBoolean(External);
			Range relativeTo = RelativeTo as Range;

			string address;
			if (ReferenceStyle == XlReferenceStyle.xlR1C1)
			{
				int baseRow = relativeTo == null ? 1 : relativeTo.Row_;
				int baseColumn = relativeTo == null ? 1 : relativeTo.Column_;
				address = CellAddress.R1C1(Row_, Column_, rowAbsolute, columnAbsolute, baseRow, baseColumn);
				if (LastRow_ != Row_ || LastColumn_ != Column_)
					address += ":" + CellAddress.R1C1(LastRow_, LastColumn_, rowAbsolute, columnAbsolute, baseRow, baseColumn);
			}
			else
			{
				address = CellAddress.A1(Row_, Column_, rowAbsolute, columnAbsolute);
				if (LastRow_ != Row_ || LastColumn_ != Column_)
					address += ":" + CellAddress.A1(LastRow_, LastColumn_, rowAbsolute, columnAbsolute);
			}
			if (external)
				address = CellAddress.Qualify("[" + Worksheet_.Workbook.Name + "]" + Worksheet_.Name) + "!" + address;
			return address;
		}

		/// <summary>
		/// Selects the range (activating its sheet); raises the application's SheetSelectionChange
		/// when the selection changes.
		/// </summary>
		public object Select()
		{
			Worksheet_.Select(this);
			return true;
		}

		public override string ToString()
		{
			return get_Address(true, true, XlReferenceStyle.xlA1, true, null);
		}

		#endregion

		#region Internal

		static bool IsMissing(object value)
		{
			return value == null || value is System.Reflection.Missing;
		}

		object Cell(object RowIndex, object ColumnIndex)
		{
			int row = Row_ + Convert.ToInt32(RowIndex) - 1;
			int column = Column_ + (IsMissing(ColumnIndex) ? 0 : Convert.ToInt32(ColumnIndex) - 1);
			if (row < 1 || column < 1)
				throw new COMException("The cell is outside the sheet.");
			return new Range(Worksheet_, row, column, row, column);
		}

		object Read()
		{
			if (Row_ == LastRow_ && Column_ == LastColumn_)
				return Worksheet_.GetCell(Row_, Column_);
			int rows = LastRow_ - Row_ + 1;
			int columns = LastColumn_ - Column_ + 1;
			object[,] values = (object[,])Array.CreateInstance(typeof(object), new int[] { rows, columns }, new int[] { 1, 1 });
			for (int i = 1; i <= rows; i++)
				for (int j = 1; j <= columns; j++)
					values[i, j] = Worksheet_.GetCell(Row_ + i - 1, Column_ + j - 1);
			return values;
		}

		void Write(object value)
		{
			Array array = value as Array;
			if (array != null && array.Rank == 2)
			{
				int rowBase = array.GetLowerBound(0);
				int columnBase = array.GetLowerBound(1);
				for (int i = 0; i <= LastRow_ - Row_; i++)
					for (int j = 0; j <= LastColumn_ - Column_; j++)
					{
						bool inside = i < array.GetLength(0) && j < array.GetLength(1);
						Worksheet_.SetCell(Row_ + i, Column_ + j, inside ? array.GetValue(rowBase + i, columnBase + j) : null);
					}
			}
			else if (array != null && array.Rank == 1)
			{
				// A one-dimensional array fills a row.
				int columnBase = array.GetLowerBound(0);
				for (int i = 0; i <= LastRow_ - Row_; i++)
					for (int j = 0; j <= LastColumn_ - Column_; j++)
						Worksheet_.SetCell(Row_ + i, Column_ + j, j < array.Length ? array.GetValue(columnBase + j) : null);
			}
			else
			{
				for (int row = Row_; row <= LastRow_; row++)
					for (int column = Column_; column <= LastColumn_; column++)
						Worksheet_.SetCell(row, column, value);
			}
			Worksheet_.Changed(this);
		}

		#endregion
	}

	/// <summary>
	/// A1 and R1C1 cell addresses.
	/// </summary>
	internal static class CellAddress
	{
		const int MaxRow = 1048576;
		const int MaxColumn = 16384;

		/// <summary>
		/// Splits "'C:\path\[Book1.xls]Sheet1'!B12" into path, book, sheet and cells; the parts not
		/// written are empty.
		/// </summary>
		public static void SplitReference(string reference, out string path, out string book, out string sheet, out string cells)
		{
			path = book = sheet = "";
			reference = reference.Trim();
			if (reference.StartsWith("="))
				reference = reference.Substring(1);
			int bang = reference.LastIndexOf('!');
			if (bang < 0)
			{
				cells = reference;
				return;
			}
			cells = reference.Substring(bang + 1);
			string prefix = reference.Substring(0, bang);
			if (prefix.Length >= 2 && prefix[0] == '\'' && prefix[prefix.Length - 1] == '\'')
				prefix = prefix.Substring(1, prefix.Length - 2).Replace("''", "'");
			int open = prefix.IndexOf('[');
			int close = prefix.IndexOf(']');
			if (open >= 0 && close > open)
			{
				path = prefix.Substring(0, open);
				book = prefix.Substring(open + 1, close - open - 1);
				sheet = prefix.Substring(close + 1);
			}
			else
				sheet = prefix;
		}

		/// <summary>
		/// Reads "B12", "$B$12" or "B12:D20" (in any corner order) into first and last row and column.
		/// </summary>
		public static bool TryParseCells(string text, out int row1, out int column1, out int row2, out int column2)
		{
			row1 = column1 = row2 = column2 = 0;
			if (text == null)
				return false;
			string[] parts = text.Trim().Split(':');
			if (parts.Length > 2)
				return false;
			if (!TryParseCell(parts[0], out row1, out column1))
				return false;
			row2 = row1;
			column2 = column1;
			if (parts.Length == 2 && !TryParseCell(parts[1], out row2, out column2))
				return false;
			if (row2 < row1) { int t = row1; row1 = row2; row2 = t; }
			if (column2 < column1) { int t = column1; column1 = column2; column2 = t; }
			return true;
		}

		static bool TryParseCell(string text, out int row, out int column)
		{
			row = column = 0;
			int i = 0;
			if (i < text.Length && text[i] == '$') i++;
			int letters = 0;
			while (i < text.Length && char.IsLetter(text[i]) && text[i] < 128)
			{
				column = column * 26 + (char.ToUpperInvariant(text[i]) - 'A' + 1);
				i++;
				letters++;
			}
			if (letters == 0 || letters > 3) return false;
			if (i < text.Length && text[i] == '$') i++;
			int digits = 0;
			while (i < text.Length && char.IsDigit(text[i]) && digits < 8)
			{
				row = row * 10 + (text[i] - '0');
				i++;
				digits++;
			}
			return digits > 0 && i == text.Length && row >= 1 && row <= MaxRow && column >= 1 && column <= MaxColumn;
		}

		public static string ColumnLetters(int column)
		{
			StringBuilder letters = new StringBuilder();
			while (column > 0)
			{
				int rest = (column - 1) % 26;
				letters.Insert(0, (char)('A' + rest));
				column = (column - 1) / 26;
			}
			return letters.ToString();
		}

		public static string A1(int row, int column, bool rowAbsolute, bool columnAbsolute)
		{
			return (columnAbsolute ? "$" : "") + ColumnLetters(column) + (rowAbsolute ? "$" : "") + row;
		}

		public static string R1C1(int row, int column, bool rowAbsolute, bool columnAbsolute, int baseRow, int baseColumn)
		{
			string r = rowAbsolute ? "R" + row : (row == baseRow ? "R" : "R[" + (row - baseRow) + "]");
			string c = columnAbsolute ? "C" + column : (column == baseColumn ? "C" : "C[" + (column - baseColumn) + "]");
			return r + c;
		}

		/// <summary>
		/// Quotes a sheet reference when it holds characters other than letters, digits, dots,
		/// underscores and the workbook brackets.
		/// </summary>
		public static string Qualify(string sheetReference)
		{
			foreach (char ch in sheetReference)
				if (!char.IsLetterOrDigit(ch) && ch != '_' && ch != '.' && ch != '[' && ch != ']')
					return "'" + sheetReference.Replace("'", "''") + "'";
			return sheetReference;
		}
	}
}
