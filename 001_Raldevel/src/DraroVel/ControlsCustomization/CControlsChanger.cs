/*
 * Replaces Windows Forms controls in a control tree with controls of mapped replacement types, and
 * rebuilds the CZControl wrappers kept in a CDraroVel dictionary so that they point at the new
 * controls. For each wrapper whose control sits in the collection, CControlsChanger asks
 * ControlsMap for a replacement type and asks ZControlConverters whether the wrapper can be
 * rebuilt. It then creates the new control, passes both controls to ControlConverters and builds
 * the new wrapper. Removals and additions are held back until the loop ends, and then the method
 * recurses into children. CZControlConverterCombo is one such converter, for combo wrappers.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using DevExpress.XtraEditors;

namespace DraroVel.ControlsCustomization
{
	/// <summary>
	/// Accepts a source that is CCombo or a direct subclass of it, and a target of type ComboBox,
	/// ComboBoxEdit or CCheckedCombo.
	/// </summary>
	public class CZControlConverterCombo: CZControlConverter
	{
		public CZControlConverterCombo():base()
		{
		}
		/// <summary>
		/// Validation comes first, and dispatch is then on the exact runtime type, so a direct
		/// subclass of CCombo other than CComboBool or CComboDictionary passes the check but ends
		/// in ArgumentException here.
		/// </summary>
		public override CZControl CreateZControl(CZControl oldZControl, Control newControl)
		{
            if(!CanCreateZControl(oldZControl, newControl.GetType()))
                throw new ArgumentException();

            if( oldZControl.GetType() == typeof(CCombo) )
                return CreateCombo((CCombo)oldZControl, newControl);
		    else if( oldZControl.GetType() == typeof(CComboBool) )
                return CreateComboBool((CComboBool)oldZControl, newControl);
		    else if( oldZControl.GetType() == typeof(CComboDictionary) )
                return CreateComboDictionary((CComboDictionary)oldZControl, newControl);
			else
				throw new ArgumentException();
		}

		public override bool CanCreateZControl(CZControl oldZControl, Type newControlType)
		{
			// Only the exact type or one level of inheritance counts; a type two levels below
			// CCombo is rejected.
			if( oldZControl.GetType().BaseType != typeof(CCombo) && oldZControl.GetType() != typeof(CCombo) )
				return false;

			if( newControlType != typeof(ComboBox) && newControlType != typeof(ComboBoxEdit) && newControlType != typeof(CCheckedCombo) )
				return false;

			return true;
		}

        /// <summary>
        /// Rebuilds the wrapper around newControl with the old collection, all-entry settings and
        /// sort flag, then carries the selected values over.
        /// </summary>
        public CZControl CreateCombo( CCombo oldCombo, Control newControl)
        {
            CCombo x = new CCombo(newControl, oldCombo.Collection, oldCombo.AllEnabled, oldCombo.AllString, oldCombo.Sorted);
            x.Values = oldCombo.Values;
            // Detaches the delegate held by the new combo control's private Changed field and
            // attaches the old control's delegate, so that handlers subscribed on the old combo
            // fire on the new one.
            x.ComboControl.Changed -= OnChangedCopy(x.ComboControl);
            x.ComboControl.Changed += OnChangedCopy(oldCombo.ComboControl);
            return x;
        }

        public CZControl CreateComboBool(CComboBool oldCombo, Control newControl)
        {
            // The old collection is copied into a fixed array of two, so entry 0 and entry 1
            // become the constructor's two strings, alongside FirstIsTrue.
            string[] strings = new string[2];
            oldCombo.Collection.CopyTo(strings, 0);
            CComboBool x = new CComboBool(newControl, strings[0], strings[1], oldCombo.FirstIsTrue);
            x.Values = oldCombo.Values;
            x.ComboControl.Changed -= OnChangedCopy(x.ComboControl);
            x.ComboControl.Changed += OnChangedCopy(oldCombo.ComboControl);
            return x;
        }

        public CZControl CreateComboDictionary(CComboDictionary oldCombo, Control newControl)
        {
            CComboDictionary x = new CComboDictionary(newControl, oldCombo.Dictionary, oldCombo.AllEnabled, oldCombo.AllString, oldCombo.Sorted);
            x.Values = oldCombo.Values;
            x.ComboControl.Changed -= OnChangedCopy(x.ComboControl);
            x.ComboControl.Changed += OnChangedCopy(oldCombo.ComboControl);
            return x;
        }

        /// <summary>
        /// Reads the backing delegate of the Changed event through reflection, and the result is
        /// null when nobody has subscribed. GetField searches only fields declared on that exact
        /// runtime type, because non-public base-class fields are not included.
        /// </summary>
        private CComboControl.ComboControlHandler OnChangedCopy(CComboControl comboControl)
        {
            Type type = comboControl.GetType();
            System.Reflection.FieldInfo eventDelegate = type.GetField("Changed", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.GetField);
            return (CComboControl.ComboControlHandler)eventDelegate.GetValue(comboControl);
        }
    }

	public class CControlsChanger
	{
		//Prepared Map;
		private static CControlsChanger Instance_;

		private CControlsMap ControlsMap_ = null;
		private CZControlConverterCollection ZControlConverters_;
		private CControlConverterCollection ControlConverters_;

		public CControlsChanger()
		{
		}

		public static CControlsChanger Instance
		{
			get
			{
				// The first access builds the changer through the customization manager, and later
				// accesses reuse it.
				if( Instance_ == null)
					Instance_ = CControlsCustomizationManager.Instance.CreateControlsChangerFromWindowsToDevExpress();

				return Instance_;
			}
		}

		public void ChangeControls(Control.ControlCollection controls, CDraroVel draroVel)
		{
			ArrayList oldControlsNames = new ArrayList();
			ArrayList newControlsNames = new ArrayList();
			ArrayList oldControlsNamesAO = new ArrayList();
			ArrayList oldControls = new ArrayList();
			ArrayList newControls = new ArrayList();

			// Values and Keys are copied into parallel arrays, relying on both being enumerated in
			// the same order so that index i names one entry. The copies also let the dictionary
			// be edited afterwards.
			CZControl[] oDraroVel = new CZControl[draroVel.Dictionary.Values.Count];
			draroVel.Dictionary.Values.CopyTo(oDraroVel, 0);
			object[] oDraroVelNames = new object[draroVel.Dictionary.Keys.Count];
			draroVel.Dictionary.Keys.CopyTo(oDraroVelNames, 0);
			
			for( int i = 0; i < oDraroVel.Length; i++)
			{
                // Wrappers whose control is not directly in this collection are skipped here; the
                // recursive call handles nested ones.
                if (!controls.Contains(oDraroVel[i].Control)) continue;
				// A null result means that no replacement is mapped for this control type.
				Type newType = ControlsMap.GetNewControlType( oDraroVel[i].Control.GetType() );
				if( newType != null)
				{
                    try
                    {
                        if( !ZControlConverters.CanCreateZControl(oDraroVel[i], newType) ){
                            continue;
                        }
                        // The replacement type needs a public parameterless constructor.
                        Control newControl = (Control) Activator.CreateInstance(newType);

                        ControlConverters.SetAsControl(newControl, oDraroVel[i].Control);

                        CZControl cc = ZControlConverters.CreateZControl(oDraroVel[i], newControl);

                        // The lists are filled only after every step above succeeds, so a failing
                        // entry leaves its control and dictionary entry untouched, and its
                        // exception is dropped.
                        oldControlsNames.Add( oDraroVelNames[i]);
                        newControls.Add( cc );

                        oldControlsNamesAO.Add( oDraroVelNames[i]);
                        newControlsNames.Add( newControl );

                        oldControls.Add(oDraroVel[i].Control);
                    }
                    catch (Exception ex)
                    {
                        string str = ex.Message;
                    }
					
				}
			}

			// Old controls are removed before the new ones are added. Dictionary entries are then
			// replaced under the same keys, with oldControlsNames[i] mapped to newControls[i].
			for(int i = 0; i < oldControls.Count; i++)
				controls.Remove( (Control) oldControls[i] );

			for(int i = 0; i < newControlsNames.Count; i++)
				controls.Add( (Control) newControlsNames[i] );


			for(int i = 0; i < oldControlsNamesAO.Count; i++)
				draroVel.Dictionary.Remove( oldControlsNamesAO[i] );
			
			for(int i = 0; i < newControls.Count; i++)
				draroVel.Dictionary.Add( oldControlsNames[i], newControls[i] );
			
			// The recursion covers every child that has children, including newly added controls,
			// using the dictionary that has already been updated.
			foreach(object o in controls )
			{
				Control c = (Control) o;
				if( c.Controls != null && c.Controls.Count != 0 )
					ChangeControls( c.Controls, draroVel);
			}
		}

		public void ChangeControls(Form form)
		{
			CDraroVel draroVel = ((IHasDraroVel)form).DraroVel;
			ChangeControls(form.Controls, draroVel);
		}

		public CControlsMap ControlsMap
		{
			get { if( ControlsMap_ == null ) ControlsMap_= new CControlsMap();
					return ControlsMap_;}
			set { ControlsMap_=value;}
		}
		public CZControlConverterCollection ZControlConverters
		{
			get { if (ZControlConverters_ == null) ZControlConverters_ = new CZControlConverterCollection();
					return ZControlConverters_;}
			set { ZControlConverters_ = value;}
		}

		public CControlConverterCollection ControlConverters
		{
			get { if (ControlConverters_ == null) ControlConverters_ = new CControlConverterCollection();
				return ControlConverters_;}
			set { ControlConverters_ = value;}
		}
	}

}
