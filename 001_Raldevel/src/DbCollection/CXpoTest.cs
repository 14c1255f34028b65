/*
 * Runs named test cases through CMethod and builds a report: a case returning false or throwing
 * adds a line naming it, and FullTestResult returns that text, or "All Ok" when nothing was added.
 */
using System;

using DraroVel;

namespace DbCollection
{
	public class CXpoTest
	{
		protected static CXpoTest Instance_ = null;
		#region Instance

		protected CXpoTest()
		{
		}
		public static CXpoTest Instance
		{
			get
			{
				if (Instance_ == null)
					Instance_ = new CXpoTest();
				return Instance_;
			}
		}
		#endregion

		#region Test cases

		private bool TestCase1()
		{
			return true;
		}
		#endregion

		private void DoTest(ref string result, string function)
		{
			CMethod method = new CMethod(this, function);
			try
			{
				// The invoked method must return a bool; any other result makes the cast throw,
				// which is reported as an exception.
				bool testResult = (bool)method.Invoke();

				if (!testResult) result += "Look at " + function + "\n";
			}
			catch (Exception e)
			{
				result += "Exception in " + function + ": " + e.Message + "\n";
			}
		}

		/// <summary>
		/// Выполняет весь тест
		/// </summary>
		public string FullTestResult
		{
			get
			{
				string result = "";

				DoTest(ref result, "TestCase1");
				
				if (result == "") result = "All Ok";
				return result;
			}
		}
	}
}
