/*
 * Provides an abstract base that funnels notifications through one EventRaised event, kept in a
 * lazily created EventHandlerList under a static key. Derived classes raise it through
 * OnEventRaised, which wraps the original sender, an event name and arguments in
 * CObjectEventsEventArgs and hands this object to handlers as their sender. The constructor calls
 * the abstract Initialize, where a subclass can register names with AddProvidedEvent; each name
 * must match an event found by reflection on the runtime type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Reflection;

namespace Raldevel.Events
{
    #region class CObjectEvents

    public abstract class CObjectEvents : IDisposable
    {
        /// <summary>
        /// Carries the source object and event name alongside the arguments, because handlers
        /// receive the CObjectEvents instance itself as sender.
        /// </summary>
        public class CObjectEventsEventArgs : EventArgs
        {
            private string EventName_;
            private object[] Args_;
            private object Sender_;

            public CObjectEventsEventArgs(object sender, string eventName, object[] args)
            {
                EventName_ = eventName;
                Args_ = args;
                Sender_= sender;
            }

            /// <summary>
            /// Wraps one argument: null gives an empty array and "x" gives a one-element array, so
            /// Args never holds a null placeholder.
            /// </summary>
            public CObjectEventsEventArgs(object sender, string eventName, object argument)
                :this(sender, eventName, argument == null ? new object[0] : new object[] { argument })
            {
            }

            public CObjectEventsEventArgs(object sender, string eventName)
                : this(sender, eventName, new object[0])
            {
            }
            #region Accessors
            public string EventName
            {
                get { return EventName_; }
            }

            public object[] Args
            {
                get { 
                    // Args_ is null only when the array constructor got null, and callers then get
                    // an empty array instead.
                    if (Args_ == null)
                        Args_ = new object[0];
                    return Args_; 
                }
            }

            public object Sender
            {
                get { return Sender_; }
            }
            #endregion
        }

        private EventHandlerList Events_;
        /// <summary>
        /// Static key shared by all instances; it only identifies EventRaised inside each
        /// instance's own handler list.
        /// </summary>
        private static readonly object EventRaisedKey_ = new object();

        public delegate void ObjectEventsHandler(object sender, CObjectEventsEventArgs e);

        public abstract object Sender { get; }

        #region constructors

        /// <summary>
        /// Runs from the base constructor before any derived constructor body, so derived fields
        /// set there are not yet assigned.
        /// </summary>
        protected abstract void Initialize();

        private StringCollection ProvidedEvents_ = new StringCollection();

        protected CObjectEvents()
        {
            Initialize();
        }

        ~CObjectEvents()
        {
            Dispose(false);
        }

        #endregion

        #region Accessors

        protected EventHandlerList Events
        {
            get
            {
                if (Events_ == null)
                    Events_ = new EventHandlerList();
                return Events_;
            }
        }

        #endregion

        #region events
        public event ObjectEventsHandler EventRaised
        {
            add
            {
                Events.AddHandler(EventRaisedKey_, value);
            }
            remove
            {
                Events.RemoveHandler(EventRaisedKey_, value);
            }
        }

        protected void OnEventRaised(object sender, string eventName, object[] args)
        {
            // Reads the combined delegate stored under the key; it is null when no handler is
            // subscribed, and then the call is skipped.
            ObjectEventsHandler handler = Events[EventRaisedKey_] as ObjectEventsHandler;

            if (handler != null)
                handler(this, new CObjectEventsEventArgs(sender, eventName, args));
        }

        protected void OnEventRaised(object sender, string eventName, object arg)
        {
            ObjectEventsHandler handler = Events[EventRaisedKey_] as ObjectEventsHandler;

            if (handler != null)
                handler(this, new CObjectEventsEventArgs(sender, eventName, arg));
        }
        #endregion

        #region message

        public string[] ProvidedEvents
        {
            get { 
                // Returns a copy, so callers cannot change the registered list.
                string[] result=new string[ProvidedEvents_.Count];
                ProvidedEvents_.CopyTo(result, 0);
                return result; 
            }
        }

        protected void AddProvidedEvent(string eventName)
        {
            // Null, empty and already registered names are ignored silently rather than rejected.
            if (eventName != null && eventName !=String.Empty &&
                !ProvidedEvents_.Contains(eventName))
            {
                // Without binding flags GetEvent finds only public events, so a non-public event
                // name throws here.
                EventInfo e=GetType().GetEvent(eventName);
                if (e==null)
                {
                    throw new InvalidOperationException(String.Format("Event '{0}' not found in the type '{1}'.", eventName, GetType().FullName));
                }
                ProvidedEvents_.Add(eventName);
            }
        }

        /// <summary>
        /// Returns null unless a subclass overrides it.
        /// </summary>
        public virtual CEventMessage GetMessage(string eventName, ICollection parameters)
        {
            return null;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Only the explicit Dispose path releases the handler list; the finalizer passes false and
        /// does nothing here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (this)
                {
                    Events.Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    #endregion
}
