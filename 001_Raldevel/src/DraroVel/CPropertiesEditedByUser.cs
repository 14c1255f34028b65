/*
 * Records which properties of an object were edited. PropertyChanged adds a name once; when
 * ReactOnlyIfPropertyValueHasChanged is set, it adds the name only if the old and new values
 * differ by object.Equals. BeginPropertyEdit reads the current value through
 * Functions.GetPropertyValue and EndPropertyEdit reads it again and reports both, so they are
 * called in that order. Names are never removed.
 */
using System;
using System.Collections.Generic;

using BaseClasses;

namespace DraroVel
{
	public class CPropertiesEditedByUser
	{
		List<string> EditedPropertiesNames_;
		
		private object Object_;
		private string EditedPropertyName_;
		private object OldValue_;
		private bool ReactOnlyIfPropertyValueHasChanged_ = false;
		
		public CPropertiesEditedByUser(object obj)
		{
			Object = obj;
		}
		
		public object Object
		{
			get
			{ return Object_; }
			set
			{ Object_ = value; }
		}
		
	    List<string> EditedPropertiesNames
		{
			get
			{
				if (EditedPropertiesNames_ == null) EditedPropertiesNames_ = new List<string>();
				return EditedPropertiesNames_;
			}
		}
		
		public bool ReactOnlyIfPropertyValueHasChanged
		{
			get
			{ return ReactOnlyIfPropertyValueHasChanged_; }
			set
			{
				ReactOnlyIfPropertyValueHasChanged_ = value;
			}
		}
		
		public void PropertyChanged(string propertyName, object oldValue, object newValue)
		{
			// With the flag off, every call marks the property, even when the values are equal.
			if(!ReactOnlyIfPropertyValueHasChanged || !object.Equals(oldValue, newValue))
			{
				if (!EditedPropertiesNames.Contains(propertyName))
					EditedPropertiesNames.Add(propertyName);
			}
		}
		
		public bool WasPropertyEditedByUser(string propertyName)
		{
			bool isNew = EditedPropertiesNames.Contains(propertyName);
			return isNew;
		}
		
		private string EditedPropertyName
		{
			get { return EditedPropertyName_; }
			set { EditedPropertyName_ = value; }
		}
		
		private object OldValue
		{
			get { return OldValue_; }
			set { OldValue_ = value; }
		}
		
		public void BeginPropertyEdit(string propertyName)
		{
			EditedPropertyName = propertyName;
			OldValue = Functions.GetPropertyValue(propertyName, Object);
		}
		
		/// <summary>
		/// The old value is whatever the last BeginPropertyEdit stored; the name given here is not
		/// compared with it.
		/// </summary>
		public void EndPropertyEdit(string propertyName)
		{
			object newValue = Functions.GetPropertyValue(propertyName, Object);
			PropertyChanged(propertyName, OldValue, newValue);
		}
	}
}
