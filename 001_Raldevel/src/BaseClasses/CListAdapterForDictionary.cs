/*
 * Exposes a non-generic IDictionary as an IList whose items are the dictionary's values, for code
 * that expects a list. A position is turned into a key by taking that key's place in the
 * dictionary's Keys enumeration. A value is turned into a key through IHasKey, or else by
 * searching for an entry holding that value. Reads, removals and counts go straight to the wrapped
 * dictionary, and the adapter keeps no state of its own. The ICollectionExtended members report
 * whether an object may be added or removed and return null by default for creating objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using DbCollection;

namespace BaseClasses
{
    public class CListAdapterForDictionary : IList, ICollectionExtended
    {
        /// <summary>
        /// Wrapped dictionary; all list operations read and change it directly.
        /// </summary>
        private IDictionary Dictionary_ = null;

        public CListAdapterForDictionary(IDictionary dictionary)
        {
            Dictionary_ = dictionary;
        }

        public IDictionary Dictionary
        {
            get { return Dictionary_; }
        }

        public bool IsReadOnly
        {
            get { return Dictionary.IsReadOnly; }
        }

        /// <summary>
        /// Get and set both look up the key at the position first, so the setter replaces an
        /// existing entry's value and never adds a new entry.
        /// </summary>
        public object this[int index]
        {
            get 
            {
                var key = GetKeyByIndex(index);
                var value = Dictionary[key];
                return value; 
            }
            set
            {
                var key = GetKeyByIndex(index);
                Dictionary[key] = value;
            }
        }
        public void RemoveAt(int index)
        {
            var key = GetKeyByIndex(index);
            Dictionary.Remove(key);
        }
        /// <summary>
        /// The index is ignored and the value goes through Add, so where it ends up depends on the
        /// dictionary's own ordering.
        /// </summary>
        public void Insert(int index, object value)
        {
            Add(value);
        }
        public void Remove(object value)
        {
            var key = GetObjectKey(value);
            if (key != null)
                Dictionary.Remove(key);
        }
        public bool Contains(object value)
        {
            bool result = false;
            var key = GetObjectKey(value);
            if (key != null)
                result = Dictionary.Contains(key);

            return result;
        }
        public void Clear()
        {
            Dictionary.Clear();
        }
        /// <summary>
        /// Walks Values in enumeration order and returns the first position whose item equals the
        /// value, or -1 when none does.
        /// </summary>
        public int IndexOf(object value)
        {
            int index = 0;
            foreach (var item in Dictionary.Values)
            {
                if (Equals(item, value))
                    return index;
                index++;
            }

            return -1;
        }
        /// <summary>
        /// A value with no resolvable key is skipped without an error. The return value is always
        /// 0, not the real position of the new item.
        /// </summary>
        public int Add(object value)
        {
            var key = GetObjectKey(value);
            if (key != null)
                Dictionary.Add(key, value);

            return 0;
        }
        public bool IsFixedSize
        {
            get { return Dictionary.IsFixedSize; }
        }

        public bool IsSynchronized
        {
            get { return Dictionary.IsSynchronized; }
        }
        public int Count
        {
            get { return Dictionary.Count; }
        }
        public void CopyTo(Array array, int index)
        {
            Dictionary.Values.CopyTo(array, index);
        }
        public object SyncRoot
        {
            get { return Dictionary.SyncRoot; }
        }
        public IEnumerator GetEnumerator()
        {
            return Dictionary.Values.GetEnumerator();
        }

        /// <summary>
        /// Copies all keys into a new ArrayList on every call, so each indexed access is linear in
        /// Count; an index outside 0..Count-1 throws from the ArrayList indexer.
        /// </summary>
        protected object GetKeyByIndex(int index)
        {
            var list = new ArrayList(Dictionary.Keys);
            object key = list[index];

            return key;
        }
        /// <summary>
        /// IHasKey supplies the key directly. Otherwise the key is found only when the object is
        /// already stored as a value, and the result is null when it is not.
        /// </summary>
        protected virtual object GetObjectKey(object obj)
        {
            object key = null;

            IHasKey hasKey = obj as IHasKey;
            if (hasKey != null)
                key = hasKey.Key;
            else
                foreach (DictionaryEntry entry in Dictionary)
                {
                    if (entry.Value.Equals(obj))
                    {
                        key = entry.Key;
                        break;
                    }
                }

            return key;
        }

        /// <summary>
        /// For an object without IHasKey, a key is found only when the object is already stored, so
        /// CanAdd returns false for such objects.
        /// </summary>
        public virtual bool CanAdd(object obj)
        {
            bool result = true;

            var key = GetObjectKey(obj);
            // When no key is found, the object cannot be added.
            if (key == null || Dictionary.Contains(key))
                result = false;

            return result;
        }
        public virtual bool CanRemove(object obj)
        {
            return Contains(obj);
        }

        public virtual System.Collections.ICollection ObjectTypes
        {
            get { return null; }
        }
        public virtual object CreateObject(object objectType)
        {
            return null;
        }
    }
}
