/*
 * Contract for an editable field wrapping a Windows Forms control: text, style, focus, text-change
 * and key events, and selecting text by start and length.
 */
using System;
using System.Windows.Forms;

namespace DraroVel
{
	/// <summary>
	/// IFieldControl interface summary.
	/// </summary>
	public interface IFieldControl
	{
		Control Control { get; }

		string Text { get; set; }
		CZStyle Style { get; set; }

 		event EventHandler Focus;
		event EventHandler FocusLost;

		event EventHandler TextChanged;
		event KeyEventHandler KeyDown;

		bool IsEdited { get; }

		void Select(int Start, int Length);
		void LoseFocus();
	}
}
