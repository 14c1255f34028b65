/*
 * Turns text-entry controls into typed value fields and wraps checkbox controls behind one
 * interface. A CZField holds a boxed value and shows it in its CZFieldControl in one of two forms,
 * the FormatTyped text while the control is being edited and the FormatFormatted text otherwise.
 * SetView chooses the form on focus and after every Value assignment. On focus loss the control
 * text is parsed back by the subclass's FromTypedToValue and stored through Value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DraroVel
{
	public abstract class CZFormat
	{
		private string FormatString_ = null;

		#region Abstract

		public CZFormat()
		{
		}

		public string FormatString
		{
			get
			{
				return FormatString_;
			}

			set
			{
				FormatString_ = value;
			}
		}

		#endregion

        #region Virtual

        public virtual string Format(object Value)
		{
			if (Value == null)
				return "";
			
			return "Exception";
		}

		public virtual CZStyle GetStyle(object Value)
		{
			return null;
		}
		#endregion
	}

	public class CZFormatDateFormatted: CZFormat
	{
		public CZFormatDateFormatted()
		{
		}

		/// <summary>
		/// Only an exact DateTime, checked with GetType rather than is, gets the "d" format, the
		/// current culture's short date pattern; any other non-null value falls to the base and
		/// yields "Exception".
		/// </summary>
		public override string Format(object Value)
		{
			if (Value.GetType() == typeof(DateTime))
			{
				return ((DateTime)Value).ToString("d");
			}
			else
				return base.Format(Value);
		}
	}

	/// <summary>
	/// SetView calls through both formats, so a subclass's SetFormats assigns FormatTyped and
	/// FormatFormatted before the first Value assignment.
	/// </summary>
	public abstract class CZField: CZControl
	{
		public abstract object FromTypedToValue(string Text);

		private CZFieldControl ZFieldControl_;
		
		private CZFormat FormatFormatted_;
		
		private CZFormat FormatTyped_;
		
		private CZStyle WrongStyle_;
		
		private object Value_;
	
		protected int State_ = 0;

		protected abstract void SetFormats();

		#region Constructors

		public CZField(CZFieldControl zFieldControl): this(zFieldControl, null, true)
		{
		}
		
		private bool AllowNull_ = true;

		/// <summary>
		/// Order matters: SetFormats runs as a virtual call before the subclass constructor body,
		/// so the Value setter's SetView has formats. Value is assigned while AllowNull_ still
		/// holds its initializer true, so a null initialValue is stored even when allowNull is
		/// false; allowNull only governs later assignments.
		/// </summary>
		public CZField(CZFieldControl zFieldControl, object initialValue, bool allowNull): base(zFieldControl.Control) 
        {
            ZFieldControl_ = zFieldControl;
            Subscribe();
            SetFormats();
            Value = initialValue;
            AllowNull = allowNull;
		}

		public CZField(IFieldControl fieldControl): this(fieldControl, null, true)
		{
		}

		public CZField(IFieldControl fieldControl, object initialValue, bool allowNull): this(CZFieldFactory.Instance.CreateZFieldControl(fieldControl), initialValue, allowNull)
		{
		}

		public CZField(Control control): this(CZFieldFactory.Instance.CreateZFieldControl(control))
		{
		}

		public CZField(Control control, object initialValue, bool allowNull): this(CZFieldFactory.Instance.CreateZFieldControl(control), initialValue, allowNull)
		{
		}

		public CZField(TextBox textBox) : this(new CFieldControlTextBox(textBox))
		{
		}

		public CZField(TextBox textBox, object initialValue, bool allowNull): this(new CFieldControlTextBox(textBox), initialValue, allowNull)
		{
		}

		#endregion

		/// <summary>
		/// Any type other than the three compared, subclasses included, yields null.
		/// </summary>
		public static CZField Create(Type zFieldType, IFieldControl fieldControl)
		{
			if (zFieldType == typeof(CZFieldNumber))
				return new CZFieldNumber(fieldControl);
			else
				if (zFieldType == typeof(CZFieldPercent))
					return new CZFieldPercent(fieldControl);
				else
					if (zFieldType == typeof(CZFieldDate))
						return new CZFieldDate(fieldControl);
					else
						return null;
		}

		/// <summary>
		/// For null only the style from FormatTyped.GetStyle(null) is applied, and the control
		/// keeps whatever text it had.
		/// </summary>
		protected void SetTyped()
		{
			if (Value != null)
			{
				ZFieldControl.Text = FormatTyped.Format(Value);
				ZFieldControl.Style = FormatTyped.GetStyle(Value);
			}
			else
				ZFieldControl.Style = FormatTyped.GetStyle(null);
		}

		/// <summary>
		/// For null the text stays unchanged and WrongStyle marks the field; WrongStyle is itself
		/// null until assigned.
		/// </summary>
		protected void SetFormatted()
		{
			if (Value != null)
			{
				ZFieldControl.Text = FormatFormatted.Format(Value);
				ZFieldControl.Style = FormatFormatted.GetStyle(Value);
			}
			else
				ZFieldControl.Style = WrongStyle;
		}
		
		protected void SetView()
		{
			if (IsEdited)
				SetTyped();
			else
				SetFormatted();
		}

		#region Properties

		public CZFormat FormatFormatted
		{
			get
			{
				return FormatFormatted_;
			}

			set
			{
				FormatFormatted_ = value;
			}
		}

		public CZFormat FormatTyped
		{
			get
			{
				return FormatTyped_;
			}

			set
			{
				FormatTyped_ = value;
			}
		}

		public CZStyle WrongStyle
		{
			get
			{
				return WrongStyle_;
			}

			set
			{
				WrongStyle_ = value;
			}
		}

		public bool AllowNull
		{
			get
			{
				return AllowNull_;
			}

			set
			{
				AllowNull_ = value;
			}
		}

		/// <summary>
		/// The getter returns the control's current text, not a format of Value. The setter parses
		/// through FromTypedToValue and assigns Value, so unparsable text becomes null and then
		/// obeys AllowNull.
		/// </summary>
		public virtual string Text
		{
			get
			{
                string result = ZFieldControl.Text;
				return result;
			}

			set
			{
				Value = FromTypedToValue(value);
			}
		}

		public virtual object InitialValue
		{
			get
			{
				return null;
			}
		}
		
		public int State
		{
			get
			{
				return State_;
			}
		}

		public CZFieldControl ZFieldControl
		{
			get
			{
				return ZFieldControl_;
			}
		}

		public bool IsEdited
		{
			get
			{
                bool result =  ZFieldControl.IsEdited;
                return result;
			}
		}
		#endregion

		private void FieldControl_Focus(object sender, EventArgs e)
		{
			SetView();
		}

		/// <summary>
		/// OnChanged fires even when parsing failed and the old value was kept.
		/// </summary>
		private void FieldControl_FocusLost(object sender, EventArgs e)
		{
			Text = ZFieldControl.Text;
			OnChanged();
		}

		#region override

		public override object Value 
		{ 
			get
			{
                object result = Value_;
                return result;
			}
			set 
			{
				// With AllowNull false a null is dropped and the previous value stays: a date
				// field holding a date keeps it when "abc" is typed. SetView runs either way, so
				// the control is redrawn from the kept value.
				if (value == null)
				{
					if (AllowNull)
						Value_ = null;
				}
				else
					Value_ = value;
				SetView();
			}
		}

		protected override void Subscribe()
		{
			if (ZFieldControl_ != null)
			{
				ZFieldControl_.Focus += new EventHandler(FieldControl_Focus);
				ZFieldControl_.FocusLost += new EventHandler(FieldControl_FocusLost);
			}
		}

		protected override void UnSubscribe()
		{
			if (ZFieldControl_ != null)
			{
				// New delegates for the same instance methods compare equal to the ones added in
				// Subscribe, so these lines detach them.
				ZFieldControl_.Focus -= new EventHandler(FieldControl_Focus);
				ZFieldControl_.FocusLost -= new EventHandler(FieldControl_FocusLost);
			}
		}
		#endregion
	}

	public class CZFieldDate: CZField
	{
		public CZFieldDate(CZFieldControl zFieldControl): base(zFieldControl, null, true)
		{
		}

		public CZFieldDate(CZFieldControl zFieldControl, object initialValue, bool allowNull): base(zFieldControl, initialValue, allowNull)
		{
		}

		public CZFieldDate(Control control): base(CZFieldFactory.Instance.CreateZFieldControl(control))
		{
		}

		public CZFieldDate(Control control, object initialValue, bool allowNull): base(CZFieldFactory.Instance.CreateZFieldControl(control), initialValue, allowNull)
		{
		}

		public CZFieldDate(IFieldControl FieldControl): base(FieldControl)
		{
		}

		public CZFieldDate(IFieldControl fieldControl, object initialValue, bool allowNull): base(fieldControl, initialValue, allowNull)
		{
		}
		
		public CZFieldDate(TextBox textBox): base(textBox)
		{
		}

		public CZFieldDate(TextBox textBox, object initialValue, bool allowNull): base(textBox, initialValue, allowNull)
		{
		}

		protected override void SetFormats()
		{
			FormatFormatted = new CZFormatDateFormatted();
			FormatTyped = new CZFormatDateTyped();
		}

		/// <summary>
		/// DateTime.Parse uses the current culture; any exception, including for null or empty
		/// text, becomes null, so callers get a boxed DateTime or null.
		/// </summary>
		public override object FromTypedToValue(string Text)
		{
			DateTime result;

			try
			{
				result = DateTime.Parse(Text);
			}
			catch
			{
				return null;
			}

			return result;
		}

		public override object InitialValue
		{
			get
			{
				return DateTime.Today;
			}
		}
	}

	/// <summary>
	/// Subclasses keep their own typed reference to the toolkit control for Text and Checked, while
	/// Control exposes it as a plain Control.
	/// </summary>
	public abstract class CZCheckBoxControl
	{
		private Control Control_;

		public abstract string Text {get; set;}

		public abstract bool IsChecked {get; set;}

		public abstract event EventHandler CheckedChanged;

		protected abstract void OnChecked();

		public CZCheckBoxControl(Control control)
		{
			Control_ = control;
		}

		public Control Control
		{
			get
			{
				return Control_;
			}
		}

	}

	public class CZCheckBoxControlWindows: CZCheckBoxControl
	{
		private System.Windows.Forms.CheckBox Control_;
		
		public CZCheckBoxControlWindows(System.Windows.Forms.CheckBox control) : base(control)
		{
			Control_ = control;
			// The toolkit event is re-raised through OnChecked with this adapter, not the
			// CheckBox, as sender.
			Control_.CheckedChanged += new EventHandler(Control__Checked);
		}

		public override string Text 
		{
			get 
			{
                string result = Control_.Text;
                return result;
			}
			set 
			{
				Control_.Text = value;
			}
		}

		public override bool IsChecked 
		{
			get 
			{
                bool result = Control_.Checked;
                return result;
			}
			set 
			{
				Control_.Checked = value;
			}
		}

		public override event EventHandler CheckedChanged;
		protected override void OnChecked()
		{
			if (CheckedChanged != null)
				CheckedChanged(this, new EventArgs());
		}

		private void Control__Checked(object sender, System.EventArgs e)
		{
			OnChecked();
		}

    }

	public class CZCheckBoxControlDevExpress: CZCheckBoxControl
	{
		private DevExpress.XtraEditors.CheckEdit Control_;
		
		/// <summary>
		/// Forwards CheckedChanged the same way as the Windows adapter and also sets the background
		/// to SystemColors.Control.
		/// </summary>
		public CZCheckBoxControlDevExpress(DevExpress.XtraEditors.CheckEdit control) : base(control)
		{
			Control_ = control;
			Control_.BackColor = SystemColors.Control;
			Control_.CheckedChanged += new EventHandler(Control__Checked);
		}

		public override string Text 
		{
			get 
			{
                string result = Control_.Text;
                return result;
			}
			set 
			{
				Control_.Text = value;
			}
		}

		public override bool IsChecked 
		{
			get 
			{
                bool result = Control_.Checked;
                return result;
			}
			set 
			{
				Control_.Checked = value;
			}
		}

		public override event EventHandler CheckedChanged;
		protected override void OnChecked()
		{
			if (CheckedChanged != null)
				CheckedChanged(this, new EventArgs());
		}

		private void Control__Checked(object sender, System.EventArgs e)
		{
			OnChecked();
		}

	}
}
