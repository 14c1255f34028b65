// Stand-in for ComponentOne C1FlexGrid (C1.Win.C1FlexGrid): the spreadsheet writer behind
// C1FlexGrid.SaveExcel, built on the NPOI package (HSSF writes .xls, XSSF writes .xlsx). Kept in its
// own class so NPOI's assemblies are loaded only when a file is saved.
using System;
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace C1.Win.C1FlexGrid
{
    internal static class ExcelExport
    {
        /// <summary>
        /// One sheet with the grid's visible rows and columns (fixed ones too with IncludeFixedCells):
        /// numbers, dates and booleans as such, anything else as the text the cell shows.
        /// </summary>
        internal static void Save(C1FlexGrid grid, string fileName, string sheetName, FileFlags flags)
        {
            IWorkbook book = fileName.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase) ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
            ISheet sheet = book.CreateSheet(WorkbookUtil.CreateSafeSheetName(string.IsNullOrEmpty(sheetName) ? "Sheet1" : sheetName));
            bool withFixed = (flags & FileFlags.IncludeFixedCells) != 0;
            Dictionary<string, ICellStyle> numberStyles = new Dictionary<string, ICellStyle>();
            ICellStyle dateStyle = book.CreateCellStyle();
            dateStyle.DataFormat = book.CreateDataFormat().GetFormat("yyyy-mm-dd");
            ICellStyle headerStyle = book.CreateCellStyle();
            IFont bold = book.CreateFont();
            bold.IsBold = true;
            headerStyle.SetFont(bold);

            List<int> cols = new List<int>();
            for (int c = withFixed ? 0 : grid.Cols.Fixed; c < grid.Cols.Count; c++) if (grid.Cols[c].Visible) cols.Add(c);
            int outRow = 0;
            for (int r = withFixed ? 0 : grid.Rows.Fixed; r < grid.Rows.Count; r++)
            {
                if (!grid.Rows[r].Visible) continue;
                IRow sheetRow = sheet.CreateRow(outRow++);
                for (int i = 0; i < cols.Count; i++)
                {
                    int c = cols[i];
                    object value = grid.GetData(r, c);
                    if (value == null) continue;
                    ICell cell = sheetRow.CreateCell(i);
                    bool isFixed = r < grid.Rows.Fixed || c < grid.Cols.Fixed;
                    bool mapped = grid.Cols[c].DataMap != null && grid.Cols[c].DataMap.Contains(value);
                    if (isFixed || mapped || grid.Rows[r].IsNode)
                    {
                        cell.SetCellValue(grid.GetDataDisplay(r, c));
                        if (isFixed) cell.CellStyle = headerStyle;
                    }
                    else if (value is double || value is float || value is decimal || value is int || value is long || value is short || value is byte)
                    {
                        cell.SetCellValue(Convert.ToDouble(value));
                        string format = ExcelFormat(grid.Cols[c].Format);
                        if (format != null)
                        {
                            ICellStyle style;
                            if (!numberStyles.TryGetValue(format, out style))
                            {
                                style = book.CreateCellStyle();
                                style.DataFormat = book.CreateDataFormat().GetFormat(format);
                                numberStyles[format] = style;
                            }
                            cell.CellStyle = style;
                        }
                    }
                    else if (value is DateTime)
                    {
                        cell.SetCellValue((DateTime)value);
                        cell.CellStyle = dateStyle;
                    }
                    else if (value is bool) cell.SetCellValue((bool)value);
                    else cell.SetCellValue(grid.GetDataDisplay(r, c));
                }
            }
            for (int i = 0; i < cols.Count; i++)
                sheet.SetColumnWidth(i, Math.Min(255 * 256, Math.Max(1, grid.Cols[cols[i]].WidthDisplay) * 256 / 7));
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                book.Write(stream);
        }

        /// <summary>A .NET number format as an Excel one: N2 gives #,##0.00, F3 0.000, P1 0.0%; other custom formats pass as they are.</summary>
        private static string ExcelFormat(string format)
        {
            if (string.IsNullOrEmpty(format)) return null;
            char kind = char.ToUpperInvariant(format[0]);
            int digits;
            if ("NFP".IndexOf(kind) >= 0 && (format.Length == 1 || int.TryParse(format.Substring(1), out digits)))
            {
                digits = format.Length == 1 ? 2 : int.Parse(format.Substring(1));
                string decimals = digits > 0 ? "." + new string('0', digits) : "";
                return kind == 'N' ? "#,##0" + decimals : kind == 'F' ? "0" + decimals : "0" + decimals + "%";
            }
            return format.Trim('"').IndexOfAny(new char[] { '0', '#' }) >= 0 ? format : null;
        }
    }
}
