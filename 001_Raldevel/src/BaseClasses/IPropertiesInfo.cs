/*
 * Contract listing property names to show and edit, with display names for each.
 */
namespace BaseClasses
{
	/// <summary>
	/// Описание IPropertiesInfo.
	/// </summary>
	public interface IPropertiesInfo
	{
		string[] PropertiesToShow { get; }
		string[] PropertiesToEdit{ get; }

		string GetPropertyNameDisplay(string propertyName);
	}
}
