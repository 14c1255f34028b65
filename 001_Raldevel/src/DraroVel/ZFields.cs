/*
 * CZFieldTimeSpan is a field for TimeSpan values: SetFormats installs its display and typing
 * formats, FromTypedToValue turns typed text into a TimeSpan, and its initial value is zero.
 * CZFieldControlTime wraps a DevExpress TimeEdit as a CZFieldControl. Its constructor hooks the
 * editor's events, and the handlers pass them on through the class's own events. IsEdited is true
 * from entering an editable control until that control validates.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using XtraEditors = DevExpress.XtraEditors;
using XtraEditors_Repository = DevExpress.XtraEditors.Repository;
using XtraPivotGrid = DevExpress.XtraPivotGrid;

namespace DraroVel
{
	#region ZFields

	public class CZFieldTimeSpan : CZField
	{
		/// <summary>
		/// Wraps the given field control with no initial value and with nulls allowed.
		/// </summary>
		public CZFieldTimeSpan(CZFieldControl zFieldControl) : base(zFieldControl, null, true) { }
		public CZFieldTimeSpan(CZFieldControl zFieldControl, object initialValue, bool allowNull) : base(zFieldControl, initialValue, allowNull) { }

		public CZFieldTimeSpan(Control control) : base(CZFieldFactory.Instance.CreateZFieldControl(control)) { }
		public CZFieldTimeSpan(Control control, object initialValue, bool allowNull) : base(CZFieldFactory.Instance.CreateZFieldControl(control), initialValue, allowNull) { }

		public CZFieldTimeSpan(IFieldControl FieldControl) : base(FieldControl) { }
		public CZFieldTimeSpan(IFieldControl fieldControl, object initialValue, bool allowNull) : base(fieldControl, initialValue, allowNull) { }

		public CZFieldTimeSpan(TextBox textBox) : base(textBox) { }
		public CZFieldTimeSpan(TextBox textBox, object initialValue, bool allowNull) : base(textBox, initialValue, allowNull) { }

		protected override void SetFormats()
		{
			FormatFormatted = new CZFormatTimeSpanFormatted();
			FormatTyped = new CZFormatTimeSpanTyped();
		}

		/// <summary>
		/// A parse failure returns null instead of throwing: "1:30:00" yields 1 hour 30 minutes,
		/// while "abc" yields null.
		/// </summary>
		public override object FromTypedToValue(string Text)
		{
			TimeSpan Value;
			try
			{
				Value = TimeSpan.Parse(Text);
			}
			catch
			{
				return null;
			}
			return Value;
		}

		/// <summary>
		/// Returns TimeSpan.Zero on every read, whatever initial value the constructor received.
		/// </summary>
		public override object InitialValue { get { return TimeSpan.Zero; } }
	}
	#endregion

	#region ZFieldControls
	#region CZFieldControl...

	#region CZFieldControlTime
	public class CZFieldControlTime : CZFieldControl
	{
		XtraEditors.TimeEdit Control_;

		public CZFieldControlTime(XtraEditors.TimeEdit control)
			: base(control)
		{
			Control_ = control;
			// The five handlers below turn TimeEdit events into the Focus, FocusLost, TextChanged
			// and KeyDown events declared at the end of the class.
			Control_.Validating += new CancelEventHandler(Control__Validating);
			Control_.Enter += new EventHandler(Control__Enter);
			Control_.DoubleClick += new EventHandler(Control__DoubleClick);
			Control_.TextChanged += new EventHandler(Control__TextChanged);
			Control_.KeyDown += new KeyEventHandler(Control__KeyDown);
		}

		#region CZFieldControl Members
		public override string Text
		{
			get
			{
				return Control_.Text;
			}
			set
			{
				Control_.Text = value;
			}
		}

		public override CZStyle Style
		{
			get
			{
				// Each read builds a new CZStyle from the control's colors and font, and assigning
				// null leaves the control unchanged.
				return new CZStyle(Control_.BackColor, Control_.ForeColor, Control_.Font);
			}
			set
			{
				if (value != null)
				{
					Control_.BackColor = value.BackColor;
					Control_.ForeColor = value.ForeColor;
					Control_.Font = value.Font;
				}
			}
		}
		#endregion

		#region _

		private bool IsEdited_ = false;
		public override bool IsEdited { get { return IsEdited_; } }

		public override void Select(int start, int length)
		{
			Control_.Select(start, length);
		}
		/// <summary>
		/// Moves focus off the editor by focusing, in turn, each Button that sits directly on the
		/// form. Nested buttons are not searched, and the last button found keeps the focus.
		/// </summary>
		public override void LostFocus()
		{
			foreach (Control b in Control_.FindForm().Controls)
				if (b.GetType() == typeof(Button))
					b.Focus();
		}

		#endregion _

		#region events
		private void Control__Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Read-only editors raise neither focus event, so IsEdited stays false for them.
			if(!Control_.Properties.ReadOnly)
				OnFocusLost();
		}
		private void Control__Enter(object sender, EventArgs e)
		{
			if (!Control_.Properties.ReadOnly)
				OnFocus();
		}
		private void Control__DoubleClick(object sender, EventArgs e)
		{
			Control_.SelectAll();
		}
		private void Control__TextChanged(object sender, EventArgs e)
		{
			OnTextChanged();
		}
		private void Control__KeyDown(object sender, KeyEventArgs e)
		{
			OnKeyDown(e);
		}

		public override event EventHandler Focus;
		public override event EventHandler FocusLost;
		public override event EventHandler TextChanged;
		public override event KeyEventHandler KeyDown;
		/// <summary>
		/// OnFocus sets IsEdited and OnFocusLost clears it before subscribers are notified, and
		/// each raiser skips the call when nobody has subscribed.
		/// </summary>
		protected override void OnFocus() { IsEdited_ = true; if (Focus != null) Focus(this, new EventArgs()); }
		protected override void OnFocusLost() { IsEdited_ = false; if (FocusLost != null) FocusLost(this, new EventArgs()); }
		protected override void OnTextChanged() { if (TextChanged != null) TextChanged(this, new EventArgs()); }
		protected override void OnKeyDown(KeyEventArgs e) { if (KeyDown != null) KeyDown(this, e); }
		#endregion
	}
	#endregion
	#endregion
	#endregion
}
