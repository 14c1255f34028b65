using System;
using System.Collections;

namespace Settings
{
    /// <summary>
    /// The values a property may take, shown as a drop-down list by the grids. A nullable list puts
    /// NullString first; choosing it stores null.
    /// </summary>
    public class CPossibleValues
    {
        #region Private fields

        private ICollection Collection_;
        private bool IsNullable_ = false;
        private CNullString NullString_ = new CNullString();

        #endregion

        public CPossibleValues()
        {
        }

        #region Properties

        public ICollection Collection
        {
            get { return Collection_; }
            set { Collection_ = value; }
        }

        /// <summary>
        /// True when there is no list or the list has no values.
        /// </summary>
        public bool IsEmpty
        {
            get { return Collection_ == null || Collection_.Count == 0; }
        }

        public bool IsNullable
        {
            get { return IsNullable_; }
            set { IsNullable_ = value; }
        }

        public CNullString NullString
        {
            get { return NullString_; }
            set { NullString_ = value; }
        }

        #endregion
    }
}
