/*
 * Holds property descriptions for one class, with many Add overloads that all end in
 * Add(CPropertyInfo, bool). With setup on, each entry is checked by reflection against ClassType.
 * Its Type is replaced with the real property type, editing is turned off for properties without a
 * setter, and default possible values are filled in when none were given. Lookups go through the
 * base Get by name, and sub-collections reuse the same entry objects under the same class type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;

namespace Settings
{
    public class CPropertyInfoCollection : CMemberInfoCollection
    {
        public CPropertyInfoCollection(System.Type classType)
            : base(classType)
        {
        }

        public CPropertyInfoCollection()
            : base()
        {
        }
        #region Add
            public override void Add(CMemberInfo memberInfo)
            {
                // Every single-argument add runs setup; an entry that is not a CPropertyInfo fails
                // this cast.
                Add((CPropertyInfo)memberInfo, true);
            }

            public void Add(CPropertyInfo pi, bool setupPropertyInfo)
            {
                if (setupPropertyInfo)
                {
                    SetupPropertyInfo(pi);
                    // Default possible values are generated only after setup has fixed the type,
                    // and only when none were supplied.
                    if (pi.PossibleValues.IsEmpty)
                        pi.SetPossibleValues();
                }

                base.Add(pi);
            }

            public void Add(string name, string nameToShow)
            {
                // Defaults are no description, no categories, editable and type object; setup may
                // then replace the type and turn editing off.
                Add(new CPropertyInfo(name, nameToShow, "", new string[0], true, typeof(object)));
            }

            public void Add(string name, string nameToShow, string description, string category)
            {
                Add(new CPropertyInfo(name, nameToShow ,description, new string[] { category }, true, typeof(object)));
            }

            public void Add(string name, string nameToShow, string description, string category, System.Type propertyType, bool allowEditing, System.Collections.ICollection possibleValues)
            {
                CPropertyInfo pi = new CPropertyInfo(name, nameToShow ,description, new string[] { category }, allowEditing, propertyType);
                // These values are assigned before Add, so the IsEmpty check there sees them and
                // SetPossibleValues runs only when that check finds none.
                pi.PossibleValues.Collection = possibleValues;

                Add(pi);
            }

            public void Add(string name, string nameToShow, string description, string category, System.Type propertyType, bool allowEditing)
            {
                Add(name, nameToShow, description, category, propertyType, allowEditing, (System.Collections.ICollection)null);
            }

            public void Add(string name, string nameToShow, string description, string[] categories, System.Type propertyType, bool allowEditing)
            {
                Add(new CPropertyInfo(name, nameToShow, description, categories, allowEditing, propertyType));
            }

            public void Add(string name, string nameToShow, string description, string category, System.Type propertyType, bool allowEditing, string formatString)
            {
                Add(name,nameToShow, description, category, propertyType, allowEditing);
                // The entry is looked up by name right after adding it, so the format string is
                // set on the stored instance.
                GetPropertyInfo(name).FormatString = formatString;
            }

            public void Add(string name, string nameToShow, System.Type propertyType, bool allowEditing)
            {
                Add(new CPropertyInfo(name, nameToShow, "", new string[0], allowEditing, propertyType));
            }

            public void Add(string name, string nameToShow, System.Type propertyType)
            {
                // Entries added this way are read-only.
                Add(name, nameToShow, propertyType, false);
            }

            public void Add(string name)
            {
                // The name doubles as the display name.
                Add(name, name);
            }
        #endregion


        public CPropertyInfo GetPropertyInfo(string name)
        {
            return GetPropertyInfo(name, false);
        }

        /// <summary>
        /// Returns property info for a specified property name.
        /// If doNotReturnNull = true and informaion for specified property not found, new CPropertyInfo is returned.
        /// </summary>
        /// <param name="name">Property name</param>
        /// <param name="doNotReturnNull">If true - a default new CPropertyInfo is returned if information for a specified property name not found.</param>
        /// <returns></returns>
        public CPropertyInfo GetPropertyInfo(string name, bool doNotReturnNull)
        {
            CPropertyInfo pi = (CPropertyInfo)Get(name);
            if (doNotReturnNull)
                if (pi == null)
                    pi = new CPropertyInfo(name, name, typeof(object));

            return pi;
        }

        public CPropertyInfoCollection CreateSubCollection(string[] propertiesNames)
        {
            CPropertyInfoCollection c = new CPropertyInfoCollection(this.ClassType);
            // Names without an entry are skipped, and the result follows the order of
            // propertiesNames; e.g. {A, X} where only A exists gives a one-entry collection. The
            // entries are the same objects as in this collection and are set up again against the
            // same ClassType.
            foreach (string s in propertiesNames)
            {
                CPropertyInfo pi = GetPropertyInfo(s);
                if (pi != null)
                    c.Add(pi);
            }

            return c;
        }

        public List<string> GetPropertiesNames()
        {
            List<string> result = new List<string>();

            // Yields one name per stored entry, taken from the base Dictionary's values.
            foreach (CPropertyInfo pi in Dictionary.Values)
            {
                string s = pi.Name;
                result.Add(s);
            }

            return result;
        }

        public void SetupPropertyInfo(CPropertyInfo propertyInfo)
        {
            System.Type classType = ClassType;
            // With no ClassType, or no public property of that name, the entry keeps its given
            // Type and editing flag.
            if (classType != null)
            {
                System.Reflection.PropertyInfo pInfo = classType.GetProperty(propertyInfo.Name);
                if (pInfo != null)
                {
                    propertyInfo.Type = pInfo.PropertyType;

                    // Editing is only ever turned off here, never on, so an entry added as
                    // read-only stays read-only.
                    if (propertyInfo.AllowEditing)
                        if (!pInfo.CanWrite)
                            propertyInfo.AllowEditing = false;
                }
            }
        }
    }
}
