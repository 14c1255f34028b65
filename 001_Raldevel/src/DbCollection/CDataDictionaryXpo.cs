using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DraroVel;

namespace DbCollection
{
    /// <summary>
    /// Data dictionary kept in the XPO table "Dictionary": one CDataDictionaryValueXpo row for each
    /// property of a cluster (Cluster, Property, Value). Values are stored as given; callers that
    /// may exceed CDataDictionaryValueXpo.ValueSize split them first (CDataDictionaryValueXpo.Split).
    /// </summary>
    public class CDataDictionaryXpo : CDataDictionary
    {
        #region Instance

        /// <summary>
        /// Installs this class as CDataDictionary.Instance when it is first used, as CDatabaseXpo
        /// does for CDatabase.
        /// </summary>
        static CDataDictionaryXpo()
        {
            CDataDictionary.Instance_ = new CDataDictionaryXpo();
        }

        public CDataDictionaryXpo()
        {
        }

        new public static CDataDictionaryXpo Instance
        {
            get
            {
                return (CDataDictionaryXpo)CDataDictionary.Instance;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The rows are read and written in the default session of the XPO database, the session
        /// that new CDataDictionaryValueXpo objects belong to.
        /// </summary>
        public Session Session
        {
            get { return CDatabaseXpo.Instance.DefaultSession; }
        }

        #endregion

        #region CDataDictionary Members

        /// <summary>
        /// Makes the stored cluster equal to the dictionary, in one transaction: rows of properties
        /// still present get the new value, new properties get new rows, and the rows of properties
        /// no longer present are deleted.
        /// </summary>
        public override void SaveCluster(string cluster, Dictionary<string, string> dictionary)
        {
            CDatabaseXpo.Instance.RunTransaction(Session, new CMethod(this, "DoSaveCluster", cluster, dictionary));
        }

        /// <summary>
        /// Property and value of every row of the cluster; an empty dictionary when nothing is stored.
        /// </summary>
        public override Dictionary<string, string> LoadCluster(string cluster)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            foreach (CDataDictionaryValueXpo value in GetClusterValues(cluster))
                dictionary[value.Property] = value.Value;
            return dictionary;
        }

        public override void DeleteCluster(string cluster)
        {
            CDatabaseXpo.Instance.RunTransaction(Session, new CMethod(this, "DoDeleteCluster", cluster));
        }

        #endregion

        #region Methods

        private XPCollection GetClusterValues(string cluster)
        {
            CriteriaOperator criteria = new BinaryOperator("Cluster", cluster);
            XPCollection values = new XPCollection(Session, typeof(CDataDictionaryValueXpo), criteria);
            return values;
        }

        private void DoSaveCluster(string cluster, Dictionary<string, string> dictionary)
        {
            Dictionary<string, CDataDictionaryValueXpo> stored = new Dictionary<string, CDataDictionaryValueXpo>();
            ArrayList toDelete = new ArrayList();
            foreach (CDataDictionaryValueXpo value in GetClusterValues(cluster))
            {
                // A property stored twice keeps its first row; the others go.
                if (stored.ContainsKey(value.Property) || !dictionary.ContainsKey(value.Property))
                    toDelete.Add(value);
                else
                    stored.Add(value.Property, value);
            }

            foreach (KeyValuePair<string, string> pair in dictionary)
            {
                CDataDictionaryValueXpo value;
                if (stored.TryGetValue(pair.Key, out value))
                {
                    if (value.Value == pair.Value)
                        continue;
                    value.Value = pair.Value;
                }
                else
                    value = new CDataDictionaryValueXpo(cluster, pair.Key, pair.Value);
                Session.Save(value);
            }

            if (toDelete.Count > 0)
                Session.Delete(toDelete);
        }

        private void DoDeleteCluster(string cluster)
        {
            ArrayList toDelete = new ArrayList(GetClusterValues(cluster));
            if (toDelete.Count > 0)
                Session.Delete(toDelete);
        }

        #endregion
    }
}
