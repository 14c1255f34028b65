/*
 * Describes an event for display: who raised it, its name and its parameters, with the parameters
 * kept as a non-null array. Message renders the parameters as numbered text. The IPropertiesInfo
 * members list the properties to show, none to edit, and friendlier labels for two of them.
 */
using System.Text;
using BaseClasses;

namespace Raldevel.Events
{
    public class CEventMessage : IPropertiesInfo
    {
        private object Sender_;
        private string EventName_;
        private object[] Args_;

        public CEventMessage() : this(null, string.Empty, new object[] { }) { }
        public CEventMessage(object sender, string eventName, object[] args)
        {
            Sender_ = sender;
            EventName_ = eventName;

            // Null becomes an empty array, so EventParameters never holds null after the
            // constructors or the setter.
            Args_ = (args == null) ? new object[0] : args;
        }
        /// <summary>
        /// A null single argument is passed on as a null array, which gives an empty parameter list
        /// rather than one holding null.
        /// </summary>
        public CEventMessage(object sender, string eventName, object arg) : this(sender, eventName, arg != null ? new object[] { arg } : null) { }
        public CEventMessage(object sender, string eventName) : this(sender, eventName, new object[] { }) { }

        public object Sender
        {
            get { return Sender_; }
            set { Sender_ = value; }
        }
        public string EventName
        {
            get { return EventName_; }
            set { EventName_ = value; }
        }
        public object[] EventParameters
        {
            get { return Args_; }
            set
            {
                if (value == null)
                    Args_ = new object[] { };
                else
                    Args_ = value;
            }
        }


        public virtual string SenderName
        {
            get
            {
                return Sender == null ? string.Empty : Sender.ToString();
            }
        }
        public virtual string Message
        {
            get
            {
                // Parameters are numbered from 1 and joined with no space: "x" and null give
                // "Parameter 1: x.Parameter 2: null."
                StringBuilder message = new StringBuilder(256);
                if (EventParameters != null && EventParameters.Length > 0)
                {
                    int i = 1;
                    foreach (object obj in EventParameters)
                    {
                        message.Append("Parameter ");
                        message.Append(i++);
                        message.Append(": ");
                        message.Append(obj == null ? "null" : obj.ToString());
                        message.Append('.');
                    }
                }
                else
                {
                    message.Append("Event without parameters.");
                }
                return message.ToString();
            }
        }

        public override string ToString()
        {
            return EventName;
        }

        /// <summary>
        /// Empty array, so no property can be edited.
        /// </summary>
        string[] IPropertiesInfo.PropertiesToEdit { get { return new string[] { }; } }
        string[] IPropertiesInfo.PropertiesToShow { get { return new string[] { "SenderName", "EventName", "Message" }; } }

        string IPropertiesInfo.GetPropertyNameDisplay(string propertyName)
        {
            // Only EventName and SenderName get display labels; other names are shown unchanged.
            if (propertyName == "EventName")
                return "Event Name";
            else if (propertyName == "SenderName")
                return "Sender";
            else
                return propertyName;
        }
    }
}
