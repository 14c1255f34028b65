namespace ImportMarketData.Parsers 
{
	/// <summary>
	/// IParser interface summary.
	/// </summary>
	public interface IParser<T>
	{
		/// <summary>
		/// Turns raw bytes into a T.
		/// </summary>
		T Parse(byte[] data);
	}
}
