using System;
using System.Reflection;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Runtime.Serialization;
using System.Security;
using System.Text.RegularExpressions;
using System.Data;
using System.Windows.Forms;
using System.Globalization;

using BaseClasses;

namespace ExcelLink {
	//*************************************************************************

	/// <summary>
	/// A class called to enable the interface to Excel workbook data.  This class is used in two formats, the first of which arises from specifying the AddressForRange 
	/// property.  The second format arises from specifying the AddressA1 with WorkbookName and WorksheetName properties.
	/// The class enables the calculator to read and/or write information to an Excel workbook.
	/// 
	/// This class utilizes Excel API to connect to Excel application and retrieve or enter data.  In the case the parameter AutoReconnect is 'true',
	/// then the link attempts to automatically reconnect to the Excel application in the event that the link is broken. 
	/// </summary>
	[Serializable()]
	public partial class CExcelLink : ISerializable, ICloneable, IDisposable, IPropertiesInfo, IHasChangedEvent {
		//*************************************************************************
		//* Fields
		//*************************************************************************
		/// <summary>
		/// Variable used to store the last time value was changed.
		/// </summary>
		DateTime LastChange_;
		/// <summary>
		/// Handler of the worksheet Change event.
		/// </summary>
		Excel.DocEvents_ChangeEventHandler EventDel_CellChange;
		/// <summary>
		/// Handler of the workbook SheetCalculate event.
		/// </summary>
		Excel.WorkbookEvents_SheetCalculateEventHandler EventDel_Calculate;
		/// <summary>
		/// Handler of the application WorkbookBeforeClose event.
		/// </summary>
		static Excel.AppEvents_WorkbookBeforeCloseEventHandler EventDel_BeforeBookClose = BeforeBookClose;
		/// <summary>
		/// Events the connection checking thread waits for.
		/// </summary>
		static AutoResetEvent[] autoEvents = null;
		//*************************************************************************
		#region "Fields" of the class
		//*************************************************************************

		//*************************************************************************
		string WorkbookPath_ = "";
		string WorksheetName_ = "";
		Excel.Workbook Workbook_ = null;
		Excel.Worksheet Worksheet_ = null;
		Excel.Range Range_ = null;
		CExcelRangeData ValueRange_ = null;
		object ValueObject_ = null;
		/// <summary>
		/// NaN means no numeric value has been read.
		/// </summary>
		double Value_ = double.NaN;
		object Object_ = null;
		bool AllowRangeSelection_ = true;
		string WorkbookName_ = "";
		string WorkbookFileName_ = "";
		string AddressA1_ = "";
		string AddressForRange_ = "";
		bool isConnected_ = false;
		bool AutoReconnect_ = true;

		//*************************************************************************
		//*Whether the connection parameters ('WorkbookName_','WorksheetName_','AddressA1_')
		//*are checked and updated by the connection checking thread
		bool AutoCheckParameters_=true;
		/// <summary>
		/// Value stating whether the value changed event is currently being raised.
		/// </summary>
		bool ValueChangeEventActive_ = false;
		/// <summary>
		/// Value checking whether the values are currently refreshed.
		/// </summary>
		bool RefreshActive_ = false;

		//*************************************************************************
		#endregion
		//*************************************************************************




		//*************************************************************************
		#region Constructors
		//*************************************************************************
		/// <summary>
		/// Initializes a new instance of the <see cref="T:ExcelLink.CExcelLink"/> class.
		/// </summary>
		public CExcelLink() {
			// anything that should be initialized whatever the constructor is used
			InitObject();
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="T:ExcelLink.CExcelLink"/> class with the Excel Workbook path, Workbook name, Worksheet name, Address in A1 format, 
		/// and connects to Excel if TryToConnect is set.
		/// The workbook file name is the workbook name with the '.xls' extension.
		///</summary>
		/// <param name="WorkbookPath">Current workpath of the Excel sheet that the link references.</param>
		/// <param name="WorkbookName">Name of the workbook being referenced.</param>
		/// <param name="WorksheetName">Name of the worksheet being referenced in the workbook.</param>
		/// <param name="AddressA1">The address of the cell being referenced in the worksheet.</param>
		/// <param name="TryToConnect">If <c>true</c> the link tries to connect immediately.</param>
		public CExcelLink(string WorkbookPath, string WorkbookName, string WorksheetName, string AddressA1, bool TryToConnect)	{
			InitObject();
			// The file name always gets .xls. For another extension, pass TryToConnect false and
			// set WorkbookFileName before connecting.
			WorkbookFileName_=WorkbookName+".xls";
			WorkbookPath_=WorkbookPath;
			WorkbookName_=WorkbookName;
			WorksheetName_=WorksheetName;
			AddressA1_=AddressA1;
			if (TryToConnect) {
				Connect();
			}
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="T:ExcelLink.CExcelLink"/> class and tries to connect immediately.
		/// </summary>
		/// <param name="WorkbookPath">Path of the workbook to connect to.</param>
		/// <param name="WorkbookName">Name of the workbook Excel object to connect to.</param>
		/// <param name="WorksheetName">Name of the worksheet in the workbook to connect to.</param>
		/// <param name="AddressA1">Address of the range within the workbook and worksheet to link to.</param>
		public CExcelLink(string WorkbookPath, string WorkbookName, string WorksheetName, string AddressA1):this(WorkbookPath, WorkbookName,WorksheetName,AddressA1,true) {
			
		}
		/// <summary>
		/// Use this constructor to create a Interface to Workbook class that attempts connectivity using the input Excel range address syntax.
		/// </summary>
		/// <param name="AddressForRange">Address for the range of the data stored in the Excel workbook.</param>
		/// <param name="TryToConnect">Indication of whether the Excel class should immediately attempt to connect or not.</param>
		public CExcelLink(string AddressForRange, bool TryToConnect) {
			// anything that should be initialized whatever the constructor is used
			InitObject();

			this.AddressForRange=AddressForRange;
			if (TryToConnect) {
				// try to connect
				Connect();
			}
		}
		/// <summary>
		/// Use this constructor to create a Interface to Workbook class that attempts connectivity using the input Excel range address syntax.
		/// This class will automatically attempt to connect to the Excel workbook.
		/// </summary>
		/// <param name="AddressForRange">Address for the range of the data stored in the Excel workbook.</param>
		public CExcelLink(string AddressForRange):this(AddressForRange, true) {
		}
		//*************************************************************************
		#endregion
		//*************************************************************************

		//*************************************************************************
		#region Properties
		//*************************************************************************
		//*************************************************************************
		/// <summary>
		/// Get or set the path of the workbook
		/// </summary>
		public string WorkbookPath {
			// While connected, reading any connection part first syncs it with the live range
			// through CheckParameters. That may change the value, raise ParametersChanged, or
			// disconnect the link on failure.
			get {
				// if connection is established, check parameters of connection...
                if (IsConnected)
                    CheckParameters();
                return WorkbookPath_;
			}
			set {
				// Connection parameters can be changed only while disconnected; call Disconnect
				// first.
				if (IsConnected) {
					throw new ExcelLinkException("Attempt to change connection properties of connected object!");
				}
				WorkbookPath_=value;
			}
		}
		/// <summary>
		/// Get or set the name of workbook.
		/// 
		/// The workbook file name is set to the name with the '.xls' extension.
		/// </summary>
		public string WorkbookName {
			get {
				// if connection is established, check parameters of connection...
                if (IsConnected)
                    CheckParameters();
                return WorkbookName_;
			}
			set {
				if (IsConnected) {
					throw new ExcelLinkException("Attempt to change connection properties of connected object!");
				}
				WorkbookName_=value;
				// The extension is always .xls here. For another extension, set WorkbookFileName
				// after this.
				WorkbookFileName_=value + ".xls";
			}
		}
		/// <summary>
		/// Get or set the name of the workbook file including the extension.
		/// </summary>
		/// <value>
		/// The name of the workbook filename with extension such as for an Excel 2000-2003 file extension of .xls, and an Excel 2007 and later file extension of .xlsx.
		/// </value>
		public string WorkbookFileName {
			get {
				// if connection is established, check parameters of connection...
                if (IsConnected)
                    CheckParameters();
                return WorkbookFileName_;
			}
			set {
				if (IsConnected) {
					throw new ExcelLinkException("Attempt to change connection properties of connected object!");
				}
				// The name is the text before the last dot, so Data.v2.xlsx gives Data.v2. Without
				// a dot the whole value is the name.
				int pos=value.LastIndexOf(".");
				if (pos!=-1) {
					WorkbookName_=value.Substring(0,pos);
				}
				else {
					WorkbookName_=value;
				}
				WorkbookFileName_=value;
			}
		}
		/// <summary>
		/// Get or set the name of the worksheet with an associated Excel workbook.
		/// </summary>
		public string WorksheetName {
			get {
				// if connection is established, check parameters of connection...
                if (IsConnected)
                    CheckParameters();
                return WorksheetName_;
			}
			set {
				if (IsConnected) {
					throw new ExcelLinkException("Attempt to change connection properties of connected object!");
				}
				WorksheetName_=value;
			}
		}
		/// <summary>
		/// Get or set the address according to A1 notation.
		/// </summary>
		public string AddressA1 {
			get {
				// if connection is established, check parameters of connection...
                if (IsConnected)
                    CheckParameters();
                return AddressA1_;
			}
			set {
				if (IsConnected) {
					throw new ExcelLinkException("Attempt to change connection properties of connected object!");
				}
				//check the  valie's format
				string addr=value;
				// At most one colon is allowed: B12 or B12:D20, but never B12:D20:F30.
				string[] cells=addr.Split(new char[]{':'});
				if (cells.Length>2)
					throw new ExcelLinkException("Incorrect format of address!");
				foreach (string s in cells) {
					// The characters of external or absolute references ([, ], !, $, \) are
					// refused. Only a plain relative address such as B12 or B12:D20 gets through;
					// workbook, sheet and path live in their own fields.
					string[] against=s.Split(new char[]{'[',']','!','$','\\'});
					if (against.Length>1)
						throw new ExcelLinkException("Incorrect format of address!");
					// Each part must give exactly two regex matches: the letters-and-digits run,
					// and the empty match the pattern also finds at the end. "B12" gives "B12" and
					// "", so it passes. "" gives one match and "B12C3" gives three, so both fail.
					// More than five letters or digits in a row split into extra matches and fail
					// too, as in "A123456".
					Regex r=new Regex(@"[a-z,A-Z]{0,5}\d{0,5}");
					MatchCollection amatch=r.Matches(s);
					if (amatch.Count!=2)
						throw new ExcelLinkException("Incorrect format of address!");					
				}
				AddressA1_=value;
			}
		}
		/// <summary>
		/// Get or set the address of the range in excel file...
		/// </summary>
		public string AddressForRange {
			get {
				string result="";
				//	build the address from the workbook, worksheet and A1 address if they are set,
				//	otherwise return the stored address
				lock (this) {
					if ((WorkbookFileName_.Length>0) &&
						(WorksheetName_.Length>0) &&
						(AddressA1_.Length>0)) {
						// Example: path C:\Data\, file Book1.xls, sheet Sheet1 and address B12
						// give 'C:\Data\[Book1.xls]Sheet1'!B12. The path is expected to end with a
						// backslash, as CheckParameters stores it.
						result="'" + WorkbookPath_ + "["+WorkbookFileName_+ "]" + WorksheetName_ + "'!" + AddressA1_;
					}
					else
						if (AddressA1_.Length>0)
								result=AddressA1_;
							else
								result=AddressForRange_;
					// The built address is stored back. AddressForRange_ is therefore current only
					// after this getter has run, and CheckConnection, Clone and serialization all
					// use that field.
					AddressForRange_=result;
					return AddressForRange_;
				}
			}
			set {
				if (IsConnected) {
					throw new ExcelLinkException("Attempt to change connection properties of connected object!");
				}
				lock (this) {
					// The parts are cleared so the getter falls back to the stored address,
					// instead of rebuilding from old parts and overwriting it.
					WorkbookFileName_="";
					WorkbookPath_="";
					WorkbookName_="";
					WorksheetName_="";
					AddressA1_="";
					AddressForRange_=value;
				}
			}
		}
		/// <summary>
		/// Get or set the name of the range in Excel.
		/// </summary>
		public string RangeName {
			get {
				if (!isConnected_) {
					throw new ExcelLinkException("Unable to receive the name of range in disconnected state.");
				}
				// Excel COM calls in this class are made under en-US culture. The caller's culture
				// is restored in finally whatever happens.
				CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
				Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

				try {
					return Range.Name.ToString();
				}finally {
					Thread.CurrentThread.CurrentCulture = currentCulture;
				}
			}
			set {
				if (!isConnected_) {
					throw new ExcelLinkException("Unable to set the name of range in disconnected state.");
				}

				CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
				Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

				try {
					// The name refers to the stored sheet and address, as in =Sheet1!B12.
					CExcelHelper.Application.Names.Add(
						value,
						"=" + WorksheetName_ + "!" + AddressA1_,
						Type.Missing,
						Type.Missing,
						Type.Missing,
						Type.Missing,
						Type.Missing,
						Type.Missing,
						Type.Missing,
						Type.Missing,
						Type.Missing 
						);
				}
				finally {
					Thread.CurrentThread.CurrentCulture = currentCulture;
				}

			}
		}
		/// <summary>
		/// This method is useful to look up the cell reference in A1 notation style.
		/// </summary>
		/// <returns>
		/// A range address in A1 notation.
		/// </returns>
		/// <param name="RowAbsolute">Return address with row absolute reference.</param>
		/// <param name="ColumnAbsolute">Return address with column absolute reference.</param>
		/// <param name="ReferenceStyleA1">Return address in A1-style notation. false to return R1C1-style notation.</param>
		/// <param name="External">Return an external reference address.</param>
		public string Address(bool RowAbsolute, bool ColumnAbsolute, bool ReferenceStyleA1, bool External) {
			string result="";
			if (isConnected_) {
				CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
				Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

				try {
					if (ReferenceStyleA1) {
						// Example: for B12, RowAbsolute true and ColumnAbsolute false give B$12 in
						// A1 style. External true adds the workbook and sheet.
						result=Range_.get_Address(RowAbsolute, ColumnAbsolute, Excel.XlReferenceStyle.xlA1, External, Type.Missing);
					}
					else {
						result=Range_.get_Address(RowAbsolute, ColumnAbsolute, Excel.XlReferenceStyle.xlR1C1, External, Type.Missing);
					}

				}
				finally {
					Thread.CurrentThread.CurrentCulture = currentCulture;
				}
			} 
			else {
				throw new ExcelLinkException("Unable to receive range properties in disconnected state!");
			}
			return result;
		}
		//*************************************************************************
		#endregion
		//*************************************************************************
				
		//*************************************************************************
		#region Methods
		//*************************************************************************
		/// <summary>
		/// Connects to the workbook, opening it first if it is not already open in Excel.
		/// The workbook is then activated and Excel is made visible.
		/// </summary>
		public void ConnectOpenExcel() {
			// A stale connection fails CheckConnection, which disconnects it, and the method then
			// goes on to reconnect.
			if (isConnected_) {
				// connection is already set
                if (CheckConnection())
                    return;
                // disconnected, we must try to reconnect...
			}
			// Connect with OPENING of excel...
			Excel.Workbook testWb=null;
			// Reading the property rebuilds AddressForRange_ from the parts. Links set only
			// through AddressForRange have an empty file name and path, so they fail the check
			// below.
			string testRange=AddressForRange;

			// Check the correctness of workbook...
			if ((WorkbookFileName_.Length==0) || (WorkbookPath_.Length==0))	{
				// incorrect workbook name(and, most likely path)
				throw new ExcelLinkException("Incorrect workbook path or name. Unable to connect.");
			}		
			CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			try {
				if (CExcelHelper.Application!=null) {
					foreach (Excel.Workbook wb in CExcelHelper.Application.Workbooks) {
						if (wb.Name==WorkbookFileName_) {
							// Find the workbook among all opened ones...
							testWb=wb;
							break;
						}
					}
				}
				if (testWb==null) {
					// workbook wasn't found in workpaces. We try to open it...
					string FullPath=WorkbookPath_ + WorkbookFileName_;

					// Open workbook...
					Process prExcel=Process.Start("\"" + FullPath + "\"");
					// Process.Start opens the file with its associated program. It returns null
					// when no new process is started, for example when a running instance takes
					// the file, and then there is no wait.
					if (prExcel!=null) {
						// Is InputIdle...
						prExcel.WaitForInputIdle();
						// If the helper still sees no application after input idle, a further 600
						// ms pass before the workbooks are searched again.
						if (CExcelHelper.Application==null) {
							// Excel isn't it loaded...
							Thread.Sleep(600);
						}
					}
				}
				foreach (Excel.Workbook wb in CExcelHelper.Application.Workbooks) {
					// Check wherever necessary workbook was found and opened...
					if (wb.Name==WorkbookFileName_) {
						testWb=wb;
						break;
					}
				}
				// Goto to workbook (activate):
				((Excel._Workbook)testWb).Activate();
				// Finally, make WorkBook visible: 
				testWb.Application.Visible=true;
			}
			finally {
				Thread.CurrentThread.CurrentCulture = currentCulture;
			}
			Connect();
		}
		/// <summary>
		/// Tries to connect all links to excel, ignoring failures.
		/// </summary>
		public static void ConnectAll() {
			foreach (CExcelLink el in AllObjects) {
				try {
					// Failures are ignored so one broken link does not stop the others.
					el.Connect();
				}
				catch {}
			}
		}
		/// <summary>
		/// Connects all links to their workbooks, opening the workbooks if they are not already open.
		/// </summary>
		public static void ConnectOpenExcelAll() {
			foreach (CExcelLink el in AllObjects) {
				// No exceptions are caught here, so the first link that cannot be opened stops the
				// rest, unlike ConnectAll.
				el.ConnectOpenExcel();
			}
		}
		//*************************************************************************

		/// <summary>
		/// Get the indication of whether the connectivity to Excel exists or not.
		/// </summary>
		public bool IsConnected {
			get {				
				return isConnected_;
			}
		}
		//*************************************************************************

		/// <summary>
		/// Disconnect the link from the data. Use this when it is necessary 
		/// to disconnect the link completely from the range/item.
		/// </summary>
		public void Disconnect() {
			// Unsubscribing may fail when Excel is already gone. That failure is ignored, so the
			// fields below are reset in every case.
			CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			try {
				// try to unregister events handler...
				if (Worksheet_!=null) Worksheet_.Change-=EventDel_CellChange;
				if (Workbook_!=null) Workbook_.SheetCalculate-=EventDel_Calculate;
			}
			catch {
				// ignore all exceptions...
			}
			finally {
				Thread.CurrentThread.CurrentCulture = currentCulture;
			}
			// reset fields...		
			Workbook_=null;
			Worksheet_=null;
			Range_=null;
			ValueObject_=null;
			Value_=double.NaN;
			ValueRange_=null;		
			// Listeners get ConnectionChanged(false) on every call, even when the link was already
			// disconnected.
			isConnected_=false;
			// invoke event handlers...
			OnConnectionChanged(false);
		}
		//*************************************************************************

		/// <summary>
		/// Use this method to check, whether connection is established.
		/// If the link is not connected and AutoReconnect is true, a connection attempt is made.
		/// </summary>
		/// <returns>'true' if connection is valid; 'false' if connection isn't established</returns>
		public bool CheckConnection() {
			// While connected, looking up AddressForRange_ on the worksheet proves the link. A
			// missing worksheet or any exception disconnects it.
			bool result=true;
			try {
				//Excel connection is established...
				if (isConnected_) {
					//Now we should check the connection to workbook...
					if (Worksheet_!=null) {
						CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
						Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

						try {
							Worksheet_.get_Range(AddressForRange_, Type.Missing);
						}						
						
						finally {
							Thread.CurrentThread.CurrentCulture = currentCulture;
						}

						return true;
					}		
					result=false;
				}
				//Excel connection isn't established...
				else {
					//Try to connect automatically...
					if (AutoReconnect_) {
						try {
							Connect();
							return true;
						}
						catch{}
					}		
					return false;
				}
			}
			catch(System.Exception e){
				// to discover the problem...
				System.Diagnostics.Trace.WriteLine(AppDomain.GetCurrentThreadId() + "\t" + DateTime.Now.ToString("HH:mm:ss")+":"+ MethodBase.GetCurrentMethod().Name + ":\t\tException in CheckConnection."); 
				System.Diagnostics.Trace.IndentLevel = 4;
                System.Diagnostics.Trace.WriteLine("Message: " + e.Message);
                System.Diagnostics.Trace.WriteLine("Stack Trace: " + e.StackTrace);
				System.Diagnostics.Trace.IndentLevel = 0;

				result=false;
			}
			if (!result) {
				Disconnect();
			}
			return result;
		}
		//*************************************************************************

		/// <summary>
		/// Reconnect to Excel whenever connection is broken.
		/// </summary>
		/// <remarks>
		/// Use this when the link should attempt to reconnect to the connection automatically (after a connection is disrupted).
		/// Otherwise the user can manually establish a connection through a call to the method Connect().
		/// </remarks>
		public bool AutoReconnect {
			get {
				return AutoReconnect_;
			}
			set {
				AutoReconnect_=value;
			}
		}
		//*************************************************************************

		/// <summary>
		/// Get or set whether the connection parameters are checked and updated by the connection checking thread.
		/// </summary>
		public bool AutoCheckParameters {
			get {
				return AutoCheckParameters_;
			}
			set {
				AutoCheckParameters_=value;
			}
		}
		//*************************************************************************
		/// <summary>
		/// Updates the worksheet name, the address and the workbook path and name from the connected range.
		/// </summary>
		/// <returns>'false' if any parameter was changed or the check failed.</returns>
		public bool CheckParameters() {
			bool result=true;
			CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

			try {
				if (isConnected_) {
					//Compare workbook... worksheet... address...					
					string worksheetName=Range_.Worksheet.Name;
					// Worksheet and address are taken from the live range, so a renamed sheet or
					// moved cells are picked up. The address is written relative, in the form
					// AddressA1 accepts.
					if (WorksheetName_!=worksheetName) {
						WorksheetName_=worksheetName;
						result=false;
					}
					string addressA1=Range_.get_Address(false, false, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing);
					if (AddressA1_!=addressA1) {
						AddressA1_=addressA1;
						result=false;
					}					
					string fullFilePath=Workbook_.FullName;
					// Example: FullName C:\Data\Book1.xls gives path C:\Data\ (with the trailing
					// backslash), file Book1.xls and name Book1. A FullName without a backslash
					// leaves the path empty.
					if (fullFilePath!=(WorkbookPath_ + WorkbookFileName_)) {
						int pos=fullFilePath.LastIndexOf(@"\");
						if (pos!=-1) {
							WorkbookFileName_=fullFilePath.Substring(pos+1);
							WorkbookPath_=fullFilePath.Substring(0,pos+1);
						}
						else {
							WorkbookFileName_=fullFilePath;
							WorkbookPath_="";
						}
						pos=WorkbookFileName_.LastIndexOf(".");
						if (pos!=-1) {
							WorkbookName_=WorkbookFileName_.Substring(0,pos);
						}
						else {
							WorkbookName_=WorkbookFileName_;
						}
						result=false;
					}
					// ParametersChanged is raised once, after all three comparisons, whatever
					// number of parts changed.
					if (!result)
						OnParametersChanged();
				}
			} catch(System.Exception e){
				System.Diagnostics.Trace.WriteLine(AppDomain.GetCurrentThreadId() + "\t" + DateTime.Now.ToString("HH:mm:ss")+":"+ MethodBase.GetCurrentMethod().Name + ":\t\tException in CheckParameters.");
				System.Diagnostics.Trace.IndentLevel = 4;
                System.Diagnostics.Trace.WriteLine("Message: " + e.Message);
                System.Diagnostics.Trace.WriteLine("Stack Trace: " + e.StackTrace);
				System.Diagnostics.Trace.IndentLevel = 0;

				result=false;
				// A failed check disconnects the link. A later CheckConnection can reconnect it if
				// AutoReconnect is set.
				Disconnect();
			}
			finally {
				Thread.CurrentThread.CurrentCulture = currentCulture;
			}
			return result;
		}
		//*************************************************************************

		/// <summary>
		/// Interval between checks of the connections.
		/// </summary>
		static TimeSpan CheckInterval_=TimeSpan.FromSeconds(30);
		/// <summary>
		/// Use the variable CheckInterval to determine the amount of time to wait before checking the connection and the link parameters again through the 
		/// background thread 'checkerThread'. If CheckInterval is MaxValue the background thread is stopped...
		/// </summary>
		public static TimeSpan CheckInterval {
			get {
				return CheckInterval_;
			}
			set {
				if (CheckInterval_==value) return;//No need to update...
				// TimeSpan.MaxValue means the checker thread is stopped. Leaving MaxValue starts a
				// new thread. Entering it signals checkStop and waits up to 300 ms. Any other
				// change is only stored, and the running thread uses it from its next wait.
				if (CheckInterval_==TimeSpan.MaxValue) {
					CheckInterval_=value;
						if (CheckInterval!=TimeSpan.MaxValue) {
						//Then, it was the CheckInterval_ is MaximumSpan and the thread should be dead..
						//restat thread with a new interval...
						autoEvents=new AutoResetEvent[] {
							checkStop};
						// autoEvents is rebuilt before the thread starts because the thread waits
						// on this array.
						checkerThread=new Thread(new ThreadStart(CheckConnectionThread));
						checkerThread.Start();
					}
				}
				else if (value==TimeSpan.MaxValue) {
						//CheckInterval=TimeSpan.MaxValue - the thread ought to be killed...
						CheckInterval_=value;
						checkStop.Set();
						// Join may return before the thread ends if a check pass is running. The
						// thread then stops at its next wait, since the signal stays set until a
						// wait consumes it.
						checkerThread.Join(300);//Timeout: 0.3 sec...
					}
					else CheckInterval_=value;
			}
		}
		//*************************************************************************

		/// <summary>
		/// Sets the AutoReconnect parameter on all Excel links.
		/// </summary>
		public static bool AutoReconnectAll {
			set {
				foreach (CExcelLink el in AllObjects) {
					el.AutoReconnect=value;
				}
			}
		}
		//*************************************************************************


		/// <summary>
		/// Sets the AutoCheckParameters parameter on all Excel links.
		/// </summary>
		public static bool AutoCheckParametersAll {
			set {
				foreach (CExcelLink el in AllObjects) {
					el.AutoCheckParameters=value;
				}
			}
		}
		//*************************************************************************
		/// <summary>
		/// Property to get the excel workbook in the range.
		/// </summary>
		public Excel.Workbook Workbook {
			get {
				return Workbook_;
			}
		}
		//*************************************************************************
		/// <summary>
		/// Property to get the excel worksheet in the range.
		/// </summary>
		public Excel.Worksheet Worksheet {
			get {
				return Worksheet_;
			}
		}
		//*************************************************************************
		/// <summary>
		/// Property to get the excel range.
		/// </summary>
		public Excel.Range Range {
			get {
				return Range_;
			}
		}
		//*************************************************************************
		/// <summary>
		/// Time of the last change of the value.
		/// </summary>
		public DateTime LastChange {
			get {
				return LastChange_;
			}
		}
		//*************************************************************************
		/// <summary>
		/// Get or set all values in Excel workbook regardless of whether there is one or many, or whether it is a scalar, array, or item.
		/// </summary>
		public CExcelRangeData ValueRange {
			get {
				this.Refresh();
				return ValueRange_;
			}
			set {
				if (!CheckConnection()) {
					throw new ExcelLinkException("Attempt to change disconnected object!");
				}
				CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
				Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

				try {
					// These refusals leave the link connected; only a failed write below
					// disconnects it. Cells holding a formula or an array formula are not
					// overwritten through this link.
					if ((bool)Range_.HasArray) {
						throw new ExcelLinkException("The range has array. Editing was prohibited!");
					}
					if ((bool)Range_.HasFormula) {
						throw new ExcelLinkException("The range has formula. Editing was prohibited!");
					}
					try {
						value.FillRange(Range_);
					}
					catch(System.Exception ex) {
						// to discover the problem...
						Trace.WriteLine(AppDomain.GetCurrentThreadId() + "\t" + DateTime.Now.ToString("HH:mm:ss")+":"+ MethodBase.GetCurrentMethod().Name + ":\t\tException in set_ValueRange."); //Writes just one line in logger..
						Trace.IndentLevel = 4;
                        Trace.WriteLine("Message: " + ex.Message);
                        Trace.WriteLine("Stack Trace: " + ex.StackTrace);
						Trace.IndentLevel = 0;

						Disconnect();
						throw new ExcelLinkException("Unable to modify data. Error " + ex.Message);
					}
				}
				finally {
					Thread.CurrentThread.CurrentCulture = currentCulture;
				}
			}
		}
		//*************************************************************************
		/// <summary>
		/// Object that, when connected to Excel, contains either an array or a scalar value depending on the contents of the Range.
		/// </summary>
		public object ValueObject {
			get {
				//	The last value read is kept; Refresh updates it when Excel holds another value...
				this.Refresh();
				return ValueObject_;
			}
			set {
				if (!CheckConnection()) {
					throw new ExcelLinkException("Attempt to change disconnected object!");
				}
				CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
				Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

				try {
					if ((bool)Range_.HasArray) {
						throw new ExcelLinkException("The range has array. Editing was prohibited!");
					}
					if ((bool)Range_.HasFormula) {
						throw new ExcelLinkException("The range has formula. Editing was prohibited!");
					}
					try {
						Range_.set_Item(Type.Missing, Type.Missing, value);
					}
					catch(System.Exception ex) {
						// to discover the problem...
						Trace.WriteLine(AppDomain.GetCurrentThreadId() + "\t" + DateTime.Now.ToString("HH:mm:ss")+":"+ MethodBase.GetCurrentMethod().Name + ":\t\tException in set_ValueObject."); //Writes just one line in logger..
						Trace.IndentLevel = 4;
                        Trace.WriteLine("Message: " + ex.Message);
                        Trace.WriteLine("Stack Trace: " + ex.StackTrace);
						Trace.IndentLevel = 0;

						Disconnect();
						throw new ExcelLinkException("Unable to modify data. Error "+ex.Message);
					}
				}
				finally {
					Thread.CurrentThread.CurrentCulture = currentCulture;
				}
			}
		}
		//*************************************************************************
		/// <summary>
		/// Get or set the value of range when the range is a scalar (non-array) value.
		/// Returns 'NaN' if range value is not a number in Excel
		/// </summary>
		public double Value {
			get {
				//	refresh the value of this object...
				this.Refresh();
				return Value_;
			}
			set {
				if (!CheckConnection()) {
					throw new ExcelLinkException("Attempt to change disconnected object!");
				}
				CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
				Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

				try {
					if ((bool)Range_.HasArray) {
						throw new ExcelLinkException("The range has array. Editing was prohibited!");
					}
					if ((bool)Range_.HasFormula) {
						throw new ExcelLinkException("The range has formula. Editing was prohibited!");
					}
					try {
						Range_.set_Item(Type.Missing, Type.Missing, value);
					}
					catch(System.Exception ex) {
						// to discover the problem...
						Trace.WriteLine(AppDomain.GetCurrentThreadId() + "\t" + DateTime.Now.ToString("HH:mm:ss")+":"+ MethodBase.GetCurrentMethod().Name + ":\t\tException in set_Value.");
						Trace.IndentLevel = 4;
                        Trace.WriteLine("Message: " + ex.Message);
                        Trace.WriteLine("Stack Trace: " + ex.StackTrace);
						Trace.IndentLevel = 0;

						Disconnect();
						throw new ExcelLinkException("Unable to modify data. Error "+ex.Message);
					}
				}
				finally {
					Thread.CurrentThread.CurrentCulture = currentCulture;
				}
			}
		}
		//*************************************************************************
		/// <summary>
		/// It returns the last object value in Excel workbook regardless of whether there is one or many, or whether it is a scalar, array, or item.
		/// </summary>
		public object LastValueObject {
			get {
				return ValueObject_;
			}
		}
		//*************************************************************************
		/// <summary>
		/// It returns the last numeric value read from the Excel workbook.
		/// </summary>
		public double LastValue {
			get {
				return Value_;
			}
		}
		//*************************************************************************
		/// <summary>
		/// Return the value of the last range value in Excel workbook regardless of whether there is one or many, or whether it is a scalar, array, or item.
		/// </summary>
		public CExcelRangeData LastValueRange {
			get {
				return ValueRange_;
			}
		}
		//*************************************************************************
		/// <summary>
		/// Read value once to the internal buffer and raise event 'ValueChanged' when value is changed
		/// </summary>
		/// <remarks>
		/// Read the value into the program from Excel using the event 'ValueChanged'.
		/// </remarks>
		public void ReadValue() {
			if (Refresh()) {//'Refresh' SUCCESSFULLY refreshed value...
				// Handlers run on a thread-pool thread, so the caller, such as an Excel event,
				// returns before they finish. Nothing is raised when Refresh finds no change.
				ThreadPool.QueueUserWorkItem(new WaitCallback(OnValueChanged), this);
			}
		}
		//*************************************************************************
		/// <summary>
		///  Read all active links...
		/// </summary>
		public static void ReadValues() {
			foreach (CExcelLink el in AllObjects) {
				el.ReadValue();
			}
		}
		/// <summary>
		/// Adds a link to the list of all links.
		/// </summary>
		/// <param name="el"></param>
		protected static void AllObjectsAdd(CExcelLink el) {
			AllObjects_.Add(el);
			OnAllObjectsChanged();
		}
		/// <summary>
		/// Removes a link from the list of all links.
		/// </summary>
		/// <param name="el"></param>
		protected static void AllObjectsRemove(CExcelLink el) {
			AllObjects_.Remove(el);
			OnAllObjectsChanged();
		}
		/// <summary>
		/// Clears the list of all links.
		/// </summary>
		protected static void AllObjectsClear() {
			AllObjects_.Clear();
			OnAllObjectsChanged();
		}
		/// <summary>
		/// Disconnects all links and then the Excel application.
		/// </summary>
		public static void DisconnectFromExcel() {
			// Links are disconnected before the application, each failure ignored, so the helper's
			// Disconnect is reached in every case.
			foreach (CExcelLink ex in AllObjects) {
				try {
					ex.Disconnect();
				}
				catch {}
			}
			//And then -
			//try to dispose excel COM-object in any case...
			CExcelHelper.Disconnect();
		}
		//*************************************************************************
		/// <summary>
		/// Connects to the Excel application and then all links.
		/// </summary>
		public static void ConnectToExcel() {
			// The application is connected first, then every link. Failures of single links are
			// ignored by ConnectAll.
			CExcelHelper.Connect();
			//и перелинковать все связи...
			ConnectAll();
		}
		//*************************************************************************
		/// <summary>
		/// Removes this link from the list of all links and disconnects it.
		/// </summary>
		public void Dispose() {
			// Handlers get ConnectionChanged(false) here and again from Disconnect below. The link
			// leaves the list before it disconnects, so a checker pass, which holds the same lock,
			// cannot visit and reconnect it afterwards.
			OnConnectionChanged(false);
			if (AllObjects_!=null) {
				lock (AllObjects_.SyncRoot) {
					AllObjectsRemove(this);
				}
			}
			Disconnect();
		}
		//*************************************************************************
		/// <summary>
		/// Disposes all links.
		/// </summary>
		public static void DisposeAll() {
			Dispose(true);
		}
		//*************************************************************************
		/// <summary>
		///  Clone this object (without deep copy)...
		/// </summary>
		public object Clone() {
			// The copy is created disconnected so the settings below can be applied, since
			// AllowRangeSelection cannot be set once connected. The constructor also registers the
			// copy in the list of all links.
			CExcelLink el=new CExcelLink(WorkbookPath_, WorkbookName_, WorksheetName_, AddressA1_, false);
			// The constructor gives the file name the .xls extension and no full address, so both
			// are copied as they are.
			el.WorkbookFileName_=WorkbookFileName_;
			el.AddressForRange_=AddressForRange_;
			el.AllowRangeSelection=AllowRangeSelection_;
			el.AutoCheckParameters=AutoCheckParameters_;
			el.AutoReconnect=AutoReconnect_;
			if (!el.IsConnected && this.IsConnected) {
				// A connected source is cloned through its stored full address. This setter clears
				// the parts the constructor copied.
				el.AddressForRange=AddressForRange_;
				el.Connect();
			}
			return el;
		}
		/// <summary>
		/// Serialization constructor
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected CExcelLink(SerializationInfo info, StreamingContext context){
			
			// Key names must match those written by GetObjectData.
			AddressForRange_=info.GetString("addressForRange");
			AllowRangeSelection_=info.GetBoolean("allowRangeSelection");
			AutoReconnect_=info.GetBoolean("autoReconnect");
			// The last value read is restored, so LastValueObject has data before any read from
			// Excel.
			ValueObject_=info.GetValue("lastValueObject", typeof(object));
			AutoCheckParameters_=info.GetBoolean("autoCheckParameters");
			AddressA1_=info.GetString("addressA1");
			WorkbookFileName_=info.GetString("workbookFileName");
			WorkbookName_=info.GetString("workbookName");
			WorkbookPath_=info.GetString("workbookPath");
			WorksheetName_=info.GetString("worksheetName");
			// anything that should be initialized whatever the constructor is used...			
			InitObject();
			//Attempt to auto-reconnect...
			try {
				// A failed reconnect is ignored so that loading the calculator's data still
				// succeeds, and the link stays disconnected.
				if (AutoReconnect_) Connect();
			}
			catch {}
		}
		/// <summary>
		/// Serialization
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context) {
			// The full address stored is AddressForRange_ as last built by its getter; it is not
			// rebuilt here.
			info.AddValue("addressForRange", AddressForRange_);
			info.AddValue("allowRangeSelection", AllowRangeSelection_);
			info.AddValue("autoReconnect", AutoReconnect_);
			info.AddValue("lastValueObject", LastValueObject);
			info.AddValue("autoCheckParameters", AutoCheckParameters_);
			info.AddValue("addressA1", AddressA1_);
			info.AddValue("workbookFileName", WorkbookFileName_);
			info.AddValue("workbookPath", WorkbookPath_);
			info.AddValue("worksheetName", WorksheetName_);
			info.AddValue("workbookName", WorkbookName_);
		}
		//*************************************************************************
		/// <summary>
		/// Names of the properties to show.
		/// </summary>
		public string[] PropertiesToShow {
			get {
				string[] res={"WorkbookPath","WorkbookFileName","WorksheetName","AddressA1","IsConnected" ,"AutoReconnect","LastChange","ObjectName"};
				return res;
			}
		}
		//*************************************************************************
		/// <summary>
		/// Names of the properties that may be edited within a form 
		/// associated with this object
		/// </summary>
		public string[] PropertiesToEdit {
			get {
				string[] res={"WorkbookPath","WorkbookFileName","WorksheetName","AddressA1","AutoReconnect"};
				return res;
			}
		}
		//*************************************************************************
		/// <summary>
		/// Displaying properties...
		/// </summary>
		/// <param name="propertyName"></param>
		/// <returns></returns>
		public string GetPropertyNameDisplay(string propertyName) {
			if (propertyName=="WorkbookPath")
				return "Workbook Path";
			if (propertyName=="WorkbookFileName")
				return "Workbook File Name";			
			if (propertyName=="WorksheetName")
				return "Worksheet Name";			
			if (propertyName=="AddressA1")
				return "Address";			
			if (propertyName=="IsConnected")
				return "Is Connected";			
			if (propertyName=="AutoReconnect")
				return "Auto Reconnect";			
			if (propertyName=="LastChange")
				return "Last Change Time";			
			if (propertyName=="ValueObject")
				return "Value";			
			if (propertyName=="ObjectName")
				return "Object";			
			// Unknown names are shown as they are.
			return propertyName;
		}
		//*************************************************************************
		/// <summary>
		/// Object associated with this link.
		/// </summary>
		public object Object {
			get {
				return Object_;
			}
			set {
				Object_=value;
			}
		}
		//*************************************************************************
		/// <summary>
		/// Name of the associated object.
		/// </summary>
		public string ObjectName {
			get {
				// "n. a." is shown when no object is associated.
				if (Object==null)
					return "n. a.";
				else
					return Object.ToString();
			}
		}
		//*************************************************************************
		/// <summary>
		/// Get or set whether the range may contain more than one cell.
		/// </summary>
		public bool AllowRangeSelection {
			get {
				return AllowRangeSelection_;
			}
			set {
				if (IsConnected) {
					throw new ExcelLinkException("Attempt to change connection properties of connected object!");
				}
				AllowRangeSelection_=value;
			}
		}
		//*************************************************************************




		//*************************************************************************

		/// <summary>
		///  Get array of not-opening in Excel workbooks's full pathes
		/// </summary>
		/// <param name="ExcelLinks"></param>
		/// <returns></returns>
		public static string[] GetNotOpenWorkbooksPaths(ICollection ExcelLinks) {
			ArrayList paths=new ArrayList();
			foreach (CExcelLink el in ExcelLinks) {
				if (!el.IsConnected) {
					// Links sharing a workbook give one entry. Comparison is by exact,
					// case-sensitive string, and relies on the path ending with a backslash.
					if (!paths.Contains(el.WorkbookPath + el.WorkbookFileName)) {
						paths.Add(el.WorkbookPath + el.WorkbookFileName);
					}
				}
			}
			return (string[])paths.ToArray(typeof(string));
		}			
		//*************************************************************************
		/// <summary>
		///  Get array of full paths of the workbooks of all links that are not connected
		/// </summary>
		/// <returns></returns>
		public static string[] GetNotOpenWorkbooksPaths() {
			return GetNotOpenWorkbooksPaths(AllObjects);
		}
		//*************************************************************************
		/// <summary>
		/// Returns the address of the link.
		/// </summary>
		/// <returns></returns>
		public override string ToString() {
			string result="";
			if (WorkbookFileName_.Length!=0) {
				// Example: [Book1.xls]Sheet1!B12, without the path and quotes that AddressForRange
				// adds.
				result += "[" + WorkbookFileName_ + "]";				
				result += WorksheetName_ + "!" + AddressA1_;
			}
			else if (AddressForRange_.Length!=0) {
					result=AddressForRange_;
				}
			return result;
		}
		//*************************************************************************
		#endregion
		
		//*************************************************************************
		#region Events
		//*************************************************************************
		/// <summary>
		/// Handler of the ConnectionChanged event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="IsConnected"></param>
		public delegate void ConnectionChangedEventHandler(object sender, bool IsConnected);
		/// <summary>
		/// Handler of the ValueChanged event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		public delegate void ValueChangedEventHandler(object sender, ExcelLinkEventArgs args);
		//*************************************************************************
		/// <summary>
		/// Raised when the value of the range has changed.
		/// </summary>
		public event ValueChangedEventHandler ValueChanged;
		/// <summary>
		/// Raised when the link is connected or disconnected.
		/// </summary>
		public event ConnectionChangedEventHandler ConnectionChanged;
		/// <summary>
		/// Raised when the connection parameters have changed.
		/// </summary>
		public event EventHandler ParametersChanged;
		/// <summary>
		/// Raised on any change of the link.
		/// </summary>
		public event EventHandler Changed;
		/// <summary>
		/// Raised when the list of all links has changed.
		/// </summary>
		public static event EventHandler AllObjectsChanged;
		//*************************************************************************
		/// <summary>
		/// Raises the ValueChanged event.
		/// </summary>
		/// <param name="state"></param>
		protected void OnValueChanged(object state) {
			//it called usally from ThreadPool, but it also
			//could be called from main thread...
			CExcelLink sender=(CExcelLink)state;
			// If a raise is already running on this link, this one skips the handlers. OnChanged
			// is still raised.
			if (!sender.ValueChangeEventActive_) {
				sender.ValueChangeEventActive_ = true;
				try {
					//event handler was non-null only...
					if (sender.ValueChanged!=null) {
						// The arguments are taken from the fields at the time of raising, not at
						// the time the change was detected.
						ExcelLinkEventArgs e=new ExcelLinkEventArgs(ValueRange_, ValueObject_, Value_);
						//now we invoke handlers manually ... because of it
						//is useful to handle the exeption by each
						//of them seperately...
						Delegate[] d=sender.ValueChanged.GetInvocationList();
						foreach (ValueChangedEventHandler el in d) {
							// protected from exceptions
							try {
								el(sender, e);
							}
							catch(System.Exception ex) {
								// to discover the problem...
								System.Diagnostics.Trace.WriteLine(AppDomain.GetCurrentThreadId() + "\t" + DateTime.Now.ToString("HH:mm:ss")+":"+ MethodBase.GetCurrentMethod().Name + ":\t\tException in CellChangePublisher."); //Writes just one line in logger..
								System.Diagnostics.Trace.IndentLevel = 4;
                                System.Diagnostics.Trace.WriteLine("Message: " + ex.Message);
                                System.Diagnostics.Trace.WriteLine("Stack Trace: " + ex.StackTrace);
								System.Diagnostics.Trace.IndentLevel = 0;
							}
						}
					}
				}
				finally {
					sender.ValueChangeEventActive_=false;
				}
			}
			OnChanged();
		}
		//*************************************************************************
		/// <summary>
		/// Raises the ConnectionChanged event.
		/// </summary>
		/// <param name="isConnected"></param>
		protected void OnConnectionChanged(bool isConnected) {
			// Handlers run asynchronously and may run after the caller, for example Disconnect,
			// has returned.
			if (this.ConnectionChanged!=null) {
				// BeginInvoke works only on a single-target delegate, so each handler in the
				// invocation list is started on its own.
				Delegate[] d=this.ConnectionChanged.GetInvocationList();
				foreach (ConnectionChangedEventHandler el in d) {
					try {
						//handlers are invoked asynchronously, so the
						//present thread doesn't wait for them;
						//a handler that fails is removed
						el.BeginInvoke(this, isConnected, null,null);
					}
					catch(System.Exception ex) {
						// to discover the problem...
						System.Diagnostics.Trace.WriteLine(AppDomain.GetCurrentThreadId() + "\t" + DateTime.Now.ToString("HH:mm:ss")+":"+ MethodBase.GetCurrentMethod().Name + ":\t\tException in ConnectionChanged.");
						System.Diagnostics.Trace.IndentLevel = 4;
                        System.Diagnostics.Trace.WriteLine("Message: " + ex.Message);
                        System.Diagnostics.Trace.WriteLine("Stack Trace: " + ex.StackTrace);
						System.Diagnostics.Trace.IndentLevel = 0;

						// This catch sees only failures of BeginInvoke itself, and the handler is
						// then removed.
						ConnectionChanged-=el;
					}
				}
			}
			OnChanged();
		}
		//*************************************************************************
		/// <summary>
		/// Raises the ParametersChanged event.
		/// </summary>
		protected void OnParametersChanged() {
			if (this.ParametersChanged!=null) {
				Delegate[] d=this.ParametersChanged.GetInvocationList();
				foreach (EventHandler el in d) {
					try {
						el.BeginInvoke(this, null,null, null);
					}
					catch(System.Exception ex) {
						// to discover the problem...
						System.Diagnostics.Trace.WriteLine(AppDomain.GetCurrentThreadId() + "\t" + DateTime.Now.ToString("HH:mm:ss")+":"+ MethodBase.GetCurrentMethod().Name + ":\t\tException in CheckParameters.");
						System.Diagnostics.Trace.IndentLevel = 4;
                        System.Diagnostics.Trace.WriteLine("Message: " + ex.Message);
                        System.Diagnostics.Trace.WriteLine("Stack Trace: " + ex.StackTrace);
						System.Diagnostics.Trace.IndentLevel = 0;

						ParametersChanged-=el;
					}
				}
			}
			OnChanged();
		}
		//*************************************************************************
		/// <summary>
		/// Raises the Changed event.
		/// </summary>
		protected void OnChanged() {
			// Changed is raised synchronously on the calling thread. For value changes this is a
			// thread-pool thread.
			if (this.Changed!=null)
				this.Changed(this, new EventArgs());
		}
		//*************************************************************************
		/// <summary>
		/// Raises the AllObjectsChanged event.
		/// </summary>
		protected static void OnAllObjectsChanged() {
			if (AllObjectsChanged!=null)
				AllObjectsChanged(null, new EventArgs());
		}
		//*************************************************************************
		/// <summary>
		/// Get or set whether changes in Excel cause the values to be read.
		/// </summary>
		public static bool ValueChangeEventEnabled {
			get {
				return ValueChangeEventEnabled_;
			}
			set {
				ValueChangeEventEnabled_=value;
			}
		}
		//*************************************************************************
		static bool ValueChangeEventEnabled_=true;
		//*************************************************************************




		//*************************************************************************
		// Arrayist of all Excel-Workbook-objects
		static ArrayList AllObjects_=null;
		/// <summary>
		/// Handler of the worksheet Change event.
		/// </summary>
		/// <param name="Target"></param>
		void Range_Changed(Excel.Range Target) {
			// ValueChangeEventEnabled_ is static, so turning it off stops event-driven reads for
			// every link. ReadValue can still be called directly.
			if (ValueChangeEventEnabled_)
                ReadValue();
		}			
		//*************************************************************************
		/// <summary>
		/// Get the latest values from excel for this data element.
		/// </summary>
		/// <returns>'true' if the value was changed</returns>
		bool Refresh() {
			// This guards against reentry. A call made while another refresh is running returns
			// false without reading Excel.
			if (RefreshActive_) return false;
			RefreshActive_ = true;
			try {
				bool result = false;
				bool select_was_prohibited=false;
				CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
				Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
				try {
					object refreshed = Range_.get_Item(Type.Missing, Type.Missing);
					// is refreshed is an array (and we don't take that as an exception)
					if (refreshed is Array) {
						if (AllowRangeSelection==false) {
							// The flag marks this failure so the catch below rethrows it after
							// disconnecting, instead of swallowing it like other read errors.
							select_was_prohibited=true;
							throw new ExcelLinkException("Selection of range was prohibited!");
						}
					}
					if (refreshed == null && ValueObject_==null) {
						return false;
					}

					// At this point refreshed and ValueObject_ are not both null. The value counts
					// as changed when either one is null or Equals fails. A multi-cell range reads
					// as an array, and Equals on arrays compares references, so such a range
					// counts as changed unless the same array object comes back.
					if (refreshed == null || refreshed != null && ValueObject_==null || !ValueObject_.Equals(refreshed))
					{
						result=true;
						// data was refreshed; note as well time of changing
						LastChange_=DateTime.Now;
						ValueRange_ = new CExcelRangeData();
						ValueRange_.ReadRange(Range_);

						ValueObject_ = refreshed;

						// Value_ holds a number only when the object read is a double. Anything
						// else, including null, gives NaN.
						if (ValueObject_ != null
							&& ValueObject_.GetType().Equals(typeof(double))) {
							Value_ = (double)ValueObject_;
						} 
						else {
							Value_ = double.NaN;
						}
					}
				} catch(System.Exception ex) {
					// Any failure disconnects the link, including a read through a null Range_
					// while disconnected. Only the prohibited-selection case is rethrown.
					// Otherwise the method returns the result it held when the failure occurred.
					System.Diagnostics.Trace.WriteLine(AppDomain.GetCurrentThreadId() + "\t" + DateTime.Now.ToString("HH:mm:ss")+":"+ MethodBase.GetCurrentMethod().Name + ":\t\tException in fillDataFromRange.");
						System.Diagnostics.Trace.IndentLevel = 4;
                    System.Diagnostics.Trace.WriteLine("Message: " + ex.Message);
                    System.Diagnostics.Trace.WriteLine("Stack Trace: " + ex.StackTrace);
					System.Diagnostics.Trace.IndentLevel = 0;
					Disconnect();
					if (select_was_prohibited){
						throw new ExcelLinkException(@"Selection of range was prohibited!  Message: "+ex.Message+@" StackTrace: "+ex.StackTrace);
					}
				} 
				finally {
					Thread.CurrentThread.CurrentCulture = currentCulture;
				}
				return result;
			}
			finally {
				RefreshActive_=false;
			}
		}
		//*************************************************************************
		/// <summary>
		/// Handler of the workbook SheetCalculate event.
		/// </summary>
		/// <param name="Target"></param>
		void Sheet_Calculated(object Target) {
			if(ValueChangeEventEnabled_)
                ReadValue();
		}
		/// <summary>
		/// Disconnects all links to a workbook that is being closed.
		/// </summary>
		/// <param name="Wb"></param>
		/// <param name="Cancel"></param>
		static void BeforeBookClose(Excel.Workbook Wb, ref bool Cancel) {
			//disconnect all existing connections that refer to this path...
			CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

			try {
				// iterate backwards, as links are changed within the loop
				int count=AllObjects.Count;
				// Cancel is left unchanged, so the workbook still closes; the matching links only
				// drop their references to it.
				for (int i=count-1;i>=0;i--) {
					// workbooks are compared by name, as they are COM wrappers
					if (((CExcelLink)AllObjects[i]).Workbook!=null &&
						((CExcelLink)AllObjects[i]).Workbook.Name==Wb.Name) {
						((CExcelLink)AllObjects[i]).Disconnect();						
					}				
				}
			}
			finally {
				Thread.CurrentThread.CurrentCulture = currentCulture;
			}
		}
		/// <summary>
		/// Registers the WorkbookBeforeClose handler when Excel is found.
		/// </summary>
		static void CExcelHelper_ExcelFound() {
			CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

			try {
				// One static handler covers all links. BeforeBookClose finds the affected links by
				// workbook name.
				CExcelHelper.Application.WorkbookBeforeClose += EventDel_BeforeBookClose;
			}
			finally {
				Thread.CurrentThread.CurrentCulture = currentCulture;
			}
		}
		static void CExcelHelper_ExcelDied() {
			// Removal is skipped when the helper no longer holds an application.
			if (CExcelHelper.Application!=null) {
				CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
				Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
				try {
					CExcelHelper.Application.WorkbookBeforeClose -= EventDel_BeforeBookClose;
				}
				finally {
					Thread.CurrentThread.CurrentCulture = currentCulture;
				}
			}
		}

		//*************************************************************************
		/// <summary>
		/// Stops the connection checking thread and disposes all links.
		/// </summary>
		/// <param name="disposing"></param>
		protected static void Dispose(bool disposing)
		{

			// Signal the event.
			if (CheckInterval_!=TimeSpan.MaxValue) {
				// The checker thread is stopped first so it does not walk the list while the links
				// are disposed below.
				checkStop.Set();
				if (checkerThread!=null)
					checkerThread.Join(300);
			}			
			if (disposing) {
				CExcelHelper.ExcelFound-=new CExcelHelper.ExcelFoundHandler(CExcelHelper_ExcelFound);
				CExcelHelper.ExcelDied-=new CExcelHelper.ExcelDiedHandler(CExcelHelper_ExcelDied);
				//Free all managed resources that are referenced...
				if (AllObjects_!=null) {
					// Each instance Dispose removes its link from AllObjects_, so this loop ends
					// when the list is empty.
					while(AllObjects_.Count > 0){
						((CExcelLink)AllObjects[0]).Dispose();
					}
					lock (AllObjects_.SyncRoot) {
						AllObjectsClear();
					}
				}
				if (CExcelHelper.Application!=null) {
					CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
					Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
					try {
						try {
						  CExcelHelper.Application.WorkbookBeforeClose -= EventDel_BeforeBookClose;
						}
						catch {}
					}
					finally {
						Thread.CurrentThread.CurrentCulture = currentCulture;
					}
				}
			}
			//At the end (m.b. after normal disconnection of every object):
			AllObjects_=null;
		}

		//*************************************************************************
		/// <summary>
		/// Thread checking the connections.
		/// </summary>
		static Thread checkerThread = null;
		/// <summary>
		/// This is an auto-reset event, so the wait that sees the signal also clears it.
		/// </summary>
		static AutoResetEvent checkStop=new AutoResetEvent(false);
		//*************************************************************************
		/// <summary>
		/// Checks all connections (and their parameters) every CheckInterval until the stop event is set.
		/// </summary>
		static void CheckConnectionThread() {
			while(true){
				try {
					// Index 0 (checkStop) means stop. WaitTimeout means a full interval passed
					// without a signal. CheckInterval_ is read anew on every pass.
					int index=WaitHandle.WaitAny(autoEvents, CheckInterval_,false);
					if (index==WaitHandle.WaitTimeout){
						//it is time to check all connections...
						lock (AllObjects_.SyncRoot) {						
							// The list stays locked for the whole pass. Dispose takes the same
							// lock to remove a link, so no link is removed while the pass runs.
							foreach (CExcelLink el in AllObjects_) {
								el.CheckConnection();
								if (el.AutoCheckParameters)
									el.CheckParameters();
							}
						}
					}
					//the stop event was set - stop checking thread...
					else break;
				}
				//Catch exception...
				catch(ThreadAbortException){
					// ResetAbort lets the thread leave the loop and end normally, instead of the
					// abort being rethrown at the end of the catch.
					Thread.ResetAbort();
					break;
				}
			}
		}
		//*************************************************************************
		/// <summary>
		/// Adds this link to the list of all links.
		/// </summary>
		void InitObject() {
			// Every constructor registers the link here, including the serialization constructor
			// and, through it, Clone. Dispose removes it.
			EventDel_CellChange = Range_Changed;
			EventDel_Calculate = Sheet_Calculated;
			lock (AllObjects.SyncRoot) {
				AllObjectsAdd(this);			
			}
		}
		//*************************************************************************
		#endregion
	}
}
