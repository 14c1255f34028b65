/*
 * Contract for an object that supplies text for a form title.
 */
namespace Settings
{
	public interface IFormTitleText
	{
		string FormTitleText { get; }
	}
}
