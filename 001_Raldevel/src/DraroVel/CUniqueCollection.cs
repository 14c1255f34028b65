/*
 * Checks whether a collection holds duplicates and builds a copy without them, both by loading the
 * items into a Hashtable whose equality test is the supplied comparer. A shared instance is
 * created through Instance, but the public constructor also allows separate ones.
 */
using System;
using System.Collections;
#pragma warning disable 1591
namespace DraroVel
{
    public class CUniqueCollection
    {
        private static CUniqueCollection Instance_;

        public CUniqueCollection()
        {
        }

        public static CUniqueCollection Instance
        {
            get
            {
                if (Instance_ == null) Instance_ = new CUniqueCollection();
                return Instance_;
            }
        }

        public bool IsUniqueCollection(ICollection collection, IComparer comparer)
        {
            bool result = true;
            // Items are hashed with their own GetHashCode, and the comparer only decides equality,
            // so items it calls equal must also hash alike to be seen as duplicates. A null item
            // throws.
            Hashtable HashTable = new Hashtable(null, comparer);

            foreach (Object Object in collection)
            {
                if (HashTable.Contains(Object))
                {
                    result = false;

                    break;
                }
                HashTable.Add(Object, null);
            }

            return result;
        }

        public ICollection CreateUniqueCollection(ICollection collection, IComparer comparer)
        {
            Hashtable HashTable = new Hashtable(null, comparer);

            foreach (Object Object in collection)
            {
                if (!HashTable.Contains(Object)) HashTable.Add(Object, null);
            }

            // Returns the table's key view, which keeps the first of each group of equal items in
            // no set order.
            return HashTable.Keys;
        }
    }
}
