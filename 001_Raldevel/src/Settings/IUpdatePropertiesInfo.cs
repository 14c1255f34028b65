using System;

namespace Settings
{
	/// <summary>
	/// IUpdatePropertiesInfo interface summary.
	/// </summary>
	public interface IUpdatePropertiesInfo
	{
		/// <summary>
		/// Raised when property metadata must be rebuilt.
		/// </summary>
		event EventHandler UpdatePropertiesInfo;
	}
}
