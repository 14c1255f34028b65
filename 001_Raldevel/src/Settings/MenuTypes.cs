/*
 * Menu layout choice: a simple menu or one grouped into subcategories.
 */
namespace Settings
{
	public enum MenuTypes
	{
		Simple,
		Subcategories
	}
}
