/*
 * Helps code that works with keyed collections. It finds integer keys that no object uses yet,
 * reads int keys from objects that implement IHasKey, and fetches objects by key from either a
 * plain dictionary or an IDbCollection. An object without an int key counts as
 * CNullObjects.Instance.NullId. A shared instance is created on first access to Instance, but the
 * public constructor still allows separate instances.
 */
using System.Collections;
using DraroVel;

namespace DbCollection
{
    public class CDbCollectionHelper
    {
        static CDbCollectionHelper Instance_;
        public CDbCollectionHelper() { }
        public static CDbCollectionHelper Instance
        {
            get
            {
                if (Instance_ == null)
                    Instance_ = new CDbCollectionHelper();
                return Instance_;
            }
        }

        //------------------------
        // Ключи объектов
        //------------------------
        public int GetNewIntKey(ICollection objects, int startValue, bool increaseId)
        {
            int key = startValue;
            ArrayList keys = new ArrayList(GetObjectKeys(objects));
            // Steps from startValue one at a time, up or down, until a key that no object uses is
            // found. With keys 1, 2, 3 and a start of 1 going up, the result is 4. The NullId of
            // keyless objects is in the list too, so it is skipped as well.
            while (true)
            {
                if (!keys.Contains(key)) break;
                if (increaseId) key++;
                else key--;
            }
            return key;
        }
        public int GetNewIntKey(ICollection objects)
        {
            // By default the search runs downward from -1. With -1 and -2 in use, the result is
            // -3.
            return GetNewIntKey(objects, -1, false);
        }
        public int GetObjectKey(object obj)
        {
            IHasKey objWithKey = obj as IHasKey;
            int nullId = CNullObjects.Instance.NullId;
            if (objWithKey == null)
                return nullId;

            object keyAsObject = objWithKey.Key;
            // Only a boxed int counts. A key of any other type, such as long or string, also gives
            // NullId.
            if (keyAsObject is int)
                return (int)keyAsObject;
            return nullId;
        }
        public int[] GetObjectKeys(ICollection objects)
        {
            ArrayList keys = new ArrayList();
            if (objects != null)
            {
                foreach (object obj in objects)
                {
                    int key = GetObjectKey(obj);
                    keys.Add(key);
                }
            }
            // Null or empty input gives an empty int array.
            return (int[])keys.ToArray(typeof(int));
        }
        //------------------------
        // Получение объектов
        //------------------------
        public IDictionary GetObjects(ICollection keys, object dbCollectionOrDictionary)
        {
            IDictionary objects;
            if (dbCollectionOrDictionary is IDictionary)
            {
                // Keys that are missing from the dictionary or map to null are left out, so the
                // result can hold fewer entries than keys. A key given twice that is present makes
                // Hashtable.Add throw.
                objects = new Hashtable();
                IDictionary dictionary = (IDictionary)dbCollectionOrDictionary;
                foreach (object key in keys)
                {
                    object obj = dictionary[key];
                    if (obj != null)
                        objects.Add(key, obj);
                }
            }
            else if (dbCollectionOrDictionary is IDbCollection)
            {
                IDbCollection dbCollection = (IDbCollection)dbCollectionOrDictionary;
                // The null is cast to pick the Get overload that takes a CLogItemDbCollection.
                objects = dbCollection.Get(keys, (CLogItemDbCollection)null);
            }
            else
                throw new System.ArgumentException("dbCollectionOrDictionary must be either IDbCollection or IDictionary.", "dbCollectionOrDictionary");

            return objects;
        }

    }
}
