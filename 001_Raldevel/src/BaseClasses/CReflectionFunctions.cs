/*
 * Reflection helpers reached through a lazily created shared instance. They read the string values
 * held by a type's public static fields, map enum values to display names and back, and read or
 * write properties named by dotted paths such as "A.B.C". The path methods walk one property at a
 * time from the given object and resolve each next property on the runtime type of the value just
 * read. The text methods chain property names into a name-to-value dictionary and then into
 * delimited text through CStringFunctions. Every path lookup uses Flags_, so non-public and static
 * properties can be reached as well.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BaseClasses;
using Settings;
using System.Reflection;

namespace BaseClasses
{
    public class CReflectionFunctions
    {
        #region Private fields

        /// <summary>
        /// Backing field for Instance; it stays null until Instance is first read.
        /// </summary>
        private static CReflectionFunctions Instance_;
        /// <summary>
        /// Lets the path lookups see public and non-public, instance and static properties alike.
        /// </summary>
        private BindingFlags Flags_ = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        #endregion

        public CReflectionFunctions()
        {
        }

        #region Properties

        /// <summary>
        /// Creates one instance on first read and returns that same instance afterwards; the public
        /// constructor still allows separate instances.
        /// </summary>
        public static CReflectionFunctions Instance
        {
            get
            {
                if (Instance_ == null)
                    Instance_ = new CReflectionFunctions();
                return Instance_;
            }
        }

        #endregion

        /// <summary>
        /// Return string enum values.
        /// </summary>
        /// <param name="stringEnumType">Type of string enum.</param>
        public string[] GetStringEnumValues(Type stringEnumType)
        {
            // get fields
            FieldInfo[] fields = stringEnumType.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            // Each public static field, including inherited ones picked up through
            // FlattenHierarchy, contributes one value, so the list is sized to the field count.
            ArrayList values = new ArrayList(fields.Length);

            // collect values
            foreach (FieldInfo fi in fields)
            {
                // Static fields are read with a null target.
                object val = fi.GetValue(null);
                values.Add(val);
            }

            // The copy into a string array requires every collected value to be a string; a field
            // holding any other type makes this step fail with an exception.
            return (string[])values.ToArray(typeof(string));
        }

        /// <summary>
        /// Returns enum description.
        /// </summary>
        public string[] GetEnumDisplayNames(Type enumType)
        {
            // Produces one display name per defined value, in the order Enum.GetValues returns
            // them.
            Array enumValues = Enum.GetValues(enumType);
            ArrayList descriptions = new ArrayList(enumValues.Length);

            foreach (Enum enumValue in enumValues)
                descriptions.Add(GetEnumDisplayName(enumValue));

            return (string[])descriptions.ToArray(typeof(string));
        }

        /// <summary>
        /// Uses the first DisplayNameAttribute on the field named by the value, inherited
        /// attributes included. Without one it falls back to ToString, so a member named Alpha with
        /// no attribute yields "Alpha".
        /// </summary>
        public string GetEnumDisplayName(Enum value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            Type type = value.GetType();
            if (!type.IsEnum)
                throw new ArgumentException("'value' must have enum.", "value");

            // The field is looked up by the value's name, so the value must match a declared
            // member.
            FieldInfo fi = type.GetField(value.ToString());
            object[] attrs = fi.GetCustomAttributes(typeof(DisplayNameAttribute), true);
            DisplayNameAttribute atr = (attrs != null &&
                attrs.Length > 0) ? (DisplayNameAttribute)attrs[0] : null;

            string description = value.ToString();
            if (atr != null)
                description = atr.DisplayName;

            return description;
        }

        /// <summary>
        /// Returns enum value corresponding to description.
        /// </summary>
        public Enum FromStringToEnum(Type enumType, string displayName)
        {
            // Stays null when no value's display name matches.
            Enum res = null;
            string[] values = GetEnumDisplayNames(enumType);

            // The comparison is exact and case-sensitive, and the loop stops at the first match,
            // so two members sharing a display name always resolve to the earlier one in GetValues
            // order.
            foreach (Enum behavior in Enum.GetValues(enumType))
            {
                string b = GetEnumDisplayName(behavior);
                if (b == displayName)
                {
                    res = behavior;
                    break;
                }
            }

            return res;
        }

        #region Set/Get Properties
        /// <summary>
        /// For "A.B" the loop reads obj.A and then resolves B on the runtime type of that value, so
        /// the final write lands on that intermediate object. A single-segment path writes directly
        /// on obj.
        /// </summary>
        public void SetPropertyValue(string property, object obj, object val)
        {
            string[] properties = property.Split('.');
            object ob = obj;
                        
            PropertyInfo pi = ob.GetType().GetProperty(properties[0], Flags_);            
            for (int i = 1; i < properties.Length; i++)
            {                
                // Each intermediate value must be non-null, since the next lookup calls GetType on
                // it.
                ob = pi.GetValue(ob, Flags_, null, null, null);
                pi = ob.GetType().GetProperty(properties[i],Flags_);
            }            
            this.SetPropertyValue(pi, ob, val);            
        }
        
        /// <summary>
        /// Walks the dotted path exactly as SetPropertyValue does, then reads the last property
        /// from the last intermediate object.
        /// </summary>
        public object GetPropertyValue(string property, object obj)
        {
            string[] properties = property.Split('.');
            object ob = obj;
            PropertyInfo pi = ob.GetType().GetProperty(properties[0],Flags_);
            for (int i = 1; i < properties.Length; i++)
            {
                ob = pi.GetValue(ob, Flags_, null, null, null);
                pi = ob.GetType().GetProperty(properties[i],Flags_);
            }
            object res = pi.GetValue(ob, Flags_, null, null, null);
            return res;
        }

        /// <summary>
        /// A value whose type is not assignable to the property type is converted first, so a boxed
        /// int 5 written to a double property becomes 5.0. Null is passed through unchanged, and a
        /// read-only property is skipped without an error.
        /// </summary>
        public void SetPropertyValue(PropertyInfo pi,object obj, object value)
        {
            if (value != null && ! pi.PropertyType.IsAssignableFrom(value.GetType()))
                value = Convert.ChangeType(value, pi.PropertyType);

            if (pi.CanWrite)
                pi.SetValue(obj, value, null);
        }

        /// <summary>
        /// Values are read by path but keyed by the display name CMembersInfoFactory returns for
        /// that path, so two paths with the same display name make Dictionary.Add throw.
        /// </summary>
        public Dictionary<string, object> GetObjectPropertiesValuesAsDictionary(
            object obj,
            IList<string> propertiesName)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            foreach (string pName in propertiesName)
            {
                object val = GetPropertyValue(pName, obj);
                string pNameToShow = CMembersInfoFactory.Instance.GetPropertyNameToShow(pName, obj);
                result.Add(pNameToShow, val);
            }
            return result;
        }

        /// <summary>
        /// Defaults to a tab between columns and CRLF between rows.
        /// </summary>
        public string GetObjectPropertiesValuesAsText(Settings.IPropertiesInfo objPi)
        {
            string result = this.GetObjectPropertiesValuesAsText(objPi, "\t", "\r\n");
            return result;
        }

        public string GetObjectPropertiesValuesAsText(Settings.IPropertiesInfo objPi,
            string columnsDelimiter,
            string rowsDelimiter)
        {
            // The IPropertiesInfo object supplies both the property names and the object the
            // values are read from.
            string s = this.GetObjectPropertiesValuesAsText(objPi, objPi.PropertiesInfo.GetPropertiesNames(), columnsDelimiter, rowsDelimiter);
            return s;
        }

        /// <summary>
        /// Applies the same tab and CRLF defaults to an arbitrary object with explicitly given
        /// names.
        /// </summary>
        public string GetObjectPropertiesValuesAsText(
            object obj, IList<string> propertiesName)
        {
            string result = this.GetObjectPropertiesValuesAsText(obj, propertiesName, "\t", "\r\n");
            return result;
        }

        public string GetObjectPropertiesValuesAsText(
            object obj, IList<string> propertiesName, 
            string columnsDelimiter, 
            string rowsDelimiter)
        {
            // Display names are resolved in the dictionary step, before CStringFunctions turns
            // each pair into a row.
            Dictionary<string, object> obj_attr = this.GetObjectPropertiesValuesAsDictionary(obj, propertiesName);
            string result = CStringFunctions.Instance.DictionaryToText<string, object>(obj_attr, columnsDelimiter, rowsDelimiter);
            return result;
        }
        #endregion

        #region GetAllFields

        /// <summary>
        /// Returns the public and non-public instance fields of the type; static fields are left
        /// out.
        /// </summary>
        public FieldInfo[] GetAllFields(Type type)
        {
            FieldInfo[] allFieldsInfo = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return allFieldsInfo;
        }

        #endregion

    }
}
