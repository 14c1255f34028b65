/*
 * Contract exposing a property information collection, separate from BaseClasses.IPropertiesInfo.
 */
namespace Settings
{
	public interface IPropertiesInfo
	{
		CPropertyInfoCollection PropertiesInfo { get; }
	}
}
