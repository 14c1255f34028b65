/*
 * Wraps a combo control so callers can fill it from a collection and read or set its selection as
 * plain values, with an optional "All" item that stands for no filter. Setup copies the collection
 * into the control's item list, placing the All item first when enabled and sorting the rest when
 * asked. Value and Values translate between the control's selected items and null or empty results
 * when All is selected. On a check-style control, the change handler keeps the All item and
 * specific items from staying checked together before raising OnChanged.
 */
using System;
using System.Windows.Forms;
using System.Collections;


namespace DraroVel
{
	public class CCombo : CZControl
	{
		ICollection Collection_;
		protected CComboControl ComboControl_;
		CAlltem AllItem_;
		bool AllEnabled_;
		bool Sorted_;
		
		#region Constructors
		public CCombo(CComboControl comboControl, ICollection collection) : 
			this(comboControl, collection, false, "<All>")
		{
		}
		public CCombo(CComboControl comboControl, ICollection collection, bool allEnabled, string allString) : this(comboControl, collection, allEnabled, allString, true)
		{
		}

		/// <summary>
		/// Subscribes before Setup fills the items; the other constructors chain here with defaults
		/// of no All item, "&lt;All&gt;" as its text and sorting on.
		/// </summary>
		public CCombo(CComboControl comboControl, ICollection collection, bool allEnabled, string allString, bool sorted) : base(comboControl.Control)
		{
			ComboControl_ = comboControl;
      Subscribe();
      Setup(collection, allEnabled, allString, sorted);
		}

		public CCombo(Control control, ICollection collection, bool allEnabled, string allString, bool sorted) : this(CComboFactory.Instance.CreateComboControl(control), collection, allEnabled, allString, sorted)
		{
		}

		public CCombo(Control control, ICollection collection) : this(CComboFactory.Instance.CreateComboControl(control), collection, false, "<All>")
		{
		}
		public CCombo(Control control, ICollection collection, bool allEnabled, string allString) : this(CComboFactory.Instance.CreateComboControl(control), collection, allEnabled, allString, true)
		{
		}

		#endregion

		#region Properties
		public ICollection Collection{get{ return Collection_;}}
		public CComboControl ComboControl{get{ return ComboControl_;}}
		protected CAlltem AllItem{get{ return AllItem_;} set{AllItem_ = value;}}
		public bool AllEnabled{get{return AllEnabled_;} set{AllEnabled_ = value;}}
		public bool Sorted{get{return Sorted_;} set{Sorted_ = value;}}
		public string AllString{get{ return AllItem_.ToString();}}

		#endregion

		#region Methods
		public void Setup(ICollection collection, bool allEnabled, string allString, bool sorted)
		{
			CComboControl comboControl = ComboControl_;

      Collection_ = collection;
			AllEnabled = allEnabled;
			// A new All item object is created on each Setup; AllSelected compares by reference,
			// so only this instance counts as All.
			AllItem_ = new CAlltem(allString);
			Sorted_ = sorted;

			ArrayList allItems = new ArrayList();

			if(AllEnabled) allItems.Add(AllItem_);

			ArrayList sortedCollection = new ArrayList();
			sortedCollection.AddRange(Collection);

			// A Sort failure, such as items that cannot be compared with each other, is swallowed
			// so the control is still filled.
			try
			{
				if(Sorted) sortedCollection.Sort();
			}
			catch
			{}

			allItems.AddRange(sortedCollection);
			comboControl.AllItems = allItems.ToArray(typeof(object));
		}
		#endregion

		#region overrirregion properties
		public override object Value
		{
			set 
			{
				// Null selects the All item, even when AllEnabled is false.
				if(value == null)
					SelectAll();
				else
					ComboControl_.SelectedItems = new object[]{value};
			}
			get
			{
				// With several items checked only the first is returned; an empty selection
				// returns null.
				if(AllSelected) 
					return null;
				else
				{
					object[] objects = new object[ComboControl_.SelectedItems.Count];
					ComboControl_.SelectedItems.CopyTo(objects, 0);
					return objects.Length > 0 ? objects[0] : null;
				}
			}
		}

		public virtual ICollection Values
		{
			set 
			{
				// Null or an empty collection selects the All item alone.
				if(value == null || value.Count == 0)
					value = new object[]{AllItem_};
				ComboControl.SelectedItems = value;
			}
			get
			{
				ArrayList values = new ArrayList();
				// Selecting All reads as an empty collection, not as a collection holding the All
				// item.
				if(AllSelected)
					return values;

				return ComboControl_.SelectedItems;
			}
		}
		#endregion

		#region AllSelected, SelectAll, Select
		public bool AllSelected 
		{
			get
			{
				// True only when exactly one item is selected and it is this AllItem_ instance;
				// with All disabled the result is always false.
				if(AllEnabled && ComboControl_.SelectedItems.Count == 1)
				{
					object[] objects = new object[1];
					ComboControl_.SelectedItems.CopyTo(objects, 0);
					if(objects[0] == AllItem_) return true;
				}
				return false;
			}
		}

		public void SelectAll()
		{
			ComboControl_.SelectedItems = new object[]{AllItem_};
		}

		public void Select(params object[] objects)
		{
			Values = objects;
		}
		#endregion

		#region Subscribe overridings
		protected override void Subscribe()
		{
			if(ComboControl_ != null) 
				ComboControl_.Changed +=new CComboControl.ComboControlHandler(ComboControl_SelectionChanged);
		}

		protected override void UnSubscribe()
		{
			if(ComboControl_ != null) 
				ComboControl_.Changed -=new CComboControl.ComboControlHandler(ComboControl_SelectionChanged);
		}

		private void ComboControl_SelectionChanged(object item)
		{
			// Checking All replaces the selection through SelectAll; checking any other item
			// unchecks All, so one check change does not leave both checked.
			if(AllEnabled && ComboControl_ is CComboCheckControl)
			{
				if(item == AllItem_) 
					SelectAll();
				else
					((CComboCheckControl)ComboControl_).UnCheckItem(AllItem_);
			}
			OnChanged();
		}

		#endregion
	}
}
