using System;
using System.Collections;
using System.Threading;
using System.Globalization;

namespace ExcelLink {
	//*************************************************************************

	/// <summary>
	/// Connection of the link to its range, and the list of all links.
	/// </summary>
	public partial class CExcelLink {
		//*************************************************************************
		#region Connection
		//*************************************************************************
		/// <summary>
		/// Connects the link to its range in the connected Excel application: the workbook, the
		/// worksheet and the address come from WorkbookFileName, WorksheetName and AddressA1 when
		/// they are set, else from AddressForRange (as 'C:\Path\[Book1.xls]Sheet1'!B12,
		/// [Book1]Sheet1!B12, Sheet1!B12 or B12; a part left out is the active workbook or sheet).
		/// The link then follows changes of the range and reads its value.
		/// </summary>
		public void Connect() {
			if (isConnected_)
				return;
			if (CExcelHelper.Application==null) {
				throw new ExcelLinkException("Excel is not connected. Unable to connect.");
			}
			// Reading the property rebuilds AddressForRange_ from the parts when they are set.
			string address=AddressForRange;
			CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			try {
				string fileName, workbookName, worksheetName, cells;
				if ((WorkbookFileName_.Length>0) && (WorksheetName_.Length>0) && (AddressA1_.Length>0)) {
					fileName=WorkbookFileName_;
					workbookName=WorkbookName_;
					worksheetName=WorksheetName_;
					cells=AddressA1_;
				}
				else {
					SplitAddress(address, out fileName, out worksheetName, out cells);
					int pos=fileName.LastIndexOf(".");
					workbookName=pos!=-1 ? fileName.Substring(0,pos) : fileName;
				}

				Excel.Workbook workbook=null;
				if (fileName.Length==0) {
					workbook=CExcelHelper.Application.ActiveWorkbook;
				}
				else {
					// A workbook never saved has a name without extension, as Book1.
					foreach (Excel.Workbook wb in CExcelHelper.Application.Workbooks) {
						if (wb.Name==fileName || wb.Name==workbookName) {
							workbook=wb;
							break;
						}
					}
				}
				if (workbook==null) {
					throw new ExcelLinkException("The workbook " + fileName + " is not open. Unable to connect.");
				}

				Excel.Worksheet worksheet=null;
				if (worksheetName.Length==0) {
					worksheet=workbook.ActiveSheet as Excel.Worksheet;
				}
				else {
					foreach (Excel.Worksheet ws in workbook.Worksheets) {
						if (ws.Name==worksheetName) {
							worksheet=ws;
							break;
						}
					}
				}
				if (worksheet==null) {
					throw new ExcelLinkException("The worksheet " + worksheetName + " is not found. Unable to connect.");
				}

				Range_=worksheet.get_Range(cells, Type.Missing);
				Workbook_=workbook;
				Worksheet_=worksheet;
				Worksheet_.Change+=EventDel_CellChange;
				Workbook_.SheetCalculate+=EventDel_Calculate;
				isConnected_=true;
			}
			catch(ExcelLinkException) {
				throw;
			}
			catch(System.Exception ex) {
				Range_=null;
				throw new ExcelLinkException("Unable to connect to " + address + ". Error " + ex.Message);
			}
			finally {
				Thread.CurrentThread.CurrentCulture = currentCulture;
			}
			// The value is read at once; a refused range selection disconnects the link and throws.
			Refresh();
			if (isConnected_)
				OnConnectionChanged(true);
		}
		//*************************************************************************
		/// <summary>
		/// Splits an address as 'C:\Path\[Book1.xls]Sheet1'!B12 into the workbook file name, the
		/// worksheet name and the cells; a part that is not written is empty.
		/// </summary>
		static void SplitAddress(string address, out string fileName, out string worksheetName, out string cells) {
			fileName="";
			worksheetName="";
			int pos=address.LastIndexOf("!");
			if (pos==-1) {
				cells=address;
				return;
			}
			cells=address.Substring(pos+1);
			string sheet=address.Substring(0,pos);
			if (sheet.Length>=2 && sheet.StartsWith("'") && sheet.EndsWith("'"))
				sheet=sheet.Substring(1,sheet.Length-2).Replace("''","'");
			int open=sheet.IndexOf("[");
			int close=sheet.IndexOf("]");
			if (open!=-1 && close>open) {
				fileName=sheet.Substring(open+1,close-open-1);
				sheet=sheet.Substring(close+1);
			}
			worksheetName=sheet;
		}
		//*************************************************************************
		#endregion
		//*************************************************************************

		//*************************************************************************
		#region All links
		//*************************************************************************
		/// <summary>
		/// All links. The list is created on first use (again after DisposeAll); with it the links
		/// follow the Excel application through CExcelHelper, and the connection checking thread
		/// starts unless CheckInterval is MaxValue.
		/// </summary>
		public static ArrayList AllObjects {
			get {
				if (AllObjects_==null) {
					AllObjects_=new ArrayList();
					CExcelHelper.ExcelFound+=new CExcelHelper.ExcelFoundHandler(CExcelHelper_ExcelFound);
					CExcelHelper.ExcelDied+=new CExcelHelper.ExcelDiedHandler(CExcelHelper_ExcelDied);
					if (CExcelHelper.Application!=null)
						CExcelHelper_ExcelFound();
					if (CheckInterval_!=TimeSpan.MaxValue) {
						autoEvents=new AutoResetEvent[] {checkStop};
						checkerThread=new Thread(new ThreadStart(CheckConnectionThread));
						// the checking thread does not keep the program alive
						checkerThread.IsBackground=true;
						checkerThread.Start();
					}
				}
				return AllObjects_;
			}
		}
		//*************************************************************************
		#endregion
		//*************************************************************************
	}
}
