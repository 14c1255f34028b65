namespace BaseClasses
{
	/// <summary>
	/// Описание IPropertiesRights.
	/// </summary>
	public interface IPropertiesRights
	{
		/// <summary>
		/// Permission check keyed by property name.
		/// </summary>
		bool CanEditProperty(string propertyName);
	}
}
