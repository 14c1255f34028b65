using System;
using System.Collections;

namespace DbCollection
{
    /// <summary>
    /// Forward reading of the objects a query selects from a data collection
    /// (CDataCollectionBase.GetCursor). Before the first MoveNext the cursor stands before the first
    /// object.
    /// </summary>
    public abstract class CDataCursor : IEnumerator
    {
        protected CDataCursor()
        {
        }

        #region IEnumerator Members

        public abstract object Current { get; }
        public abstract bool MoveNext();
        public abstract void Reset();

        #endregion
    }
}
