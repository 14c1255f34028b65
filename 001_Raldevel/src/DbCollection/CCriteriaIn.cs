/*
 * Filters a field by membership in a list of values: it renders an SQL "IN (...)" clause and also
 * checks objects in memory against the same list. An empty list means "all selected", which gives
 * no SQL and accepts every object. Values are written through GetObjectKey, which turns keyed
 * objects and dictionary entries into their key and quotes strings and dates, always under the
 * en-US culture.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Threading;

namespace DbCollection
{
    public class CCriteriaIn : CCriteria
    {
        public CCriteriaIn(ICollection values, string fieldName)
            : this(values, fieldName, fieldName) { }

        /// <summary>
        /// Selected values in insertion order; duplicates are kept, and each one is written into
        /// the clause.
        /// </summary>
        private ArrayList Values_ = new ArrayList();

        public CCriteriaIn(ICollection values, string fieldName, string propertyName)
            : base(fieldName, propertyName)
        {
            if (values != null)
            {
                Values_.AddRange(values);
            }
        }

        public CCriteriaIn(string fieldName, string propertyName)
            : this((ICollection)null, fieldName, propertyName) { }

        public CCriteriaIn(string fieldName)
            : this((ICollection)null, fieldName, fieldName) { }

        public override string Sql
        {
            get
            {
                // An empty selection yields an empty string rather than "IN ()", so callers get no
                // condition at all.
                if (AllSelected)
                {
                    return "";
                }
                else
                {
                    string sql = FieldName + " IN (";

                    foreach (object obj in Values_)
                    {
                        sql += GetObjectKey(obj) + ",";
                    }

                    // Drops the trailing comma; there is at least one value here because
                    // AllSelected is false. Example: values 3 and "O'Neil" on field Name give
                    // "Name IN (3,'O''Neil')".
                    sql = sql.Substring(0, sql.Length - 1) + ")";

                    return sql;
                }
            }
        }

        public override bool Includes(object obj)
        {
            if (AllSelected) return true;

            // Compares the object itself with ArrayList.Contains, which uses Equals, not its key
            // as Sql does.
            if (Values_.Contains(obj)) return true;

            return false;
        }

        public ICollection Values
        {
            get
            {
                // Returns a shallow copy, so changes to the returned collection do not alter the
                // selection.
                return (ICollection)Values_.Clone();
            }

            set
            {
                // Replaces the whole selection; an empty collection makes AllSelected true.
                Values_.Clear();
                Values_.AddRange(value);
            }
        }

        public IList ValuesList
        {
            get
            {
                return (IList)Values_.Clone();
            }

            set
            {
                Values_.Clear();
                Values_.AddRange(value);
            }
        }

        /// <summary>
        /// Returns null when the selection is empty.
        /// </summary>
        public object GetFirstSelectedValueOrNull()
        {
            object out_ = null;
            if (Values_.Count > 0) out_ = Values_[0];
            return out_;
        }

        public void Select(params object[] values) { Select((ICollection)values); }

        public void Select(ICollection values) { Values = values; }

        public bool AllSelected
        {
            get
            {
                if (Values_.Count == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            set
            {
                // Setting false does nothing; only adding values ends the all-selected state.
                if (value)
                {
                    Values_.Clear();
                }
            }
        }

        public virtual string GetObjectKey(object obj)
        {
            string out_;
            // The culture is switched to en-US so that numbers and dates format the same way on
            // every machine, e.g. 1.5 becomes "1.5" rather than "1,5". It is restored before
            // returning.
            CultureInfo curCI = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            if (obj is IHasKey)
            {
                out_ = ToString(((IHasKey)obj).Key);
            }
            else if (obj is DictionaryEntry)
            {
                out_ = ToString(((DictionaryEntry)obj).Key);
            }
            else
            {
                out_ = ToString(obj);
            }
            Thread.CurrentThread.CurrentCulture = curCI;
            return out_;
        }

        private string ToString(object obj)
        {
            // Strings and dates are quoted, and each embedded quote is doubled for SQL; other
            // values use their plain ToString.
            if (obj is DateTime || obj is string)
            {
                return "'" + obj.ToString().Replace("'", "''") + "'";
            }
            else
            {
                return obj.ToString();
            }
        }
    }
}
