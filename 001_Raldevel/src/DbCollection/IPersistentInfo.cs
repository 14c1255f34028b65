namespace DbCollection
{
	/// <summary>
	/// Implementes information for saving to XML.
	/// </summary>
	public interface IPersistentInfo
	{
		/// <summary>
		/// Names of the properties written when the object is saved.
		/// </summary>
		string[] PropertiesToSave {get;}
	}
}
