using System;
using BaseClasses;

namespace Raldevel 
{
	/// <summary>
	/// Description of ISettings.
	/// </summary>
	public interface ISettings : ICloneable, IReadable 
	{
		/// <summary>
		/// Lifecycle of a settings object: apply, reset, save and load.
		/// </summary>
		void ApplySettings();
		void ResetSettings();
		void SaveSettings();
		void LoadSettings();
	}
}
