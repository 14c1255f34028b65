/*
 * Lets an object expose its CObjectMethodsEvents instance through one read-only property.
 */
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBox = System.Windows.Forms.MessageBox;
using DialogResult = System.Windows.Forms.DialogResult;

namespace BaseClasses
{
	/// <summary>
	/// Description of IHasObjectMethodsEvents.
	/// </summary>
	public interface IHasObjectMethodsEvents
	{
		CObjectMethodsEvents ObjectMethodsEvents { get; }
	}
}
