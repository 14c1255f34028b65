/*
 * CTraders keeps traders in a Hashtable keyed by trader id. The indexer returns null for a missing
 * id or a non-CTrader value. Collection returns the values sorted by CTrader.CompareTo.
 */
using System;
using System.Collections;

namespace DbObjects
{
	public class CTraders
	{
    private IDictionary Dictionary_ = new Hashtable();
		public CTraders()
		{
		}

    public IDictionary Dictionary
    {
      get
      {
        return Dictionary_;
      }
      set
      {
        // The setter copies the given dictionary into a new Hashtable, and a null value leaves the
        // current one unchanged.
        if (value != null) 
          Dictionary_ = new Hashtable(value);
      }
    }

    public CTrader this[int traderId] 
    {
      get 
      {
        return Dictionary[traderId] as CTrader;
      }
    }

    public ICollection Collection 
    {
      get
      {
        ArrayList list = new ArrayList(Dictionary.Values);
        list.Sort();
        return list;
      }
    }
	}
}
