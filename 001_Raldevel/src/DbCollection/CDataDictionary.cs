/*
 * Turns an object graph into a flat map of string keys to string values, which a subclass stores
 * and fetches by cluster name through SaveCluster, LoadCluster and DeleteCluster. Saving walks the
 * properties named by GetPropertiesToSave and writes each simple value under its '@'-joined path.
 * Every nested object, list or dictionary instead gets a numbered '#N' reference, and its contents
 * are written at top level under '#N@'. Loading reverses this: top-level keys match property
 * names, and each '#N' value is looked up in the whole loaded map as a sub-map with the prefix
 * stripped. One referenceIndex counter is passed by ref through a whole save, so reference numbers
 * stay unique within the cluster.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using DevExpress.Data.Filtering;

namespace DbCollection
{
    /// <summary>
    /// Subclasses provide the storage and assign Instance_; the rest of the class converts objects
    /// to that storage format and back.
    /// </summary>
    public abstract class CDataDictionary
    {
        ////////////////////////////////////////////////////////////////////////////
        //  Based on SQL strings, 2 character long: @K/V
        //
        //  CLUSTERS
        //      Gruppe Person
        //          'Vorname' '@Klaus'
        //          'Ort'      #1
        //
        //      Gruppe Ort
        //          '@1Bremen'
        //

        const char           SplitChar = '@';
        /// <summary>
        /// Marks a stored value as a reference, so '#3' means the object's entries are found under
        /// keys starting with '#3@'.
        /// </summary>
        const char      ReferenceChar = '#';
        /// <summary>
        /// KeyChar and ValueChar follow an entry's index in a saved dictionary, so entry 0 gives
        /// keys beginning '0K@' and '0V@'.
        /// </summary>
        const char             KeyChar = 'K';
        const char           ValueChar = 'V';

        /// <summary>
        /// Assigned by a subclass; the Instance getter throws while it is null.
        /// </summary>
        protected static CDataDictionary    Instance_;

        /// <summary>
        /// Created on first use by the XpoObjects property and used to look up CXpoObject values by
        /// ObjectId.
        /// </summary>
        CDataCollectionBase XpoObjects_;

        /// <summary>
        /// Storage backend: each cluster name maps to one flat key/value map, which SaveCluster
        /// writes whole and LoadCluster returns whole.
        /// </summary>
        public abstract void                        SaveCluster         (string cluster, Dictionary<string, string> dictionary);
        public abstract Dictionary<string, string>  LoadCluster         (string cluster);
        public abstract void                        DeleteCluster       (string cluster);


        protected CDataDictionary()
        {

        }

        public static CDataDictionary       Instance
        {
            get
            {
                if (Instance_ == null)  throw new ArgumentNullException("Invalid CDataDictionary.Instance");

                return Instance_;
            }
        }

        ///////////////////////////////////////////////////////////////////////////
        //  OBJECT SAVE
        //
        public virtual void     SaveObject      (object obj)
        {
            // Counts '#N' references across the whole save; because it starts at 0, the first
            // reference is '#1'.
            int                 referenceIndex = 0;
            Dictionary<string, string>      dictionary = new Dictionary<string, string>();

            // The empty prefix and canUseReference false make the root's own properties the
            // top-level keys, instead of the root itself getting a reference.
            SaveObject              (obj, dictionary, "", false, ref referenceIndex);

            string              cluster = GetClusterName            (obj);

            SaveCluster             (cluster, dictionary);
        }

        /// <summary>
        /// Each call writes one value under the prefix minus its trailing '@'. Example: a Person
        /// with Vorname 'Klaus' and an Ort holding Name 'Bremen' gives 'Vorname'='Klaus',
        /// 'Ort'='#1' and '#1@Name'='Bremen'.
        /// </summary>
        private void    SaveObject          (object obj, Dictionary<string, string> dictionary, string prefix
                                                , bool canUseReference, ref int referenceIndex)
        {
            // Null counts as simple, so a null property is written with an empty value.
            if (IsObjectSimple(obj))
            {
                string          value = ObjectToString(obj);

                // The trailing SplitChar is removed, so the prefix 'Vorname@' becomes the key
                // 'Vorname'.
                dictionary.Add(prefix.Substring(0, prefix.Length - 1), value);
            }
            else if (canUseReference)
            {
                // A non-simple value reached through a property, list or dictionary is never
                // written inline. Its key gets '#N', and a second call with canUseReference false
                // writes its contents under '#N@', so every referenced object sits at the top
                // level.
                referenceIndex ++;

                string          referenceString = ReferenceChar + referenceIndex.ToString();

                dictionary.Add(prefix.Substring(0, prefix.Length - 1), referenceString);

                SaveObject              (obj, dictionary, referenceString + SplitChar, false, ref referenceIndex);
            }
            else if (obj is IList)
            {
                // Lists and dictionaries are recognised only after the reference step, that is,
                // for the object behind a '#N' or for the root.
                SaveList                (obj as IList, dictionary, prefix, ref referenceIndex);
            }
            else if (obj is IDictionary)
            {
                SaveDictionary          (obj as IDictionary, dictionary, prefix, ref referenceIndex);
            }
            else
            {
                // Only properties named by GetPropertiesToSave are written; an object implementing
                // neither interface adds no keys.
                string[]            properties = GetPropertiesToSave        (obj);

                foreach (string propertyName in properties)
                {
                    object          o = BaseClasses.Functions.GetPropertyValue(propertyName, obj);

                    SaveObject          (o, dictionary, prefix + propertyName + SplitChar, true, ref referenceIndex);
                }
            }
        }

        void    SaveList    (IList obj, Dictionary<string, string> dictionary, string prefix, ref int referenceIndex)
        {
            for (int           i = 0; i < obj.Count; i++)
            {
                string          typeString = GetObjectTypeString(obj[i]);

                SaveObject          (obj[i], dictionary, prefix + i.ToString() + SplitChar + typeString + SplitChar, true, ref referenceIndex);
            }
        }

        void    SaveDictionary          (IDictionary obj, Dictionary<string, string> dictionary, string prefix
                                            , ref int referenceIndex)
        {
            // keyIndex numbers entries in enumeration order. An entry's key and value share one
            // index, which advances only after the value's key is built.
            int                 keyIndex = 0;

            foreach (object key in obj.Keys)
            {
                string          typeString = GetObjectTypeString(key);

                SaveObject              (key, dictionary, prefix + keyIndex.ToString() + KeyChar + SplitChar + typeString + SplitChar, true, ref referenceIndex);

                object          value = obj[key];
                typeString = GetObjectTypeString(value);

                SaveObject              (value, dictionary, prefix + keyIndex++.ToString() + ValueChar + SplitChar + typeString + SplitChar, true, ref referenceIndex);
            }
        }

        /// <summary>
        /// A null object yields an empty type string.
        /// </summary>
        private string          GetObjectTypeString     (object obj)
        {
            string          ret = obj == null ? "" : obj.GetType().AssemblyQualifiedName;

            // The version and everything after it are cut off, here and in each generic argument,
            // so stored names keep resolving after an assembly version changes. For example,
            // "System.Int32, mscorlib, Version=..." becomes "System.Int32, mscorlib".
            ret = System.Text.RegularExpressions.Regex.Replace(ret, @", Version=[^\]]*", "");

            return ret;
        }

        ///////////////////////////////////////////////////////////////////////////
        //  OBJECT LOAD
        //
        public virtual void     LoadObject      (object obj)
        {
            string              cluster = GetClusterName            (obj);

            Dictionary<string, string>      dictionary = LoadCluster            (cluster);

            // At the root, the local and global maps are the same map, so both the top-level
            // property names and the '#N@' entries are visible.
            LoadObject              (obj, dictionary, dictionary);
        }

        /// <summary>
        /// Matches each saved property name against localDictionary, whose keys are relative to the
        /// current object. References are always resolved in globalDictionary, because every '#N@'
        /// entry is stored at the top level.
        /// </summary>
        private void        LoadObject      (object obj, Dictionary<string, string> localDictionary
                                            , Dictionary<string, string> globalDictionary)
        {
            string[]            properties = GetPropertiesToSave        (obj);

            foreach (string propertyName in properties)
            {
                // A property with no stored key keeps its current value.
                if (localDictionary.ContainsKey(propertyName))
                {
                    string          value = localDictionary[propertyName];

                    PropertyInfo        propertyInfo = obj.GetType().GetProperty(propertyName);
                    Type                type = propertyInfo.PropertyType;

                    // An empty value is converted directly even for a complex type; for types
                    // StringToObject does not handle, that sets the property to null.
                    if (IsObjectTypeSimple(type)  ||  value == "")
                    {
                        object          o = StringToObject   (value, type);
                        BaseClasses.Functions.SetPropertyValue  (propertyInfo, obj, o);
                    }
                    else
                    {
                        // value is a reference such as '#1'; its entries are gathered with '#1@'
                        // stripped, e.g. '#1@Name' becomes 'Name'.
                        Dictionary<string, string>      subDictionary
                                         = GetSubDictionary (globalDictionary, value + SplitChar);
                        // An existing object, list or dictionary is filled in place.
                        object          o = BaseClasses.Functions.GetPropertyValue(propertyName, obj);

                        // A missing nested object, list or dictionary is created with its default
                        // constructor and assigned before it is filled.
                        if (o == null)
                        {
                            o = CreateObject        (type);
                            BaseClasses.Functions.SetPropertyValue  (propertyInfo, obj, o);
                        }

                        if (o is IList)
                        {
                            LoadList                (o as IList, subDictionary, globalDictionary);
                        }

                        if (o is IDictionary)
                        {
                            LoadDictionary          (o as IDictionary, subDictionary, globalDictionary);
                        }
                        else
                        {
                            LoadObject              (o, subDictionary, globalDictionary);
                        }
                    }
                }
            }
        }

        void    LoadList    (IList list, Dictionary<string, string> localDictionary, Dictionary<string, string> globalDictionary)
        {
            // The stored elements replace the current ones.
            list.Clear();

            object          element = null;
            // The index comes from list.Count, so elements are read from 0 upward and reading
            // stops at the first index with no stored entry.
            while (GetObject(list.Count.ToString(), localDictionary, globalDictionary, out element))
            {
                list.Add                (element);
            }
        }

        void    LoadDictionary  (IDictionary dictionary, Dictionary<string, string> localDictionary
                                    , Dictionary<string, string> globalDictionary)
        {
            dictionary.Clear();

            object          key = null;
            object          value = null;
            // The index comes from dictionary.Count and so advances only after each Add; a key
            // with no matching value ends loading.
            while (GetObject(dictionary.Count.ToString() + KeyChar, localDictionary, globalDictionary, out key))
            {
                if (!GetObject(dictionary.Count.ToString() + ValueChar, localDictionary, globalDictionary, out value))     return;

                dictionary.Add      (key, value);
            }
        }

        /// <summary>
        /// Returns the entries whose key starts with prefix, with the prefix removed; a prefix that
        /// matches nothing gives an empty map.
        /// </summary>
        Dictionary<string, string>      GetSubDictionary    (Dictionary<string, string> dictionary, string prefix)
        {
            Dictionary<string, string>   ret = new Dictionary<string,string>();

            foreach (string         key in dictionary.Keys)
                if (key.StartsWith(prefix))     ret.Add(key.Substring(prefix.Length), dictionary[key]);

            return ret;
        }

        /// <summary>
        /// GetObject calls this only on maps holding exactly one entry, so 'first' is unambiguous;
        /// an empty map gives two empty strings.
        /// </summary>
        void        GetFirstKeyValue            (Dictionary<string, string> dictionary, out string key, out string value)
        {
            key = value = "";

            foreach (string         s in dictionary.Keys)
            {
                key = s;
                value = dictionary[key];
                break;
            }
        }

        private object      CreateObject        (Type type)
        {
            // Only a public parameterless constructor is accepted.
            ConstructorInfo     constructor = type.GetConstructor(Type.EmptyTypes);
            if (constructor == null)    throw new ArgumentException("Can not find default constructor for " + type.ToString());

            object              ret = constructor.Invoke(new object[] {});

            return ret;
        }

        /// <summary>
        /// Reads one list or dictionary slot. prefix is an index such as '1' or '0K', and the '@'
        /// appended to it keeps '1@' from matching '10@...'. The key left in the single matching
        /// entry is the type name, and its value is the stored string.
        /// </summary>
        private bool    GetObject   (string prefix, Dictionary<string, string> localDictionary, Dictionary<string, string> globalDictionary
                                        , out object obj)
        {
            obj = null;

            Dictionary<string, string>      subDictionary = GetSubDictionary    (localDictionary, prefix + SplitChar);
            // No matching entry means the slot does not exist, and returning false stops LoadList
            // and LoadDictionary.
            if (subDictionary.Count != 1)   return false;

            string          typeString, value;
            GetFirstKeyValue                        (subDictionary, out typeString, out value);

            // If the type name cannot be resolved, obj stays null and true is still returned, so
            // null is added for that slot.
            Type            type = Type.GetType(typeString);
            if (type != null)
                if (IsObjectTypeSimple(type)  ||  value == "")
                {
                    obj = StringToObject    (value, type);
                }
                else
                {
                    // A complex element holds a reference '#N', which is read from the global map
                    // in the same way as a property value.
                    obj = CreateObject                      (type);
                    subDictionary = GetSubDictionary        (globalDictionary, value + SplitChar);

                    LoadObject                              (obj, subDictionary, globalDictionary);
                }

            return true;
        }


        ///////////////////////////////////////////////////////////////////////////
        //  OBJECT DELETE
        //
        public virtual void     DeleteObject        (object obj)
        {
            // Removes the whole cluster the object maps to, which is shared by every object that
            // gives the same cluster name.
            string              cluster = GetClusterName            (obj);

            DeleteCluster           (cluster);
        }

        ///////////////////////////////////////////////////////////////////////////
        //  OTHER LOGIC
        //
        public string   GetClusterName      (object obj)
        {
            string              ret = "";
            // An object implementing IExtraPersistentInfo chooses its own cluster. Otherwise the
            // full type name is used, so all such instances of one type share a cluster, and null
            // gives an empty name.
            if (obj is IExtraPersistentInfo)
            {
                IExtraPersistentInfo    extraInfo = (IExtraPersistentInfo)obj;
                ret = extraInfo.ClusterName;
            }
            else if (obj != null)
            {
                ret = obj.GetType().ToString();
            }

            return ret;
        }

        public string[]     GetPropertiesToSave     (object obj)
        {
            string[]            ret = null;

            // IPersistentInfo takes precedence when an object implements both interfaces.
            if (obj is IPersistentInfo)
            {
                IPersistentInfo     persistentInfo = (IPersistentInfo)obj;
                ret = persistentInfo.PropertiesToSave;
            }
            else if (obj is Settings.IPropertiesInfo)
            {
                Settings.IPropertiesInfo    persistentInfo = (Settings.IPropertiesInfo)obj;
                Settings.CPropertyInfoCollection  properties = persistentInfo.PropertiesInfo;

                ArrayList           result = new ArrayList();
                foreach (Settings.CPropertyInfo     propertyInfo in properties.Collection)
                    result.Add(propertyInfo.Name);

                ret = (string[])result.ToArray(typeof(string));
            }
            else
            {
                ret = new string[] {};
            }

            return ret;
        }

        public void     ReadPropertiesToSave            (object to, object from)
        {
            // The property names come from from's list; each value read from from is assigned to
            // the property of the same name on to.
            string[]    properties = GetPropertiesToSave            (from);

            foreach (string propertyName in properties)
            {
                object          value = BaseClasses.Functions.GetPropertyValue          (propertyName, from);
                BaseClasses.Functions.SetPropertyValue                  (propertyName, to, value);
            }
        }

        public bool     IsObjectTypeSimple          (Type type)
        {
            // Simple types are written as one string; other types, including value types such as
            // long or decimal, take the reference path. CXpoObject and its subclasses count as
            // simple because only their ObjectId is stored.
            return (  type == typeof(bool) || type == typeof(int) || type == typeof(double) || type == typeof(string)
                    || type == typeof(DateTime) || type == typeof(TimeSpan) || type.IsEnum
                    || type == typeof(CXpoObject) || type.IsSubclassOf(typeof(CXpoObject))
                    );
        }

        public bool     IsObjectSimple              (object obj)
        {
            return (  obj == null  ||   IsObjectTypeSimple(obj.GetType())  );
        }

        public string   ObjectToString              (object obj)
        {
            string      ret = "";
            if (obj != null)
            {
                if (!IsObjectSimple(obj))       throw new ArgumentException("Can not convert this type: " + obj.GetType().ToString());

                // Enums are written by display name and read back through FromStringToEnum, so the
                // two must agree.
                if (obj is Enum)                ret = BaseClasses.CReflectionFunctions.Instance.GetEnumDisplayName((Enum)obj);
                else if (obj is CXpoObject)
                {
                    CXpoObject      xpoObject = (CXpoObject)obj;
                    ret = xpoObject.ObjectId.ToString();
                }
                else                            ret = obj.ToString();
            }

            return ret;
        }

        public object       StringToObject              (string value, Type type)
        {
            object          ret = null;

            // DateTime and TimeSpan are written with ToString and parsed here in the current
            // culture, so stored text reads back reliably only under the culture that wrote it.
            if (type == typeof(bool))                       ret = bool.Parse(value);
            else if (type == typeof(int))                           ret = int.Parse(value);
            else if (type == typeof(double))             ret = ParseDouble(value);
            else if (type == typeof(string))                        ret = value;
            else if (type == typeof(DateTime))          ret = DateTime.Parse(value);
            else if (type == typeof(TimeSpan))          ret = TimeSpan.Parse(value);
            else if (type.IsEnum)   ret = BaseClasses.CReflectionFunctions.Instance.FromStringToEnum(type, value);
            else if (type == typeof(CXpoObject) || type.IsSubclassOf(typeof(CXpoObject)))
            {
                // An empty id becomes 0, and the object is fetched as the first XpoObjects match
                // on ObjectId.
                int         id = (value == "") ? 0 : int.Parse(value);
                CriteriaOperator    filter = new BinaryOperator("ObjectId", id);

                ret =  XpoObjects.GetFirstObject(filter);
            }
            else if (value == "")       ret = null;
            else                        throw new ArgumentException("Can not convert this type: " + type.ToString());

            return ret;
        }

        public static double    ParseDouble         (string value)
        {
            // Whichever of '.' and ',' comes last is taken as the decimal mark, whatever the
            // culture: "3,5" is read as "3.5", and else as "3,5" in the current culture.
            int         n = Math.Max(value.IndexOf('.'), value.IndexOf(','));
            if (n >= 0)
            {
                // Example: '-0,25' gives n = 2, s1 '-0' and s2 '25', and the invariant parse of
                // '-0.25' returns -0.25. '1,234.5' fails there, because NumberStyles.Float admits
                // no group separator, and is retried in the current culture.
                string      s1 = value.Substring(0, n), s2 = value.Substring(n+1, value.Length - n - 1);
                double      m;

                if (double.TryParse(s1 + "." + s2, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out m))      return m;
                if (double.TryParse(s1 + "," + s2, out m))      return m;
            }

            // With neither '.' nor ',', or when both attempts fail, the text is parsed in the
            // current culture, which throws on invalid input.
            return double.Parse(value);
        }


        private CDataCollectionBase  XpoObjects
        {
            get
            {
                if (XpoObjects_ == null)    XpoObjects_ = new CDataCollectionXpo(typeof(CXpoObject));

                return XpoObjects_;
            }
        }

    }
}
