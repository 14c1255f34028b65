/*
 * Tracks which property in a group of linked properties on one object was set last, and writes
 * that value back after any other property changes. Changing a linked property records its name
 * and value. Changing an unlinked property reapplies the recorded value through
 * BaseClasses.Functions. For example, with links A and B, PropertyChanged(B, 5) records B = 5, and
 * a later PropertyChanged(C) writes 5 back into B.
 */
using System;
using System.Collections.Generic;

namespace DraroVel
{
    public class CLinkedPropertiesController
    {
        public CLinkedPropertiesController() { }
        public CLinkedPropertiesController(object obj, List<string> linkedProperties) 
        {
            Object = obj;
            LinkedProperties = linkedProperties;
        }

        private string FixedPropertyName_;
        public string FixedPropertyName
        {
            get
            {
                if (FixedPropertyName_ == null)
                {
                    // Without an explicit name, the first linked property is used, so
                    // LinkedProperties must be set and non-empty before this is read.
                    FixedPropertyName_ = LinkedProperties[0];
                }
                return FixedPropertyName_;
            }
            set
            {
                FixedPropertyName_ = value;
            }
        }

        private object FixedPropertyValue_;
        public object FixedPropertyValue
        {
            get
            {
                return FixedPropertyValue_;
            }
            set
            {
                FixedPropertyValue_ = value;
            }
        }

        public void ApplyFixedPropertyValue()
        {
            // Until a linked property has been set there is no value to write back.
            if (FixedPropertyValue != null)
                BaseClasses.Functions.SetPropertyValue(FixedPropertyName, Object, FixedPropertyValue);
        }

        private List<string> LinkedProperties_;
        public List<string> LinkedProperties
        {
            get
            {
                return LinkedProperties_;
            }
            set
            {
                LinkedProperties_ = value;
            }
        }

        public void PropertyChanged(string propertyName, object newValue)
        {
            if (LinkedProperties.Contains(propertyName))
            {
                FixedPropertyName = propertyName;
                // A null new value clears the record, so the next unlinked change writes nothing
                // back.
                FixedPropertyValue = newValue;
            }
            else
                ApplyFixedPropertyValue();
        }

        public void PropertyChanged(string propertyName)
        { 
            // The current value is read by reflection only for linked names; for any other name
            // null is passed, which the two-argument overload never stores.
            object newValue = null;
            
            if (LinkedProperties.Contains(propertyName))
                newValue = BaseClasses.Functions.GetPropertyValue(propertyName, Object);

            PropertyChanged(propertyName, newValue);
        }

        public object Object_;
        public object Object
        {
            get
            {
                return Object_;
            }
            set
            {
                Object_ = value;
            }
        }
    }
}
