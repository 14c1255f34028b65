/*
 * Keeps a table of CZControl wrappers keyed by arbitrary objects and copies values between those
 * controls and the properties of a bound object, found by reflection on the object's type. Each
 * key maps to a property name through PropertiesDictionary when that dictionary holds the key;
 * otherwise the key's own text is the name. SetView pushes object values into the controls,
 * SetObject pulls control values back, and SetControlsEnabledProperty enables each control from
 * the property's writability. Adding a control subscribes to its Changed event, which is raised
 * again here together with the control's key.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Windows.Forms;
using BaseClasses;

namespace DraroVel
{
    public class CDraroVel : IDisposable
    {
        /// <summary>
        /// Stores the controls
        /// </summary>
        private Hashtable Dictionary_;

        /// <summary>
        /// Stores mapping from control keys to the property names
        /// </summary>
        private IDictionary PropertiesDictionary_;

        public CDraroVel()
        {
            Dictionary_ = new Hashtable();
        }

        #region " Add "
        /// <summary>
        /// The entry is stored before subscribing, so a duplicate key throws before any handler is
        /// attached.
        /// </summary>
        public CZControl Add(object key, CZControl zControl)
        {
            Dictionary_.Add(key, zControl);
            Subscribe(zControl);
            return zControl;
        }


        /// <summary>
        /// Dispatches on the runtime type, testing IFieldControl before TextBox; null or any other
        /// type gives ArgumentException.
        /// </summary>
        public CZField Add(object key, Type zFieldType, object field)
        {
            if (field is IFieldControl)
                return Add(key, zFieldType, (IFieldControl)field);
            else
                if (field is TextBox)
                    return Add(key, zFieldType, (TextBox)field);
                else
                    throw new ArgumentException();

        }

        public CZField Add(object key, Type zFieldType, IFieldControl fieldControl)
        {
            CZField zField;
            zField = CZField.Create(zFieldType, fieldControl);

            // The cast back succeeds because Add returns the same CZField instance it was given.
            CZField result = (CZField)Add(key, zField);
            return result;
        }

        public CZField Add(object key, Type zFieldType, TextBox textBox)
        {
            IFieldControl fieldControl = new CFieldControlTextBox(textBox);
            return Add(key, zFieldType, fieldControl);
        }

        /// <summary>
        /// AddNumber, AddPercent and AddDate only fix the field type passed to the general Add.
        /// </summary>
        public CZField AddNumber(object key, IFieldControl fieldControl)
        {
            return Add(key, typeof(CZFieldNumber), fieldControl);
        }

        public CZField AddPercent(object key, IFieldControl fieldControl)
        {
            return Add(key, typeof(CZFieldPercent), fieldControl);
        }

        public CZField AddDate(object key, IFieldControl fieldControl)
        {
            return Add(key, typeof(CZFieldDate), fieldControl);
        }

        /// <summary>
        /// The TextBox overloads wrap the box in CFieldControlTextBox, then defer to the
        /// IFieldControl versions.
        /// </summary>
        public CZField AddNumber(object key, TextBox textBox)
        {
            IFieldControl fieldControl = new CFieldControlTextBox(textBox);
            return AddNumber(key, fieldControl);
        }

        public CZField AddPercent(object key, TextBox textBox)
        {
            IFieldControl fieldControl = new CFieldControlTextBox(textBox);
            return AddPercent(key, fieldControl);
        }

        public CZField AddDate(object key, TextBox textBox)
        {
            IFieldControl fieldControl = new CFieldControlTextBox(textBox);
            return AddDate(key, fieldControl);
        }

        /// <summary>
        /// Arguments are read as alternating key/control pairs, e.g. Add("Name", c1, "Age", c2)
        /// registers two entries.
        /// </summary>
        public void Add(params object[] objects)
        {
            IEnumerator i = objects.GetEnumerator();

            while (i.MoveNext())
            {
                object key = i.Current;
                // This second MoveNext advances from the key to its control within the pair.
                i.MoveNext();
                CZControl ctr = i.Current as CZControl;
                Add(key, ctr);
            }
        }
        #endregion

        #region " SetView, SetObject, SetProperty "
        /// <summary>
        /// Errors are caught per key inside SetView(obj, key), so one failing property does not
        /// stop the remaining controls.
        /// </summary>
        public void SetView(object obj)
        {
            // go through all dictionary members
            foreach( object key in Dictionary_.Keys )
                // assign view
                SetView( obj, key );
        }

        public void SetView(object obj, object controlKey)
        {
            string propertyName;
            object objectValue;
            CZControl ctrControl = (CZControl)this[controlKey];

            try
            {
                propertyName = GetPropertyName(controlKey);
                objectValue = Functions.GetPropertyValue(propertyName, obj);
                ctrControl.Value = objectValue;
            }
            catch (Exception ex)
            {
                // The error is reported and the control shows a marker text instead of a stale
                // value.
                CGui.Exception(ex);
                ctrControl.Control.Text = "Error Occurred.";
            }
        }

        /// <summary>
        /// Enabled is the property's CanWrite, further narrowed by
        /// IPropertiesRights.CanEditProperty only when obj implements it and CanWrite is true; a
        /// read-only property disables the control without asking.
        /// </summary>
        public void SetControlEnabledProperty(object obj, object controlKey)
        {
            CZControl ctrControl = this[controlKey];
            Control control = ctrControl.Control;

            // Type.GetProperty returns null when obj has no public property of that name, so each
            // registered key must resolve to an existing property.
            PropertyInfo propertyInfo = GetProperty(obj, controlKey);
            string stringPropertyName = GetPropertyName(controlKey);

            bool Result = propertyInfo.CanWrite;
            IPropertiesRights objectPro = obj as IPropertiesRights;
            if (objectPro != null)
                if (Result)
                    Result = objectPro.CanEditProperty(stringPropertyName);

            control.Enabled = Result;
        }

        public void SetControlsEnabledProperty(object obj)
        {
            foreach( object key in Dictionary_.Keys )
                SetControlEnabledProperty( obj, key );
        }

        public void SetObject(object obj)
        {
            // go through dictionary
            foreach( object key in Dictionary_.Keys )
                // set the object
                SetObject( obj, key );
        }

        /// <summary>
        /// Unlike SetView, nothing is caught here, so an exception for one key leaves later keys of
        /// SetObject(obj) unwritten.
        /// </summary>
        public void SetObject(object obj, object controlKey)
        {
            string propertyName = GetPropertyName(controlKey);
            CZControl ctrControl = (CZControl)this[controlKey];
            
            // setup value
            object value = ctrControl.Value;

            // assign to the object
            Functions.SetPropertyValue(propertyName, obj, value);
        }
        #endregion

        #region " PropertyNameDictionary "
        public IDictionary PropertiesDictionary
        {
            get { return PropertiesDictionary_; }
            set { PropertiesDictionary_ = value; }
        }

        #endregion

        #region " ... "
        /// <summary>
        /// Reverse-looks up this control's key in the table, then resolves the name as for a key.
        /// </summary>
        public string GetPropertyName( CZControl zControl )
        {
            object key = Functions.GetObjectKey( Dictionary, zControl );
            string result = GetPropertyName( key );
            return result;
        }
        
        /// <summary>
        /// With PropertiesDictionary {"txtName": "Name"}, key "txtName" yields "Name" and unmapped
        /// key "Age" yields "Age"; a mapped null value makes ToString throw, which is swallowed,
        /// leaving "".
        /// </summary>
        public string GetPropertyName(object controlKey)
        {
            string propertyName = "";
            if ( PropertiesDictionary != null && PropertiesDictionary.Contains( controlKey ) ) 
            {
                try
                {
                    propertyName = PropertiesDictionary[ controlKey ].ToString();
                }
                catch
                {
                }
            }
            else
                propertyName = controlKey.ToString();
            return propertyName;
        }
        
        public PropertyInfo GetProperty(object obj, object controlKey)
        {
            Type objType = obj.GetType();
            string propertyName = GetPropertyName(controlKey);
            PropertyInfo property = objType.GetProperty( propertyName );
            return property;
        }

        /// <summary>
        /// Inverse of GetPropertyName: returns the control of the first mapping whose value equals
        /// propertyName, or treats the name itself as the key when no mapping exists; null when
        /// nothing matches.
        /// </summary>
        public CZControl GetControl( object propertyName )
        {
            CZControl result = null;
            if ( PropertiesDictionary != null )
            {
                object controlKey;
                foreach ( DictionaryEntry entry in PropertiesDictionary )
                    if ( entry.Value.Equals( propertyName ) ) 
                    {
                        controlKey = entry.Key;
                        result = this[ controlKey ];
                        break;
                    }
            }
            else
                result = this[ propertyName ];
            return result;
        }
        #endregion

        public object GetControlValue(object zControlKey)
        {
            CZControl zControl = Dictionary[zControlKey] as CZControl;
            object result = zControl.Value;
            return result;
        }
        #region " Indexers "
        /// <summary>
        /// Handlers are removed before clearing, while the values are still enumerable; the
        /// controls are not disposed.
        /// </summary>
        public void Clear()
        {
            UnSubscribe();
            Dictionary_.Clear();
        }

        public CZControl this[object key]
        {
            get { return Dictionary_[key] as CZControl; }
        }
        #endregion
        public IDictionary Dictionary
        {
            get { return Dictionary_; }
        }

        #region " Changed event "
        public event ChangedEventHandler Changed;
        /// <summary>
        /// The key lets subscribers identify which registered control changed.
        /// </summary>
        public delegate void ChangedEventHandler(CZControl zControl, object key);

        protected void OnChanged(CZControl zControl, object key)
        {
            if (Changed != null)
                Changed(zControl, key);
        }
        #endregion
		
        #region " unsubscribe "
        protected void Subscribe(CZControl zControl)
        {
            // Removal with a new delegate works because delegates over the same instance method
            // and target compare equal.
            zControl.Changed += new EventHandler( zControl_Changed );
        }

        protected void UnSubscribe(CZControl zControl)
        {
            zControl.Changed -= new EventHandler(zControl_Changed);
        }

        protected void UnSubscribe()
        {
            foreach (CZControl item in Dictionary_.Values)
                UnSubscribe(item);
        }

        /// <summary>
        /// Finds the sender's key by a linear scan with reference equality; a control no longer in
        /// the table raises nothing.
        /// </summary>
        private void zControl_Changed(object sender, EventArgs e)
        {
            object key = null;
            foreach (DictionaryEntry item in Dictionary_)
                if (item.Value == sender )  key = item.Key;

            if (key != null) 
                OnChanged( sender as CZControl, key);
        }
		#endregion

		#region " Dispose "

		private bool disposed = false;

		public void Dispose() 
		{
			Dispose( true );

			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// With disposing true each control is disposed, which unhooks its own subscriptions, then
		/// the table is cleared; the finalizer path touches no managed objects.
		/// </summary>
		protected virtual void Dispose( bool disposing )
		{
			// Check to see if Dispose has already been called.
			if(!disposed)
			{
				// If disposing equals true, dispose all managed 
				// and unmanaged resources.
				if(disposing)
				{
					// Dispose managed resources.
					foreach ( CZControl item in Dictionary_.Values ) item.Dispose();
						
                    Dictionary_.Clear();
				}
			}
			disposed = true;
		}

		/// <summary>
		/// Runs only if Dispose was not called, since Dispose suppresses finalization.
		/// </summary>
		~CDraroVel()      
		{
			// Do not re-create Dispose clean-up code here.
			// Calling Dispose( false ) is optimal for readability and maintainability.
			Dispose( false );
		}
		#endregion
    }
}
