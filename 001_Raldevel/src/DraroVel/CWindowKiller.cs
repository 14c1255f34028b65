/*
 * Closes a top-level window found by caption. A background thread polls FindWindow every 100 ms
 * until the window appears or the wait interval (20 seconds by default) runs out, then sends
 * WM_CLOSE. The optional callback runs on the calling thread right after the thread starts, so
 * code that opens the window can run while the watcher waits. StopSearchingWindow ends polling,
 * setting it to false restarts it, and Dispose aborts the thread.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace DraroVel
{
	public class CWindowKiller:IDisposable
	{
		private const int WM_CLOSE = 0x10;
		private Thread KillWindowThread_ ;
		private string WndCaption_;
		private TimeSpan KillWaitInterval_;
		private EventHandler HackFunction_ ;

		[DllImport("User32.dll", EntryPoint = "FindWindow", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern int FindWindow(int lpClassName,string lpWindowName);                
		[DllImport("User32.dll", EntryPoint = "SendMessageA", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern int SendMessage(int hWnd,int wMsg,int wParam,int lParam);

		public CWindowKiller(string wndCaption):this(null,wndCaption)
		{

		}

		public CWindowKiller(EventHandler hackFunction, string wndCaption):this(hackFunction, wndCaption, new TimeSpan(0,0,0,20))
		{
		}

		private bool StopSearchingWindow_ = false;
		
		public CWindowKiller(EventHandler hackFunction, string wndCaption, TimeSpan killWaitInterval)
		{
			WndCaption_ = wndCaption;
			KillWaitInterval_ = killWaitInterval;
			HackFunction_ = hackFunction;

			StartThread();
		}
		
		private void StartThread()
		{
			// A Thread can be started only once, so a new one is created unless the current thread
			// has never started.
			if(KillWindowThread_ == null || KillWindowThread_.ThreadState != ThreadState.Unstarted)
				KillWindowThread_ = new Thread(new ThreadStart(KillWindow));

			KillWindowThread_.Start();

			if(HackFunction != null)
				HackFunction.DynamicInvoke(new object [] { null,null });
		}

		private void KillWindow()
		{
			DateTime startTime = System.DateTime.Now;
			while(FindWindow(0,WndCaption_) == 0)
			{
				// Checked on every poll, so another thread can cancel the wait by setting
				// StopSearchingWindow.
				if(StopSearchingWindow_ || System.DateTime.Now - startTime >= KillWaitInterval_)
					return;

				Thread.Sleep(100);
				Application.DoEvents();
			}

			// Setting the flag marks the search as finished, so StopSearchingWindow reads true
			// after a window was found.
			StopSearchingWindow_ = true;

			int WndHandle = FindWindow(0,WndCaption_);
			SendMessage( WndHandle,WM_CLOSE,0,0);

			Thread.Sleep(1000);
		}

		public bool StopSearchingWindow
		{
			set
			{
				StopSearchingWindow_ = value;

				if(value == false)
					StartThread();

			} 
			get
			{
				return StopSearchingWindow_;
			}
		}

		public EventHandler HackFunction
		{
			get
			{
				return HackFunction_;
			}
			set
			{
				HackFunction_ = value;
			}
		}
		
		public string WndCaption
		{
			get
			{
				return WndCaption_;
			}
			set
			{
				WndCaption_ = value;
			}
		}

		public void Dispose()
		{
			if(KillWindowThread_ != null)
				KillWindowThread_.Abort();
		}

	}
}
