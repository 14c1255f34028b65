namespace BaseClasses
{
	/// <summary>
	/// Описание IReadable.
	/// </summary>
	public interface IReadable
	{
		/// <summary>
		/// Fills this object from the given source object.
		/// </summary>
		void Read(object obj);
	}
}
