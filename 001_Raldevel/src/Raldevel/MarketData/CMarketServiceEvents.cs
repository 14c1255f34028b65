/*
 * Event hub for a market service. It raises Added, Updated and Removed with the service as sender,
 * and turns each such event into a readable message listing the changed market objects. Handlers
 * are stored in the inherited Events list under three private key objects. Each On method first
 * calls the subscribers and then passes the same arguments to OnEventRaised. GetMessage recognizes
 * the same three names that Initialize registers and builds the message from the first parameter;
 * other names fall back to the base.
 */
using System;
using System.Collections;
using System.Text;
using Raldevel.Events;

namespace Raldevel.MarketData
{
    public class CMarketServiceEvents : CObjectEvents
    {
        /// <summary>
        /// A service is required because it is the sender of every event and message.
        /// </summary>
        public CMarketServiceEvents(CMarketServiceBase marketService)
        {
            if (marketService == null)
                throw new ArgumentNullException("marketService");
            LinkedMarketService_ = marketService;
        }

        private CMarketServiceBase LinkedMarketService_;

        #region Types

        /// <summary>
        /// Carries the changed market data. It is never null, because each constructor falls back
        /// to an empty CMarketData.
        /// </summary>
        public class CMarketServiceEventArgs : EventArgs
        {
            private CMarketData ChangedData_;

            public CMarketServiceEventArgs(CMarketData data)
            {
                if (data == null)
                    ChangedData_ = new CMarketData();
                else
                    ChangedData_ = data;
            }
            public CMarketServiceEventArgs() : this((CMarketData)null) { }
            /// <summary>
            /// A null object becomes an empty array, so the resulting data is empty rather than
            /// holding null.
            /// </summary>
            public CMarketServiceEventArgs(CMarketObject marketObject) : this(marketObject == null ? new CMarketObject[0] : new CMarketObject[] { marketObject }) { }
            public CMarketServiceEventArgs(CMarketObject[] marketObjects)
            {
                ChangedData_ = new CMarketData();

                if (marketObjects != null && marketObjects.Length > 0)
                {
                    foreach (CMarketObject obj in marketObjects)
                        ChangedData_.Add(obj);
                }
            }

            public CMarketData ChangedMarketData { get { return ChangedData_; } }
        }

        public delegate void MarketServiceEventHandler(object sender, CMarketServiceEventArgs e);

        #endregion

        #region Keys

        /// <summary>
        /// Unique keys that identify each event's handlers in Events.
        /// </summary>
        static readonly object AddedEventKey_ = new object();
        static readonly object UpdatedEventKey_ = new object();
        static readonly object RemovedEventKey_ = new object();

        #endregion

        #region Events

        public event MarketServiceEventHandler Added
        {
            add { Events.AddHandler(AddedEventKey_, value); }
            remove { Events.RemoveHandler(AddedEventKey_, value); }
        }
        public event MarketServiceEventHandler Updated
        {
            add { Events.AddHandler(UpdatedEventKey_, value); }
            remove { Events.RemoveHandler(UpdatedEventKey_, value); }
        }
        public event MarketServiceEventHandler Removed
        {
            add { Events.AddHandler(RemovedEventKey_, value); }
            remove { Events.RemoveHandler(RemovedEventKey_, value); }
        }

        #endregion

        #region On Events

        internal void OnAdded(CMarketServiceEventArgs e)
        {
            // The cast yields null when no handler is registered; in that case only OnEventRaised
            // runs.
            MarketServiceEventHandler action = Events[AddedEventKey_] as MarketServiceEventHandler;
            if (action != null) action(LinkedMarketService_, e);
            OnEventRaised(LinkedMarketService_, "Added", e);
        }
        internal void OnUpdated(CMarketServiceEventArgs e)
        {
            MarketServiceEventHandler action = Events[UpdatedEventKey_] as MarketServiceEventHandler;
            if (action != null) action(LinkedMarketService_, e);
            OnEventRaised(LinkedMarketService_, "Updated", e);
        }
        internal void OnRemoved(CMarketServiceEventArgs e)
        {
            MarketServiceEventHandler action = Events[RemovedEventKey_] as MarketServiceEventHandler;
            if (action != null) action(LinkedMarketService_, e);
            OnEventRaised(LinkedMarketService_, "Removed", e);
        }

        #endregion

        #region Properties

        public CMarketServiceBase MarketService { get { return LinkedMarketService_; } }
        /// <summary>
        /// The linked service is the sender passed into every message built by GetMessage.
        /// </summary>
        public override object Sender { get { return MarketService; } }

        #endregion

        #region Message classes
        /// <summary>
        /// Message built from a CMarketServiceEventArgs passed as its single parameter. A null
        /// argument leaves the parameter list empty, and the message is then an empty string.
        /// </summary>
        class CMarketServiceObjectCahngedEventMessage : CEventMessage
        {
            private string Message_ = null;

            public CMarketServiceObjectCahngedEventMessage(object sender, string eventName, CMarketServiceEventArgs e)
                : base(sender, eventName, e) { }

            /// <summary>
            /// Fixed label, whatever the sender object is.
            /// </summary>
            public override string SenderName
            {
                get { return "Market Service"; }
            }
            public override string Message
            {
                get
                {
                    // Built once and cached, so later changes to the parameters or to the changed
                    // data are not reflected.
                    if (Message_ == null)
                    {
                        if (EventParameters != null && EventParameters.Length > 0 &&
                            EventParameters[0] is CMarketServiceEventArgs)
                        {
                            ICollection objects = ((CMarketServiceEventArgs)EventParameters[0]).ChangedMarketData.Dictionary.Values;
                            // Capacity assumes about 128 characters per object; the builder grows
                            // beyond it if needed.
                            StringBuilder sb = new StringBuilder(objects.Count * 128);
                            foreach (CMarketObject obj in objects)
                                MakeMessageBody(sb, obj);
                            Message_ = sb.ToString();
                        }
                        else
                            Message_ = string.Empty;
                    }
                    return Message_;
                }
            }

            /// <summary>
            /// Appends one group of sentences per object: type, event wording, the key's
            /// identifying names, dataset, date, bid and ask, each ending with ". ".
            /// </summary>
            private void MakeMessageBody(StringBuilder sb, CMarketObject obj)
            {
                sb.Append(obj.Key.MarketObjectTypeString);
                // The three known event names use one wording, and any other name uses the other.
                if (EventName == "Added" || EventName == "Removed" || EventName == "Updated")
                    sb.Append(" was be ");
                else
                    sb.Append(" will be ");
                sb.Append(EventName);
                sb.Append(". ");
                // Futures price keys are cast to CFuturesPriceKey to show the contract name. Other
                // types show the asset name and, except for percent data, the price currency.
                if (obj.Key.MarketObjectType == enmMarketObjectType.FuturesPrice) {
                    sb.Append("Futures Contract = ");
                    sb.Append(((CFuturesPriceKey)obj.Key).FuturesContract.Name);
                    sb.Append(". ");
                }
                else
                {
                    sb.Append(CMarketObjectLogic.GetAssetName(obj.Key.MarketObjectType));
                    sb.Append(" = ");
                    sb.Append(obj.Key.AssetName);
                    sb.Append(". ");

                    if (obj.Key.MarketObjectType != enmMarketObjectType.Percent)
                    {
                        sb.Append(CMarketObjectLogic.GetPriceCurrencyName(obj.Key.MarketObjectType));
                        sb.Append(" = ");
                        sb.Append(obj.Key.PriceCurrencyName);
                        sb.Append(". ");
                    }

                }
                sb.Append("Dataset = ");
                sb.Append(obj.Key.DatasetName);
                sb.Append(". ");

                sb.Append("Date = ");
                sb.Append(obj.Key.DateString);
                sb.Append(". ");

                sb.Append("Bid = ");
                sb.Append(obj.Bid);
                sb.Append(". ");
                sb.Append("Ask = ");
                sb.Append(obj.Ask);
                sb.Append(". ");
            }
        }
        #endregion

        /// <summary>
        /// Registers the three event names this object provides; GetMessage handles the same names.
        /// </summary>
        protected override void Initialize()
        {
            AddProvidedEvent("Added");
            AddProvidedEvent("Removed");
            AddProvidedEvent("Updated");
        }

        /// <summary>
        /// Only the first parameter is checked. If it is not a CMarketServiceEventArgs, e is null
        /// and the message text comes out empty.
        /// </summary>
        public override CEventMessage GetMessage(string eventName, ICollection parameters)
        {
            if (eventName == "Added" || eventName == "Removed" || eventName == "Updated")
            {
                CMarketServiceEventArgs e = null;
                if (parameters != null && parameters.Count > 0)
                {
                    foreach (object obj in parameters)
                    {
                        e = obj as CMarketServiceEventArgs;
                        break;
                    }

                }
                return new CMarketServiceObjectCahngedEventMessage(Sender, eventName, e);
            }
            return base.GetMessage(eventName, parameters);
        }
    }
}
