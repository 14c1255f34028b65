namespace DraroVel
{
	/// <summary>
	/// IHasSetView interface summary.
	/// </summary>
	public interface IHasSetView
	{
		/// <summary>
		/// Updates the display.
		/// </summary>
		void SetView();
	}
}
