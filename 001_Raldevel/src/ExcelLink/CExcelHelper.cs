using System;
using System.Reflection;
using System.Diagnostics;

namespace ExcelLink {
	//*************************************************************************

	/// <summary>
	/// Holds the Excel application that the Excel link works with; every Excel call of the link
	/// goes through <see cref="Application"/>, which is null while no Excel is connected.
	/// Connect takes the running Excel application and raises ExcelFound; Disconnect raises
	/// ExcelDied while Application still holds the application, so that handlers can unhook their
	/// Excel events from it, and then releases it.
	/// </summary>
	public class CExcelHelper {
		//*************************************************************************
		#region Delegates and events
		//*************************************************************************
		/// <summary>
		/// Handler of the ExcelFound event.
		/// </summary>
		public delegate void ExcelFoundHandler();
		/// <summary>
		/// Handler of the ExcelDied event.
		/// </summary>
		public delegate void ExcelDiedHandler();
		/// <summary>
		/// Raised when an Excel application has been connected.
		/// </summary>
		public static event ExcelFoundHandler ExcelFound;
		/// <summary>
		/// Raised when the Excel application is about to be released.
		/// </summary>
		public static event ExcelDiedHandler ExcelDied;
		//*************************************************************************
		#endregion
		//*************************************************************************

		//*************************************************************************
		#region Properties
		//*************************************************************************
		static Excel.Application Application_ = null;
		/// <summary>
		/// The connected Excel application, or null.
		/// </summary>
		public static Excel.Application Application {
			get {
				return Application_;
			}
		}
		//*************************************************************************
		#endregion
		//*************************************************************************

		//*************************************************************************
		#region Methods
		//*************************************************************************
		/// <summary>
		/// Connects to the running Excel application. Nothing happens when it is already the
		/// connected one; a connected application that is no longer running is released.
		/// </summary>
		public static void Connect() {
			Excel.Application running=Excel.Application.Running;
			if (running==Application_)
				return;
			Disconnect();
			if (running==null)
				return;
			Application_=running;
			// each handler is invoked on its own, so one failing handler does not stop the others
			if (ExcelFound!=null) {
				foreach (ExcelFoundHandler handler in ExcelFound.GetInvocationList()) {
					try {
						handler();
					}
					catch(System.Exception ex) {
						TraceException(ex);
					}
				}
			}
		}
		//*************************************************************************
		/// <summary>
		/// Releases the Excel application, raising ExcelDied first.
		/// </summary>
		public static void Disconnect() {
			if (Application_==null)
				return;
			if (ExcelDied!=null) {
				foreach (ExcelDiedHandler handler in ExcelDied.GetInvocationList()) {
					try {
						handler();
					}
					catch(System.Exception ex) {
						TraceException(ex);
					}
				}
			}
			Application_=null;
		}
		//*************************************************************************
		static void TraceException(System.Exception ex) {
			Trace.WriteLine(AppDomain.GetCurrentThreadId() + "\t" + DateTime.Now.ToString("HH:mm:ss")+":"+ MethodBase.GetCurrentMethod().Name + ":\t\tException in an Excel handler.");
			Trace.IndentLevel = 4;
			Trace.WriteLine("Message: " + ex.Message);
			Trace.WriteLine("Stack Trace: " + ex.StackTrace);
			Trace.IndentLevel = 0;
		}
		//*************************************************************************
		#endregion
		//*************************************************************************
	}
}
