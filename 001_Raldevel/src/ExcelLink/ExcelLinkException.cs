using System;

namespace ExcelLink
{
	/// <summary>
	/// Excel exception related to VaRA
	/// </summary>
	public class ExcelLinkException : System.ApplicationException
	{
		/// <summary>
		/// Carries only a message text.
		/// </summary>
		public ExcelLinkException(string exceptionText) : base(exceptionText)
		{
		}
	}
}
