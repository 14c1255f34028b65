/*
 * Binds a format string object to a combo box and two text boxes, and a subclass adds a
 * decimal-digits box for number formats. When the combo or an editable field changes,
 * SetObjectView first copies the controls into the object with SetObject. It then redraws them
 * with SetView, which rebuilds the combo from the preset list plus the extra mode entries. The
 * number view's overrides call the base versions and add the decimal-digits mode on top.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace DraroVel.Formats
{ 
	public class CFormatStringComplexView
	{
		/// <summary>
		/// Combo entry that stands for custom mode. It sits after the presets, and SetObject
		/// recognises it by string equality.
		/// </summary>
		public const	string	Custom			= "Custom";

		public CFormatStringComplexView(ComboBox cmbFormatStrings, TextBox txtFormatString, TextBox txtFormatExample)
		{
			this.cmbFormatStrings		=	cmbFormatStrings;
			this.txtFormatString		=	txtFormatString;
			this.txtFormatExample		=	txtFormatExample;
			
			zfFormatString	=	new CZFieldText(txtFormatString);
			zfFormatExample	=	new CZFieldText(txtFormatExample);
			// The example box only shows output; SetView fills it from FormatExample.
			txtFormatExample.ReadOnly	=	true;
			Subscribe();
		}
		
		/// <summary>
		/// Assigning a new object immediately redraws the controls.
		/// </summary>
		public virtual CFormatStringComplex FormatStringComplex
		{
			set	
			{
				FormatStringComplex_	=	value;
				SetView();
			}
			get {return FormatStringComplex_;}
		}


		protected	ComboBox	cmbFormatStrings
		{
			set	{cmbFormatStrings_		=	value;}
			get {return cmbFormatStrings_;}
		}
		protected	CCombo		comboFormatStrings
		{
			set	{comboFormatStrings_	=	value;}
			get {return comboFormatStrings_;}
		}
		protected	TextBox		txtFormatString
		{
			set	{txtFormatString_		=	value;}
			get {return txtFormatString_;}
		}
		protected	CZFieldText	zfFormatString
		{
			set	{zfFormatString_		=	value;}
			get {return zfFormatString_;}
		}
		protected	TextBox		txtFormatExample
		{
			set	{txtFormatExample_		=	value;}
			get {return txtFormatExample_;}
		}
		protected	CZFieldText	zfFormatExample
		{
			set	{zfFormatExample_		=	value;}
			get {return zfFormatExample_;}
		}
		
		#region Public Interface

		public virtual void SetObject()
		{
			CFormatStringComplex	formatStringComplex	=	FormatStringComplex;
			object					selectedItem		=	comboFormatStrings.Value;
			// Custom mode is on exactly when the "Custom" entry is selected. Any other string
			// entry, such as the number view's decimal-digits entry, also clears the preset
			// selection below.
			formatStringComplex.IsCustom				=	(comboFormatStrings.Value.Equals(Custom));
			
			if (selectedItem is CFormatString)
				formatStringComplex.FormatStringSelected=	(CFormatString) selectedItem;
			else
				formatStringComplex.FormatStringSelected=	null;
			
			// The text field is written back last, after the mode and the selection are set.
			formatStringComplex.FormatString			=	(string) zfFormatString.Value;
		}
		
		public virtual void SetView()
		{
			CFormatStringComplex	formatStringComplex	=	FormatStringComplex;
			
			if (comboFormatStrings != null)
			{
				// The old combo wrapper is unhooked and disposed, and a new one is built from
				// ComboItems on every redraw, so the list always reflects the current presets.
				this.comboFormatStrings.Changed	-=	new EventHandler(SetObjectView);
				comboFormatStrings.Dispose();
			}

			comboFormatStrings	=	CComboFactory.Instance.CreateCombo(cmbFormatStrings, ComboItems);

			// With neither custom mode nor a selected preset, the new combo keeps whatever value
			// it starts with.
			if (formatStringComplex.IsCustom)
				comboFormatStrings.Value	=	Custom;
			else if (formatStringComplex.FormatStringSelected != null)
				comboFormatStrings.Value	=	formatStringComplex.FormatStringSelected;

			zfFormatString.Value		=	formatStringComplex.FormatString;
			zfFormatExample.Value		=	formatStringComplex.FormatExample;
			
			CZFieldControlWindows	cztfFormat		=  
				(CZFieldControlWindows) zfFormatString.ZFieldControl;
			
			((TextBox) cztfFormat.Control).ReadOnly	=   !formatStringComplex.IsCustom;

			// The handler is reattached only after the combo value is set, so the setup above does
			// not trigger SetObjectView.
			comboFormatStrings.Changed				+=	new EventHandler(SetObjectView);
		}
		protected virtual ICollection ComboItems
		{
			get	
			{
				ArrayList	items	=	new ArrayList();
				// Presets come first, then the Custom entry; the number view appends its own entry
				// after these.
				items.AddRange(FormatStringComplex.FormatStrings);
				items.Add(Custom);
				return items;
			}
		}

		public void Subscribe()
		{
			// Only the format text field is hooked here; the combo is hooked in SetView once it
			// exists.
			this.zfFormatString.Changed	+=	new EventHandler(SetObjectView);
		}
		public virtual void UnSubscribe()
		{
			if (comboFormatStrings != null)
				this.comboFormatStrings.Changed	-=	new EventHandler(SetObjectView);

			this.zfFormatString.Changed	-=	new EventHandler(SetObjectView);
		}

		#endregion

		#region Private Members

		/// <summary>
		/// Pushing the controls into the object and then redrawing refreshes the values that depend
		/// on it, such as the example output and the read-only state.
		/// </summary>
		private void SetObjectView(object sender, EventArgs e)
		{
			SetObject();
			SetView();
		}

		#endregion		

		#region Private Fields

		ComboBox			cmbFormatStrings_;
		CCombo				comboFormatStrings_;
		TextBox				txtFormatString_;
		CZFieldText			zfFormatString_;
		TextBox				txtFormatExample_;
		CZFieldText			zfFormatExample_;

		CFormatStringComplex	FormatStringComplex_;

		#endregion
	}


	public class CFormatStringNumberView : CFormatStringComplexView
	{
		public	const	string	CustomDecimalDigits	=	"Custom Decimal Digits";

		public CFormatStringNumberView(ComboBox cmbFormatStrings, TextBox txtFormatString, TextBox txtFormatExample, TextBox txtDecimalDigits) : 
		base(cmbFormatStrings, txtFormatString, txtFormatExample)
		{
			zfDecimalDigits						=	new CZFieldNumber(txtDecimalDigits, 2, false);
			zfDecimalDigits.FormatFormatted.FormatString	=	CFormats.Formats.Integer;
			// Calls the hiding Subscribe below, not the base one, which already ran in the base
			// constructor; zfDecimalDigits is set by this point.
			Subscribe();
		}
		
		public override CFormatStringComplex FormatStringComplex
		{
			set	
			{
				// Null also fails the is test, so only a non-null CFormatStringNumber is accepted.
				if (!(value is CFormatStringNumber))
					throw (new ArgumentException());

				base.FormatStringComplex	=	value;
			}
			get {return base.FormatStringComplex;}
		}
		public CFormatStringNumber FormatStringNumber
		{
			set	{FormatStringComplex	=	value;}
			get {return (CFormatStringNumber)FormatStringComplex;}
		}
		
		protected	CZFieldNumber	zfDecimalDigits
		{
			set	{zfDecimalDigits_		=	value;}
			get {return zfDecimalDigits_;}
		}
		#region Public Interface

		public override void SetObject()
		{
			CFormatStringNumber	formatStringNumber					=	FormatStringNumber;
			
			// The decimal-digits mode and count are stored before base.SetObject runs; the
			// DecimalDigits setter drops an out-of-range count.
			formatStringNumber.UseDecimalDigitsFormat				= 
				comboFormatStrings.Value.Equals(CustomDecimalDigits);

			formatStringNumber.DecimalDigits						= 
				zfDecimalDigits.ValueInt;

			base.SetObject();
		}
		
		public override void SetView()
		{
			base.SetView();
			CFormatStringNumber	formatStringNumber	=	FormatStringNumber;
			
			// Runs after the base redraw, so the decimal-digits entry replaces whatever preset or
			// Custom value the base chose. The digits box is editable only in this mode.
			if (formatStringNumber.UseDecimalDigitsFormat)
				comboFormatStrings.Value	=	CustomDecimalDigits;

			zfDecimalDigits.Value			=	formatStringNumber.DecimalDigits; 
			
			CZFieldControlWindows	cztfFormat		=  (CZFieldControlWindows) zfDecimalDigits.ZFieldControl;
			((TextBox) cztfFormat.Control).ReadOnly	=   !formatStringNumber.UseDecimalDigitsFormat;
		}

		protected override ICollection ComboItems
		{
			get	
			{
				ArrayList	items	=	new ArrayList(base.ComboItems);
				items.Add(CustomDecimalDigits);
				return items;
			}
		}

		/// <summary>
		/// Hides rather than overrides the base method, so a call made through a
		/// CFormatStringComplexView reference attaches only the format text handler.
		/// </summary>
		public new void Subscribe()
		{
			if (zfDecimalDigits != null)
				zfDecimalDigits.Changed	+=	new EventHandler(zfDecimalDigits_Changed);
		}
		public override void UnSubscribe()
		{
			base.UnSubscribe();
			
			if (zfDecimalDigits != null)
				zfDecimalDigits.Changed	-=	new EventHandler(zfDecimalDigits_Changed);
		}

		#endregion

		#region Private Members

		private void zfDecimalDigits_Changed(object sender, EventArgs e)
		{
			SetObject();
			SetView();
		}

		#endregion		

		#region Private Fields

		CZFieldNumber		zfDecimalDigits_;

		#endregion
	}

}
