/*
 * Wraps WinForms ComboBox, DevExpress ComboBoxEdit and CCheckedCombo controls in CComboControl
 * adapters, then builds CCombo, CComboBool or CComboDictionary objects on top of them. One shared
 * factory is created on first use of Instance. Every Create* method first picks the adapter by the
 * control's runtime type, then hands that adapter to the combo's constructor. An "all" entry is
 * switched on whenever a non-empty all-string is passed.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DraroVel
{
	public class CComboFactory
	{
		/// <summary>
		/// Created on first read of Instance; the constructor is protected, so outside code reaches
		/// the factory only through that property.
		/// </summary>
		private static CComboFactory Instance_;
		/// <summary>
		/// Sort flag used by the two-argument CreateCombo and by CreateComboDictionary; nothing in
		/// this class sets it, so those overloads always pass false.
		/// </summary>
		protected bool Sorted_ = false;
 
		string AllString_ = "<All>";

		protected CComboFactory() : base()
		{
		}

		public static CComboFactory Instance
		{
			get
			{
				if (Instance_ == null) Instance_ = new CComboFactory();
				return Instance_;
			}
		}

		public CComboControl CreateComboControl(Control control)
		{
			// Any control that matches none of the three types throws ArgumentException, so every
			// CreateCombo* overload rejects unsupported controls the same way.
			if (control is ComboBox) 
				return CreateComboControl((ComboBox)control);
			else if (control is ComboBoxEdit) 
				return CreateComboControl((ComboBoxEdit)control);
			else if (control is CCheckedCombo)
				return new CComboCheckControl((CCheckedCombo)control);
			else throw new ArgumentException("Passed control is not supported.","control");
		}

		public CComboControl CreateComboControl(ComboBox comboBox)
		{
			CComboControlWindows comboControl = new CComboControlWindows(comboBox);
			return comboControl;
		}

		public CComboControl CreateComboControl(ComboBoxEdit comboBox)
		{
			CComboControlDevExpress comboControl = new CComboControlDevExpress(comboBox);
			return comboControl;
		}

		public CCombo CreateCombo(Control control, ICollection collection, bool allEnabled, string allString, bool sorted)
		{
			CComboControl comboControl = CreateComboControl(control);
			// Fallback text for an enabled "all" entry: allEnabled true with allString "" gives
			// "<All>", the initial AllString. With allEnabled false, allString passes through
			// unchanged.
			if (allEnabled && (allString == null || allString == "")) allString = AllString;
			CCombo combo = new CCombo(comboControl, collection, allEnabled, allString, sorted);
			return combo;
		}

		public CCombo CreateCombo(Control control, ICollection collection, string allString, bool sorted)
		{
			// allEnabled comes from allString itself (null or "" means off), so the AllString
			// fallback in the main overload is never reached from here.
			return CreateCombo(control, collection, GetAllEnabled(allString), allString, sorted);
		}

		public CCombo CreateCombo(Control control, ICollection collection)
		{
			return CreateCombo(control, collection, false, null, Sorted_);
		}

		public CComboBool CreateComboBool(Control control, string firstString, string secondString, bool firstIsTrue)
		{
			CComboControl comboControl = CreateComboControl(control);
			CComboBool combo = new CComboBool(comboControl, firstString, secondString, firstIsTrue);
			return combo;
		}

		public CCombo CreateComboDictionary(Control control, IDictionary dictionary, string allString)
		{
			CComboControl comboControl = CreateComboControl(control);
			// Unlike CreateCombo, no AllString fallback is applied here; the dictionary combo gets
			// allString exactly as given.
			CComboDictionary combo = new CComboDictionary(comboControl, dictionary, GetAllEnabled(allString), allString, Sorted_);
			return combo;
		}

		private bool GetAllEnabled(string allString)
		{
			bool allEnabled = allString != null && allString != "";
			return allEnabled;
		}

		public string AllString
		{
			get
			{
				return AllString_;
			}
			set
			{
				AllString_ = value;
			}
		}
	}
}
