/*
 * A combo box binding in which the control lists a dictionary's keys while callers read and write
 * the matching dictionary values. The base CCombo works with keys only. The Value and Values
 * overrides translate in both directions: values become keys by a linear search on the way in, and
 * keys become values by dictionary lookup on the way out. Overloads that take a plain Control
 * first wrap it through CComboFactory, and every overload ends in the constructor that passes the
 * keys to the base and then stores the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

namespace DraroVel
{
    public class CComboDictionary : CCombo
    {
        /// <summary>
        /// Defaults to no "all" entry, "&lt;All&gt;" as its caption and a sorted list.
        /// </summary>
        public CComboDictionary(CComboControl comboControl,
            IDictionary dictionary) : 
            this(comboControl, dictionary, false, "<All>")
        {
        }

        public CComboDictionary(CComboControl comboControl,
            IDictionary dictionary,
            bool allEnabled, string allString) : 
            this(comboControl, dictionary, allEnabled, allString, true)
        {
        }

        /// <summary>
        /// Dictionary_ is assigned only after the base constructor has run with dictionary.Keys.
        /// </summary>
        public CComboDictionary(CComboControl comboControl,
            IDictionary dictionary,
            bool allEnabled, string allString, bool sorted)
            : base(comboControl, dictionary.Keys, allEnabled, allString, sorted)
        {
            this.Dictionary_ = dictionary;
        }

        public CComboDictionary(Control control,
            IDictionary dictionary, 
            bool allEnabled, string allString, bool sorted) :
            this(CComboFactory.Instance.CreateComboControl(control), 
            dictionary, allEnabled, allString, sorted)
        {
        }

        public CComboDictionary(Control control,
            IDictionary dictionary) :
            this(CComboFactory.Instance.CreateComboControl(control), dictionary, 
            false, "<All>")
        {
        }

        public CComboDictionary(Control control,
            IDictionary dictionary, 
            bool allEnabled, string allString) :
            this(CComboFactory.Instance.CreateComboControl(control), dictionary, 
            allEnabled, allString, true)
        {
        }
            
        #region Properties

        public override object Value
        {
            // Selects the first entry whose value equals the given one and passes its key to the
            // base; with no match the base receives null.
            set
            {
                object key = null;
                // find key to value
                foreach (DictionaryEntry de in this.Dictionary)
                {
                    // if equal, get key
                    object val = de.Value;
                    bool IsEqual = val.Equals(value);
                    if (IsEqual)
                    {
                        key = de.Key;
                        break;
                    }
                }
                base.Value = key;
            }

            // Maps the selected key back to its dictionary value; returns null when nothing is
            // selected.
            get
            {
                object key = base.Value;

                if (key == null) return null;

                object res = this.Dictionary[key];
                return res;
            }
        }

        public override System.Collections.ICollection Values
        {
            set
            {
                ArrayList res = new ArrayList();

                // A null or empty selection is replaced by a single AllItem, which then goes
                // through the same value matching as any other item.
                if (value == null || value.Count == 0)
                {
                    value = new object[]{this.AllItem};
                }

                foreach (object val in value)
                {
                    // Every key whose value matches is added, so two keys sharing one value both
                    // become selected.
                    foreach (DictionaryEntry de in this.Dictionary)
                    {
                        object tempVal = de.Value;
                        bool IsEqual = tempVal.Equals(val);
                        if (IsEqual)
                        {
                            res.Add(de.Key);
                        }
                    }
                }
                
                base.Values = res;
            }

            // Keys from the base selection that are not in the dictionary are dropped, so the
            // result can be shorter than the base selection.
            get
            {
                System.Collections.ICollection res = base.Values;
                ArrayList gv = new ArrayList();

                foreach (object val in res)
                {
                    if (this.Dictionary.Contains(val))
                        gv.Add(this.Dictionary[val]);
                }
                return gv;
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Replaces the dictionary before the base reloads the keys, so Value and Values translate
        /// against the new dictionary from then on.
        /// </summary>
        public void Setup(System.Collections.IDictionary dictionary, 
            bool allEnabled, string allString, bool sorted)
        {
            this.Dictionary_ = dictionary;
            base.Setup(dictionary.Keys, allEnabled, allString, sorted);
        }

        public System.Collections.IDictionary Dictionary { get { return this.Dictionary_; } }

        #endregion
        #region Private fields

        private IDictionary Dictionary_;

        #endregion
    }
}
