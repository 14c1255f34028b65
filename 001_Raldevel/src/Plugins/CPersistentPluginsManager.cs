/*
 * Keeps the plugin assembly paths in two forms that are converted lazily into each other.
 * AssemblyPathList holds whole paths, and SplittedAssemblyPathList holds, for each path, the
 * number of its pieces followed by the pieces produced by CDataDictionaryValueXpo.Split.
 * PropertiesToSave names only the split form, IsLoadedList and FirstLoad, so the whole-path list
 * is derived from the split form on first read. Each list is built once, on first read, from
 * whatever the other backing field holds at that moment.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using BaseClasses;
using DbCollection;

namespace Plugins
{
    public class CPersistentPluginsManager : IPersistentInfo
    {
        private ArrayList SplittedAssemblyPathList_;
        private ArrayList AssemblyPathList_;

        private ArrayList IsLoadedList_;

        private bool FirstLoad_ = true;

        public CPersistentPluginsManager()
        {
        }

        ///<link>SplittedAssemblyPathList_</link>
        public IList SplittedAssemblyPathList
        {
            get
            {
                if (SplittedAssemblyPathList_ == null)
                {
                    SplittedAssemblyPathList_ = new ArrayList();

                    // It reads the other list only if that list's field is already set; that
                    // getter then returns its field directly, so the two getters never call each
                    // other in a loop.
                    if (AssemblyPathList_ != null)
                    {
                        foreach (string path in AssemblyPathList)
                        {
                            List<string> tuple = CDataDictionaryValueXpo.Split(path);
                            // Example: a path split into "p1" and "p2" is stored as 2, "p1", "p2".
                            SplittedAssemblyPathList_.Add(tuple.Count);
                            SplittedAssemblyPathList_.AddRange(tuple);
                        }
                    }
                }

                return SplittedAssemblyPathList_;
            }
        }

        ///<linkfrom>SplittedAssemblyPathList</linkfrom>
        public IList AssemblyPathList
        {
            get
            {
                if (AssemblyPathList_ == null)
                {
                    AssemblyPathList_ = new ArrayList();

                    if (SplittedAssemblyPathList_ != null)
                    {
                        string path = null;

                        foreach (object element in SplittedAssemblyPathList)
                        {
                            // An int marks the start of a new path, and the count itself is not
                            // used. The pieces that follow are concatenated, so 2, "p1", "p2"
                            // becomes "p1p2".
                            if (element is int)
                            {
                                if (path != null) AssemblyPathList_.Add(path);

                                path = "";
                            }
                            else if (element is string)
                            {
                                path += (string)element;
                            }
                        }

                        // Adds the last path, which no following int closes; an empty split list
                        // gives no paths.
                        if (path != null) AssemblyPathList_.Add(path);
                    }
                }

                return AssemblyPathList_;
            }
        }

        ///<link>IsLoadedList_</link>
        public IList IsLoadedList
        {
            get
            {
                if (IsLoadedList_ == null) IsLoadedList_ = new ArrayList();
                return IsLoadedList_;
            }
        }

        /// <summary>
        /// Defaults to true.
        /// </summary>
        public bool FirstLoad { get { return FirstLoad_; } set { FirstLoad_ = value; } }

        public string[] PropertiesToSave
        {
            get
            {
                string[] out_ = new string[] { "SplittedAssemblyPathList", "IsLoadedList", "FirstLoad" };
                return out_;
            }
        }
    }
}
