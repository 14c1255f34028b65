/*
 * An exception type with a separate message meant for end users. Its helpers take that message
 * from any exception implementing IUserException, or fall back to a default text.
 */
using System;
using DraroVel;

namespace DraroVel.Validation
{
    public class UserException : System.ApplicationException, IUserException
    {
        private string UserMessage_;
        private bool IsGood_ = false;

        public UserException() : base() { }

        public UserException(string userMessage) 
            : base(userMessage)
        { 
            this.UserMessage_ = userMessage; 
        }

        /// <summary>
        /// Passes a null user message, so HasUserMessage is false.
        /// </summary>
        public UserException(Exception innerException) 
            : this(null, innerException) { }

        public UserException(string userMessage, Exception innerException)
            : base(userMessage, innerException)
        {
            this.UserMessage_ = userMessage;
        }

        public virtual string UserMessage
        {
            get //user friendly message
            {
                return this.UserMessage_;
            }
        }

        /// <summary>
        /// Goes through the virtual UserMessage, so overrides in derived classes count.
        /// </summary>
        public bool HasUserMessage
        {
            get
            {
                bool res = this.UserMessage != null && this.UserMessage != "";
                return res;
            }
        }

        public bool IsGood
        {
            get
            {
                return IsGood_;
            }
            set
            {
                IsGood_ = value;
            }
        }

        /// <summary>
        /// Message returns the user message, so it is null for instances built without one.
        /// </summary>
        public override string Message
        {
            get
            {
                return UserMessage;
            }
        }

        public static string GetExceptionUserMessage(Exception e)
        {
            string res = GetExceptionUserMessage(e, "An error has occured.");
            return res;
        }

        /// <summary>
        /// Returns the fallback for null exceptions and for those that do not implement
        /// IUserException. An IUserException whose user message is null returns null, not the
        /// fallback.
        /// </summary>
        public static string GetExceptionUserMessage(Exception e, string errorMessage)
        {
            string res = errorMessage;
            IUserException ue = e as IUserException;
            if (ue != null)
                res = ue.UserMessage;
            return res;
        }
    }
}
