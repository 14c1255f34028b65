using System;
using System.Collections.Generic;
using System.Text;

namespace BaseClasses
{
    /// <summary>
    /// String helpers shared by the reflection functions and the attributes.
    /// </summary>
    public class CStringFunctions
    {
        #region Private fields

        private static CStringFunctions Instance_;

        #endregion

        public CStringFunctions()
        {
        }

        #region Properties

        public static CStringFunctions Instance
        {
            get
            {
                if (Instance_ == null)
                    Instance_ = new CStringFunctions();
                return Instance_;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Turns null into an empty string; any other string is returned as it is.
        /// </summary>
        public string NZ(string value)
        {
            return value == null ? string.Empty : value;
        }

        /// <summary>
        /// One row for each entry: the key, the columns delimiter, the value, then the rows delimiter.
        /// A null value gives an empty column.
        /// </summary>
        public string DictionaryToText<TKey, TValue>(IDictionary<TKey, TValue> dictionary,
            string columnsDelimiter, string rowsDelimiter)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<TKey, TValue> pair in dictionary)
            {
                sb.Append(pair.Key);
                sb.Append(columnsDelimiter);
                if (pair.Value != null)
                    sb.Append(pair.Value);
                sb.Append(rowsDelimiter);
            }
            return sb.ToString();
        }

        #endregion
    }
}
