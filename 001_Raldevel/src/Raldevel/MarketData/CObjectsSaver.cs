/*
 * Keeps a list of objects that raise a Changed event and writes each one to an IDataSourceSave
 * when it is added and again every time it reports a change. AddObject subscribes Object_Changed
 * to the object's event, and that handler, like AddObject itself, goes through the virtual
 * ObjectWasUpdated to Save. A data source must be set before the first AddObject or change event,
 * or Save throws. RemoveObject, ClearObjects and Dispose unsubscribe the handler so the saver
 * stops reacting.
 */
using System;
using System.Collections;

namespace Raldevel.MarketData
{
    public class CObjectsSaver : IDisposable
    {

        // Data source
        private IDataSourceSave DataSource_;

        // List of objects
        private ArrayList InnerArray_;



        #region Constructors, destructors

        /// <summary>
        /// Leaves the data source null, so it must be assigned through DataSource before any object
        /// is added.
        /// </summary>
        public CObjectsSaver()
            : this(null)
        {
        }  // ctor


        public CObjectsSaver(IDataSourceSave dataSource)
        {
            // Set the source
            DataSource_ = dataSource;


            // Initialize inner array
            this.InnerArray_ = new ArrayList();
        }  // ctor


        ~CObjectsSaver()
        {
            // Passes false so the finalizer does not touch the list or the events of other
            // objects.
            Dispose(false);
        } // ~CObjectsSaver


        #endregion  // Constructors, destructors



        #region Properties

        public IDataSourceSave DataSource
        {
            get { return DataSource_; }
            set { DataSource_ = value; }
        }  // DataSource

        #endregion  // Properties



        #region Object saving

        public void Save(object obj)
        {
            // Saving without a source fails here rather than on a null reference inside
            // SaveObject.
            if( this.DataSource == null )
                throw new InvalidOperationException( "Data source is not initialized." );


            // Save
            this.DataSource.SaveObject( obj );
        } // Save


        /// <summary>
        /// Overriding this changes behaviour both on registration and on every later change, since
        /// both paths end here.
        /// </summary>
        public virtual void ObjectWasUpdated(object obj)
        {
            Save(obj);
        } // ObjectWasUpdated


        #endregion  // Object saving



        #region Register/unregister objects

        public void AddObject(object obj)
        {
            // A duplicate is ignored by the Contains check, and an object without IHasChangedEvent
            // throws before it is subscribed or stored.
            if (obj == null)
                throw new ArgumentNullException("obj");


            // Add to array
            if (!this.InnerArray_.Contains(obj))
            {
                // Try to cast to changed event
                BaseClasses.IHasChangedEvent o = obj as BaseClasses.IHasChangedEvent;
                if (o == null)
                    throw new InvalidOperationException("Argument 'obj' not implement interface IHasChangedEvent.");
                    

                // Register to notification changing
                o.Changed += new EventHandler(Object_Changed);


                // Store
                this.InnerArray_.Add(obj);


                // Save
                ObjectWasUpdated(obj);
            }
        } // AddObject


        public void RemoveObject(object obj)
        {
            // Remove
            if (this.InnerArray_.Contains(obj))
            {
                // Remove
                this.InnerArray_.Remove(obj);


                // Unregister notification
                BaseClasses.IHasChangedEvent o = (BaseClasses.IHasChangedEvent) obj;
                // A new delegate for the same target and method compares equal, so this removes
                // the handler added in AddObject.
                o.Changed -= new EventHandler(this.Object_Changed);                
            }
        } // RemoveObject


        public bool ContainsObject(object obj)
        {
            return this.InnerArray_.Contains(obj);
        } // ContainsObject


        /// <summary>
        /// The cast in the loop holds because AddObject stores only objects that passed the
        /// interface check.
        /// </summary>
        public void ClearObjects()
        {
            // Destroy we need to unregister notification for all objects
            foreach (BaseClasses.IHasChangedEvent o in this.InnerArray_)
                o.Changed -= new EventHandler(this.Object_Changed);

            this.InnerArray_.Clear();
        } // ClearObjects


        // List of objects
        public ICollection Collection
        {
            get { return this.InnerArray_; }
        } // Collection

        #endregion  // Register/unregister objects



        #region Events

        private void Object_Changed(object sender, EventArgs e)
        {
            // The sender is the object that changed, so that object is saved again.
            ObjectWasUpdated(sender);
        } // Object_Changed

        #endregion  // Events



        #region Dispose

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Within this class, only Dispose takes this lock.
                lock (this)
                {
                    ClearObjects();
                }
            }
        } // Dispose


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }  // Dispose

        #endregion  // Dispose

    }
}
