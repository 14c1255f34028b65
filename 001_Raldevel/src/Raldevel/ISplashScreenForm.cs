using System.Windows.Forms;

namespace Raldevel 
{
	/// <summary>
	/// ISplashScreenForm  interface summary.
	/// </summary>
	public interface ISplashScreenForm 
	{
		string ApplicationName { get; set; }
		string CopyrightText { get; set; }

		/// <summary>
		/// Exposed so startup code can report loading progress.
		/// </summary>
		ProgressBar ProgressBar { get; }
		Control ProgressDescriptionControl { get; }
	}
}
