/*
 * Records pending changes to objects in three hashtables: added, updated and removed. Entries are
 * keyed by the object itself, or by its IHasKey.Key when CompareKeys is set. Remove and Update
 * check the added set first, so an object added and then removed leaves no entry, and Update on an
 * added object does nothing. ValidateCollections prunes overlaps that other call orders leave, and
 * the collection properties expose what is pending.
 */
using System;
using System.Collections;

namespace DbCollection
{
  public class CUnitOfWork
  {
    Hashtable AddedObjects_   = new Hashtable();
    Hashtable UpdatedObjects_ = new Hashtable();
    Hashtable RemovedObjects_ = new Hashtable();
    /// <summary>
    /// Switching this after entries exist leaves them keyed the other way, so later lookups in the
    /// new mode miss them.
    /// </summary>
    bool CompareKeys_ = false;

    public CUnitOfWork()
    {
    }

    public ICollection AddedObjects
    {
      get { return AddedObjects_.Values; }
    }

    public ICollection UpdatedObjects
    {
      get { return UpdatedObjects_.Values; }
    }

    public ICollection RemovedObjects
    {
      get { return RemovedObjects_.Values; }
    }

    /// <summary>
    /// Builds a new list on each read: added, then updated, then removed. An object held in two
    /// sets appears twice.
    /// </summary>
    public ICollection AddedUpdatedRemovedObjects
    {
      get 
      { 
        ArrayList addedUpdatedRemovedObjects = new ArrayList();

        addedUpdatedRemovedObjects.AddRange(AddedObjects);
        addedUpdatedRemovedObjects.AddRange(UpdatedObjects);
        addedUpdatedRemovedObjects.AddRange(RemovedObjects);

        return addedUpdatedRemovedObjects;
      }
    }

    /// <summary>
    /// Searches values, not keys, so it works in either key mode at the cost of a scan of the
    /// table.
    /// </summary>
    public bool IsAddedObject(object obj)
    {
      return AddedObjects_.ContainsValue(obj);
    }

    public bool IsUpdatedObject(object obj)
    {
      return UpdatedObjects_.ContainsValue(obj);
    }

    public bool IsRemovedObject(object obj)
    {
      return RemovedObjects_.ContainsValue(obj);
    }

    /// <summary>
    /// Keys are gathered first and removed afterwards because a Hashtable cannot change while it is
    /// enumerated. Updated entries also present in removed or added are dropped, then added entries
    /// also present in removed.
    /// </summary>
    public void ValidateCollections()
    {
      ArrayList validatedList = new ArrayList();

      foreach (DictionaryEntry entry in UpdatedObjects_)
      {
        if (RemovedObjects_.Contains(entry.Key))
        {
          validatedList.Add(entry.Key);
        }
        else if (AddedObjects_.Contains(entry.Key))
        {
          validatedList.Add(entry.Key);
        }
      }

      foreach (object key in validatedList)
      {
        UpdatedObjects_.Remove(key);
      }

      validatedList.Clear();

      foreach (DictionaryEntry entry in AddedObjects_)
      {
        if (RemovedObjects_.Contains(entry.Key))
        {
          validatedList.Add(entry.Key);
        }
      }

      foreach (object key in validatedList)
      {
        AddedObjects_.Remove(key);
      }
    }

    /// <summary>
    /// Added is tested before Removed and Updated, so an object in several sets reports the first
    /// match; an object in none gets an empty string.
    /// </summary>
    public string GetObjectStatus(object obj)
    {
      string status;

      if (IsAddedObject(obj))
        status = "Added";
      else if (IsRemovedObject(obj))
        status = "Removed";
      else if (IsUpdatedObject(obj))
        status = "Updated";
      else
        status = "";

      return status;
    }

    public void Clear()
    {
      AddedObjects_.Clear();
      UpdatedObjects_.Clear();
      RemovedObjects_.Clear();
    }

    public void Add(object obj)
    {
      if (CompareKeys_)
      {
        object key = ((IHasKey)obj).Key;
        
        if (!AddedObjects_.Contains(key))
        {
          AddedObjects_.Add(key, obj);
        }
      }
      else
      {
        if (!AddedObjects_.Contains(obj))
        {
          AddedObjects_.Add(obj, obj);
        }
      }
    }

    public void Remove(object obj)
    {
      if (CompareKeys_)
      {
        object key = ((IHasKey)obj).Key;

        // An object still pending addition is only dropped from the added set and is not recorded
        // as removed. Otherwise any pending update is discarded in favour of the removal.
        if (AddedObjects_.Contains(key))
        {
          AddedObjects_.Remove(key);
        }
        else
        {
          if (UpdatedObjects_.Contains(key))
          {
            UpdatedObjects_.Remove(key);
          }

          if (!RemovedObjects_.Contains(key))
          {
            RemovedObjects_.Add(key, obj);
          }
        }
      }
      else
      {
        if (AddedObjects_.Contains(obj))
        {
          AddedObjects_.Remove(obj);
        }
        else
        {
          if (UpdatedObjects_.Contains(obj))
          {
            UpdatedObjects_.Remove(obj);
          }

          if (!RemovedObjects_.Contains(obj))
          {
            RemovedObjects_.Add(obj, obj);
          }
        }
      }
    }

    public void Remove(ICollection objects)
    {
        foreach(object obj in objects)
        {
            Remove(obj);
        }
    }

    public void Update(object obj)
    {
      if (CompareKeys_)
      {
        object key = ((IHasKey)obj).Key;

        // Updates to an object pending addition are ignored, since the added entry already holds
        // it.
        if (AddedObjects_.Contains(key))
        {
          return;
        }

        if (!UpdatedObjects_.Contains(key))
        {
          UpdatedObjects_.Add(key, obj);
        }
      }
      else
      {
        if (AddedObjects_.Contains(obj))
        {
          return;
        }

        if (!UpdatedObjects_.Contains(obj))
        {
          UpdatedObjects_.Add(obj, obj);
        }
      }
    }

    public bool CompareKeys
    {
      get { return CompareKeys_; }
      set { CompareKeys_ = value; }
    }

    /// <summary>
    /// Gives the keys -1, -2, ... to added objects whose key is short, int or long, in the added
    /// table's enumeration order, and skips other key types. The table's own keys are left
    /// unchanged.
    /// </summary>
    public void SetIdentityInAddedObjects()
    {
      // В Access-е для объектов содержащих identity поля пишутся отрицательные ключи, временное решение
      int key = -1;

      foreach (object obj in AddedObjects)
      {
        IHasKey hasKey = obj as IHasKey;

        if (hasKey != null)
        {
          Object keyObject = hasKey.Key;

          if ((keyObject is short) || (keyObject is int) || (keyObject is long))
            hasKey.Key = key--;
        }
      }
    }
  }
}
