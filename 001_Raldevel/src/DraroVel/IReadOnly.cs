namespace DraroVel
{
	/// <summary>
	/// IReadOnly interface summary.
	/// </summary>
	public interface IReadOnly
	{
		/// <summary>
		/// Switches editing on or off.
		/// </summary>
		bool IsReadOnly {get; set;}
	}
}
