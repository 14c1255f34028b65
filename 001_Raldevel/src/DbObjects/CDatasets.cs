/*
 * Holds datasets in a hashtable keyed by dataset id and offers lookup by id or by name. Name
 * lookup scans the sorted collection of values and hands the matches to a shared helper that picks
 * one element, with two flags deciding whether no match or several matches throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DbObjects
{
    public class CDatasets
    {
        IDictionary Dictionary_ = new Hashtable();
        public CDatasets()
        {
        }

        /// <summary>
        /// The setter copies the given dictionary into a new Hashtable and ignores null, so later
        /// changes to the passed dictionary are not seen here.
        /// </summary>
        public IDictionary Dictionary { get { return Dictionary_; } set { if (value != null) Dictionary_ = new Hashtable(value); } }
        /// <summary>
        /// Returns null when the id is absent or the stored value is not a CDataset.
        /// </summary>
        public CDataset this[int datasetId] { get { return Dictionary[datasetId] as CDataset; } }

        public ICollection Collection
        {
            get
            {
                // ArrayList.Sort with the default comparer needs the values to be mutually
                // comparable, otherwise it throws InvalidOperationException.
                ArrayList o = new ArrayList(Dictionary.Values);
                o.Sort();

                return o;
            }
        }
        
        public CDataset GetDatasetByName(string name, bool throwExceptionIfNotFound, bool throwExceptionIfMoreThanOneObjectFound)
        {
            List<CDataset> collectionTyped = GetDatasetsListByName(name);
            CDataset o = BaseClasses.Functions.GetOneElementFromCollection<CDataset>(collectionTyped, throwExceptionIfNotFound
                , string.Format("No dataset with name '{0}' was found.", name)
                , throwExceptionIfMoreThanOneObjectFound
                , string.Format("There are {0} datasets with name '{1}'.", collectionTyped.Count, name));

            return o;
        }

        /// <summary>
        /// Strict form that passes true for both the not-found and the more-than-one flags.
        /// </summary>
        public CDataset GetDatasetByName(string name)
        {
            CDataset o = GetDatasetByName(name, true, true);
            return o;
        }

        List<CDataset> GetDatasetsListByName(string name)
        {
            List<CDataset> o = new List<CDataset>();

            foreach (CDataset i in this.Collection)
            {
                if (i.Name == name)
                    o.Add(i);
            }

            return o;
        }
    }
}
