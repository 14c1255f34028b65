using System;
using System.ComponentModel;
using System.Reflection;

namespace Settings
{
    /// <summary>
    /// Builds member descriptions for any type: the property list of a class, the possible values
    /// of a property type (other layers add theirs through CreatePossibleValuesEvent) and the names
    /// of properties as the user sees them.
    /// </summary>
    public class CMembersInfoFactory
    {
        #region Private fields

        private static CMembersInfoFactory Instance_;

        #endregion

        public CMembersInfoFactory()
        {
        }

        #region Properties

        public static CMembersInfoFactory Instance
        {
            get
            {
                if (Instance_ == null)
                    Instance_ = new CMembersInfoFactory();
                return Instance_;
            }
        }

        #endregion

        #region Events

        public delegate void CreatePossibleValuesEventHandler(Type type, ref CPossibleValues possibleValues);

        /// <summary>
        /// Raised for every property type; a handler that knows the type replaces possibleValues.
        /// </summary>
        public event CreatePossibleValuesEventHandler CreatePossibleValuesEvent;

        #endregion

        #region Methods

        /// <summary>
        /// Never null: an empty list unless a CreatePossibleValuesEvent handler supplies one.
        /// </summary>
        public CPossibleValues CreatePossibleValues(Type type)
        {
            CPossibleValues possibleValues = new CPossibleValues();
            if (CreatePossibleValuesEvent != null)
                CreatePossibleValuesEvent(type, ref possibleValues);
            if (possibleValues == null)
                possibleValues = new CPossibleValues();
            return possibleValues;
        }

        /// <summary>
        /// One entry for each public instance property that can be read, has no index parameters and
        /// is not marked [Browsable(false)]; names, categories and descriptions come from the
        /// property's attributes (CPropertyInfo(PropertyInfo)).
        /// </summary>
        public CPropertyInfoCollection CreatePropertiesInfo(Type type)
        {
            CPropertyInfoCollection propertiesInfo = new CPropertyInfoCollection(type);
            foreach (PropertyInfo pi in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!pi.CanRead || pi.GetIndexParameters().Length > 0)
                    continue;
                object[] browsable = pi.GetCustomAttributes(typeof(BrowsableAttribute), true);
                if (browsable.Length > 0 && !((BrowsableAttribute)browsable[0]).Browsable)
                    continue;
                propertiesInfo.Add(new CPropertyInfo(pi));
            }
            return propertiesInfo;
        }

        /// <summary>
        /// The name to show from the collection; the name itself when the collection does not
        /// describe the property.
        /// </summary>
        public string GetPropertyNameToShow(string propertyName, CPropertyInfoCollection propertiesInfo)
        {
            if (propertiesInfo != null)
            {
                CPropertyInfo pi = propertiesInfo.GetPropertyInfo(propertyName);
                if (pi != null && !string.IsNullOrEmpty(pi.NameToShow))
                    return pi.NameToShow;
            }
            return propertyName;
        }

        /// <summary>
        /// An object that describes its properties (IPropertiesInfo) gives the name it lists.
        /// Otherwise each part of a dotted path ("Asset.Name") is looked up on the type it is read
        /// from and shown by its CNameToShow attribute, the parts joined by dots; a part that
        /// cannot be found is shown as written.
        /// </summary>
        public string GetPropertyNameToShow(string propertyName, object obj)
        {
            if (obj == null || propertyName == null)
                return propertyName;

            IPropertiesInfo objPi = obj as IPropertiesInfo;
            if (objPi != null)
            {
                CPropertyInfoCollection propertiesInfo = objPi.PropertiesInfo;
                if (propertiesInfo != null && propertiesInfo.GetPropertyInfo(propertyName) != null)
                    return GetPropertyNameToShow(propertyName, propertiesInfo);
            }

            string[] parts = propertyName.Split('.');
            string[] partsToShow = new string[parts.Length];
            Type type = obj.GetType();
            for (int i = 0; i < parts.Length; i++)
            {
                PropertyInfo pi = type == null ? null : type.GetProperty(parts[i],
                    BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                if (pi == null)
                {
                    partsToShow[i] = parts[i];
                    type = null;
                    continue;
                }
                partsToShow[i] = new CMemberInfo(pi).NameToShow;
                type = pi.PropertyType;
            }
            return string.Join(".", partsToShow);
        }

        #endregion
    }
}
