/*
 * Stores one cluster/property/value triple through XPO as a row of the Dictionary table, with each
 * column limited to ValueSize characters. Key joins cluster and property through GetKey, and Split
 * cuts long text into pieces no longer than ValueSize.
 */
using System.Collections.Generic;
using DevExpress.Xpo;


namespace DbCollection
{
    /// <summary>
    /// Значение словаря данных.
    /// </summary>
    [DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclared)]
    [Persistent("Dictionary")]
    public class CDataDictionaryValueXpo : CXpoObject, IDataDictionaryValue, IHasKey
    {
        public const int ValueSize = 100;

        [Size(ValueSize)]
        [Persistent("Cluster")]
        private string Cluster_ = "";
        [Size(ValueSize)]
        [Persistent("Property")]
        private string Property_ = "";
        [Size(ValueSize)]
        [Persistent("Value")]
        private string Value_ = "";


        /// <summary>
        /// This constructor and the three-argument one call no base constructor with a session.
        /// </summary>
        public CDataDictionaryValueXpo(string cluster, string property)
        {
            Cluster_ = cluster;
            Property_ = property;
        }
        /// <summary>
        /// The value goes through the Value property after the two-argument constructor has set
        /// cluster and property.
        /// </summary>
        public CDataDictionaryValueXpo(string cluster, string property, string value)
            : this(cluster, property)
        {
            Value = value;
        }
        public CDataDictionaryValueXpo(Session session)
            : base(session)
        {
        }

        [PersistentAlias("Cluster_")]
        public string Cluster
        {
            get { return Cluster_; }
        }
        public string Property
        {
            get { return Property_; }
        }
        public string Value
        {
            get { return Value_; }
            set { Value_ = value; }
        }

        #region IDataDictionaryValue Members

        #region IHasKey Members

        public override object Key
        {
            get { return GetKey(Cluster, Property); }
        }

        #endregion
        #endregion

        /// <summary>
        /// For example, cluster "A" and property "B" give the key "A.B".
        /// </summary>
        public static string GetKey(string cluster, string property)
        {
            return cluster + "." + property;
        }

        /// <summary>
        /// Each loop pass peels off the first ValueSize characters. A 250-character string yields
        /// pieces of 100, 100 and 50. Exactly 100 characters, or an empty string, yields one piece.
        /// A null argument throws when Length is read.
        /// </summary>
        public static List<string> Split(string value)
        {
            List<string> list = new List<string>();
            for (; value.Length > ValueSize; value = value.Substring(ValueSize, value.Length - ValueSize))
            {
                list.Add(value.Substring(0, ValueSize));
            }
            list.Add(value);

            return list;
        }
    }
}
