/*
 * Holds an Excel range's values in a 1-based two-dimensional object array, the shape Range.Value
 * uses, so data can be read from a sheet, indexed, written back and turned into delimited text.
 * Excel reads and writes run under the en-US culture, and the previous culture is restored
 * afterwards even on failure.
 */
using System;

namespace ExcelLink
{
	public class CExcelRangeData
	{
		private object[,] this_;
		private string DelimiterChar_ = ",";
		private string ReturnChar_ = ";";

		public CExcelRangeData()
		{
		}
		public CExcelRangeData(Double Value)
		{
			this_ = (object[,])Array.CreateInstance(typeof(object), new int[] {1, 1}, new int[] {1,1});
			this_[1,1] = Value;
		}

		public int RowCount
		{
			get 
			{
				// With 1-based indexing the upper bound equals the number of rows; an empty
				// instance reports zero.
				if (this_ == null)
					return 0;
				else
					return this_.GetUpperBound(0);
			}
		}
		public int ColumnCount
		{
			get 
			{
				if (this_ == null)
					return 0;
				else
					return this_.GetUpperBound(1);
			}
		}
		public object this [int Row, int Column]
		{
			get 
			{
				if (this_ == null || Row < 1 || Row > this_.GetUpperBound(0) || Column < 1 || Column > this_.GetUpperBound(1)) 
					throw new IndexOutOfRangeException();

				return this_[Row, Column];
			}
			set 
			{
				if (this_ == null || Row < 1 || Row > this_.GetUpperBound(0) || Column < 1 || Column > this_.GetUpperBound(1)) 
					throw new IndexOutOfRangeException();

				this_[Row, Column] = value;
			}
		}
		/// <summary>
		/// Считывает из Range данные и помещает их в CRangeData с индексацией, начиная с единицы
		/// </summary>
		public void ReadRange(Excel.Range Range)
		{
            System.Globalization.CultureInfo savedCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
			try
			{
				// A single cell yields a scalar rather than an array, so it is wrapped in a 1x1
				// array with lower bounds of one to keep indexing uniform.
				object values = Range.get_Item(System.Reflection.Missing.Value, System.Reflection.Missing.Value);
				if (values is System.Array)
				{
					this_ = (object[,])Range.Value;
				}
				else
				{
					this_ = (object[,])Array.CreateInstance(typeof(object), new int[] {1, 1}, new int[] {1,1});
					this_[1,1] = values;
				}
			}
			finally
			{
                System.Threading.Thread.CurrentThread.CurrentCulture = savedCulture;
			}
		}
		public void FillRange(Excel.Range Range)
		{
            System.Globalization.CultureInfo savedCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
			try
			{
				Range.Value = this_;
			}
			finally
			{
                System.Threading.Thread.CurrentThread.CurrentCulture = savedCulture;
			}
		}
		public string DelimiterChar
		{
			get { return DelimiterChar_; }
			set { DelimiterChar_ = value; }
		}
		public string ReturnChar
		{
			get { return ReturnChar_; }
			set { ReturnChar_ = value; }
		}
		/// <summary>
		/// Cells are joined by DelimiterChar_ and rows by ReturnChar_, dropping one trailing
		/// character after each row and once at the end. For a 2x2 range holding 1,2,3,4: row one
		/// gives "1,2," then "1,2;", row two gives "1,2;3,4;", and the final trim returns
		/// "1,2;3,4".
		/// </summary>
		public override string ToString()
		{
			String result = "";
			for (int i = 1; i <= RowCount; i++)
			{
				for (int j = 1; j <= ColumnCount; j++)
				{
					result += this_[i,j] + DelimiterChar_;
				}
				result = result.Substring(0, result.Length-1);
				result += ReturnChar_;
			}
			if (result.Length > 0)
				result = result.Substring(0, result.Length-1);
			return result;
		}
	}
}
