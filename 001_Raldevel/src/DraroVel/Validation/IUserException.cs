namespace DraroVel.Validation
{
	/// <summary>
	/// IUserException interface summary.
	/// </summary>
	public interface IUserException
	{
		/// <summary>
		/// Text shown to the user; HasUserMessage tells whether such text exists.
		/// </summary>
		string UserMessage{get;}
		bool HasUserMessage { get; }
		bool IsGood { get; }
	}
}
