using System;

namespace BaseClasses
{
	/// <summary>
	/// Description of IHasChangedEvent.
	/// </summary>
	public interface IHasChangedEvent
	{
		/// <summary>
		/// Raised whenever observable state of the implementer changes.
		/// </summary>
		event EventHandler Changed;
	}
}
