/*
 * Drives a group of format-editing controls from a CFormats object. A type combo lists the values
 * of Formats.FormatStrings, and the selected value decides which editor view is built over the
 * shared format-string controls. Each change of type calls SetView again, which detaches the
 * previous editor view and builds a new one. The decimal-digits box and its label are shown only
 * while a number format is selected.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace DraroVel.Formats
{
	/// <summary>
	/// Summary description for CFormatsView.
	/// </summary>
	public class CFormatsView
	{
	  private CFormats Formats_;

		private System.Windows.Forms.ComboBox cmbType_;
		private CCombo comboType_;
		private System.Windows.Forms.ComboBox cmbFormatStrings_;
		private System.Windows.Forms.TextBox txtFormatString_;
		private System.Windows.Forms.TextBox txtFormatExample_;
		private System.Windows.Forms.TextBox txtDecimalDigits_;
		private System.Windows.Forms.Label lblDecimalDigits_;
		private CFormatStringComplexView FormatStringComplexView_;
		
		public CFormatsView(CFormats formats,
			System.Windows.Forms.ComboBox cmbType,
			System.Windows.Forms.ComboBox cmbFormatStrings,
			System.Windows.Forms.TextBox txtFormatString,
			System.Windows.Forms.TextBox txtFormatExample,
			System.Windows.Forms.TextBox txtDecimalDigits,
			System.Windows.Forms.Label lblDecimalDigits)
		{
			// The controls and Formats_ must be assigned before Setup runs, because Setup and
			// SetView read them straight away.
			this.cmbType=cmbType;
			this.cmbFormatStrings=cmbFormatStrings;
			this.txtFormatString=txtFormatString;
			this.txtFormatExample=txtFormatExample;
			this.txtDecimalDigits=txtDecimalDigits;
			this.lblDecimalDigits=lblDecimalDigits;

			Formats_=formats;

			Setup();
		}

		public CFormats Formats
		{
			get {return Formats_;}
		}

		protected ComboBox cmbType { get { return cmbType_; } set { cmbType_=value; } }
		protected CCombo comboType { get { return comboType_; } set { comboType_=value; } }
		protected ComboBox cmbFormatStrings { get { return cmbFormatStrings_; } set { cmbFormatStrings_=value; } }
		protected TextBox txtFormatString { get { return txtFormatString_; } set { txtFormatString_=value; } }
		protected TextBox txtFormatExample { get { return txtFormatExample_; } set { txtFormatExample_=value; } }
		protected TextBox txtDecimalDigits { get { return txtDecimalDigits_; } set { txtDecimalDigits_=value; } }
		protected Label lblDecimalDigits { get { return lblDecimalDigits_; } set { lblDecimalDigits_=value; } }
		protected CFormatStringComplexView FormatStringComplexView { get { return FormatStringComplexView_; } set { FormatStringComplexView_=value; } }


		#region Setup del CDescriptionView
		protected void Setup()
		{
			// The combo's items are the values of the FormatStrings dictionary, so the combo's
			// Value is a format object rather than a string, as the cast in SetView expects.
			ICollection col=Formats.FormatStrings.Values;
			comboType=CComboFactory.Instance.CreateCombo(cmbType, col, "", false);
			Subscribe();
			SetView();
		}
		#endregion Setup del CDescriptionView
		
		public void SetObject()
		{
			
		}
		public void SetView()
		{
			// The previous view was built over the same combo and text boxes, so it is told to
			// UnSubscribe before a new view takes them over; on the first call there is no
			// previous view yet.
			if(FormatStringComplexView!=null)
				FormatStringComplexView.UnSubscribe();

			// A value of any other type throws InvalidCastException here; a null value passes the
			// cast and falls to the else branch.
			CFormatStringComplex formatStringComplex=(CFormatStringComplex)comboType.Value;
			if(formatStringComplex is CFormatStringNumber)
			{
				FormatStringComplexView=new CFormatStringNumberView(cmbFormatStrings, txtFormatString, txtFormatExample, txtDecimalDigits);
				txtDecimalDigits.Visible=true;
				lblDecimalDigits.Visible=true;
			}
			else
			{
				FormatStringComplexView=new CFormatStringComplexView(cmbFormatStrings, txtFormatString, txtFormatExample);		
				txtDecimalDigits.Visible=false;
				lblDecimalDigits.Visible=false;
			}

			FormatStringComplexView.FormatStringComplex=formatStringComplex;
		}

		#region Subscribe y UnSubscribe de eventos

		// Se subscribe a los eventos de cambio de los controles
		public void Subscribe()
		{
			// Calling Subscribe twice adds the handler twice, so SetView would run twice per
			// change. UnSubscribe removes one copy, because a new delegate over the same method
			// and target compares equal.
			if(comboType!=null)
				comboType.Changed+=new EventHandler(comboType_Changed);

		}
		
		// Se desubscribe a los eventos de cambio de los controles
		// mientras viene un nuevo objeto. 
		public void UnSubscribe()
		{
			if(comboType!=null)
				comboType.Changed-=new EventHandler(comboType_Changed);
		}
		#endregion Subscribe y UnSubscribe de eventos

		#region manejadores de eventos de los controles
		private void comboType_Changed(object sender, System.EventArgs e)
		{
			SetView();
		}
		#endregion manejadores de eventos de los controles



	}
}
