namespace DraroVel
{
	/// <summary>
	/// Description of IHasDraroVel.
	/// </summary>
	public interface IHasDraroVel
	{
		/// <summary>
		/// Control set of the implementer.
		/// </summary>
		CDraroVel DraroVel {get;}
	}
}
