using System;
using System.Collections;
using System.Windows.Forms;

using DbObjects;
using DbCollection;
using DraroVel;
using DraroVel.Table;
using BaseClasses;

namespace Raldevel.MarketData
{
	/// <summary>
	/// Grid collection that keeps a private copy of the bound objects plus a unit of work holding
	/// pending additions, changes and removals, so edits can be shown and restored without touching
	/// the source container.
	/// </summary>
	public class CDynamicTableCollection: CTableCollection
	{
		private CUnitOfWork Unit_;
		private ArrayList CollectionWrapper_;
		
		public CDynamicTableCollection(C1.Win.C1FlexGrid.C1FlexGrid flexGrid, CTableMap tableMap):
			base(flexGrid, tableMap)
		{
		}

		public CDynamicTableCollection(C1.Win.C1FlexGrid.C1FlexGrid flexGrid, IPropertiesInfo info):
			base(flexGrid, info)
		{
		}

		/// <summary>
		/// The unit of work is created lazily and always has CompareKeys set, including one
		/// assigned from outside, so pending objects are matched by key rather than by reference.
		/// </summary>
		public CUnitOfWork UnitOfWork
		{	
			get 
			{
				if (Unit_ == null) 
				{
					Unit_ = new CUnitOfWork();
					Unit_.CompareKeys = true;
				}
				return Unit_;
			}
			set
			{
				Unit_ = value;
				if (!Unit_.CompareKeys) Unit_.CompareKeys = true;
			}
		}

		public override ICollection Collection
		{
			get
			{
				return CollectionWrapper_;
			}
			set 
			{
				// The base keeps the original collection; rows are drawn from the copy made below,
				// so removals here never change the caller's container.
				base.Collection = value;
				// create a wrapper for the object's collection
				// in order to avoid modifying the main object's container
				CollectionWrapper_ = new ArrayList(value);
				// A new collection discards all pending edits, which refer to the old objects.
				UnitOfWork.Clear();
			}
		}

		/// <summary>
		/// The state argument is not passed on; rows for every state are built by the
		/// single-argument overload.
		/// </summary>
		protected virtual CRow CreateRow(object obj, enmStates state)
		{
			// avoid polymorphism
			return CreateRow(obj);
		}

		/// <summary>
		/// Unchanged objects are drawn first, then added, removed and changed ones, so pending
		/// edits always appear after the stored rows.
		/// </summary>
		protected override void RedrawRows()
		{
			ClearRows();
			ArrayList rows = new ArrayList();
			CRow row;
			
			foreach (object obj in CollectionWrapper_)
			{
				row = CreateRow(obj, enmStates.None);
				if (row != null) rows.Add(row);
			}
			
			foreach (object obj in UnitOfWork.AddedObjects)
			{
				row = CreateRow(obj, enmStates.Added);
				if (row != null) rows.Add(row);
			}
			
			foreach (object obj in UnitOfWork.RemovedObjects)
			{
				row = CreateRow(obj, enmStates.Removed);
				if (row != null) rows.Add(row);
			}

			foreach (object obj in UnitOfWork.UpdatedObjects)
			{
				row = CreateRow(obj, enmStates.Changed);
				if (row != null) rows.Add(row);
			}

			if (rows.Count > 0) AddRows(rows);

		}
	
		public virtual void AddObjectEx(object obj)
		{			
			// first simulate Collection as List
			if (CollectionWrapper_ == null) CollectionWrapper_ = new ArrayList();
			
			// check in the Collection
			int pos = CollectionWrapper_.IndexOf(obj);
						
			// check if object is in the Collection
			if (pos != -1)
			{
				// it is, then check if it is in UnitOfWork
				if (UnitOfWork.IsAddedObject(obj) || UnitOfWork.IsUpdatedObject(obj) || UnitOfWork.IsRemovedObject(obj))
				{
					// An object already pending in any state is recorded as an update, not as a
					// second addition.
					UnitOfWork.Update(obj);
				}
				else
					UnitOfWork.Add(obj);
			}
			else
			{
				// it is not, then check if it is in Unitofwork
				IHasKey objHasKey = (IHasKey)obj;
				IReadable inUnit = null;
				// Pending objects are matched by key, so an edited copy with the same key is
				// merged into the existing entry.
				foreach (IHasKey obj1 in UnitOfWork.AddedUpdatedRemovedObjects)
				{
                    if (obj1.Key.Equals(objHasKey.Key))
					{
						inUnit = obj1 as IReadable;
                        break;
					}
				}

				// it is not in Unit, then add to Unit
				// and remove from Collection
				if (inUnit == null)
				{
					UnitOfWork.Add(obj);
					// The object moves from the plain rows to the pending additions so it is drawn
					// only once.
					CollectionWrapper_.Remove(obj);
				}
				else
				{
					// it is in Unit, read it and do not touch
					inUnit.Read(obj);
				}
			}

			// Validation runs after every change, before the rows are redrawn.
			UnitOfWork.ValidateCollections();
			RedrawAll();
		}

		public virtual void RemoveObjectEx(object obj)
		{
			RemoveObjectEx(new object[]{obj});
		}

		public virtual void RemoveObjectEx(ICollection objs)
		{
			foreach (object obj in objs)
			{
				if (CollectionWrapper_ != null && CollectionWrapper_.Contains(obj))
					CollectionWrapper_.Remove(obj);

				// The whole argument collection is passed on each pass, so the same objects are
				// given to the unit of work once per element.
				UnitOfWork.Remove(objs);
			}
			UnitOfWork.ValidateCollections();
			RedrawAll();
		}

		public virtual void ChangeObjectEx(object obj)
		{
			bool redrawRows = true;

			// first check if it is in Collection
			// then check by Key and remove from Collection if it finds
			bool objectInCollection = false;

			// must not find object by reference - objs in the collection  must 
			// not match
			if (CollectionWrapper_ != null)
			{
                IHasKey objWithKey = obj as IHasKey;
				// Matching is by key when both sides have one, otherwise by Equals; only the first
				// match is removed.
				for (int i = CollectionWrapper_.Count - 1; i >= 0; i--)
				{
					object element = CollectionWrapper_[i];
					bool objectsAreEqual = false;
					if (objWithKey != null && element is IHasKey)
                    {
                        objectsAreEqual = Object.Equals(objWithKey.Key, ((IHasKey)element).Key);
                    }
					else
						objectsAreEqual = Object.Equals(obj, element);

					if (objectsAreEqual)
					{
						CollectionWrapper_.RemoveAt(i);
						objectInCollection = true;
						break;
					}
				}
			}

			// An object that is neither in the copy nor already updated needs a full redraw; one
			// already shown as changed only needs its own row refreshed.
			if (!objectInCollection) redrawRows = !UnitOfWork.IsUpdatedObject(obj);
			
			// now find if object is in UnitOfWork
			IHasKey objHasKey = (IHasKey)obj;
			IReadable inUnit = null;
			foreach (IHasKey obj1 in UnitOfWork.AddedUpdatedRemovedObjects)
			{
                if (obj1.Key.Equals(objHasKey.Key))
				{
					inUnit = obj1 as IReadable;
					break;
				}
			}
						
			// if it is not, add to Unit
			if (inUnit == null)
			{
				// An object not yet pending is recorded as an update.
				UnitOfWork.Update(obj);
				UnitOfWork.ValidateCollections();
			}
			else
			{
				// it is in Unit, read obj and leave it as is
				inUnit.Read(obj);
			}

			if (redrawRows)
				RedrawAll();
			else
			{
				// Only reached when the object is already drawn as a changed row.
				CRow row = GetRow(obj);
				row.Redraw();
			}
		}

		public void Restore(object obj)
		{
			Restore(new object[]{obj});
		}

	    /// <summary>
	    /// The unit of work is rebuilt: added and updated objects are kept, and removed objects
	    /// listed in the argument go back to the plain rows.
	    /// </summary>
	    public void Restore(IList Restored)
        {
			// copy Added and Updated Objects to the new collection
			CUnitOfWork unit = new CUnitOfWork();
			unit.CompareKeys = true;
			object obj;
			foreach (object unitObj in UnitOfWork.AddedObjects)
			{
				obj = unitObj;
				unit.Add(obj);
			}

			foreach (object unitObj in UnitOfWork.UpdatedObjects)
			{
				obj = unitObj;
				unit.Update(obj);
			}
					
			foreach (object unitObj in UnitOfWork.RemovedObjects)
			{
				obj = unitObj;
				// Membership uses Contains, i.e. Equals on the removed objects, not key
				// comparison.
				if (!Restored.Contains(obj))
					unit.Remove(obj);
				else
					CollectionWrapper_.Add(obj);
			}
			
			// The field is set directly; CompareKeys was already set on this unit when it was
			// created.
			Unit_ = unit;
			RedrawAll();
        }
	}
}
