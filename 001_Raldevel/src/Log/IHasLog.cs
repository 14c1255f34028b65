namespace Log
{
	/// <summary>
	/// IHasLog interface summary.
	/// </summary>
	public interface IHasLog
	{
		/// <summary>
		/// Log attached to the implementer.
		/// </summary>
		CLog Log { get; }
	}
}
