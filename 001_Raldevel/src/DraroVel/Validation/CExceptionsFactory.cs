/*
 * Lazily created helper that picks the most informative exception and builds messages for the
 * user. The instance is created without locking, and the public constructor also allows other
 * instances. An IUserException is kept as it is; otherwise its direct inner exception is used if
 * there is one (one level only).
 */
using System;

namespace DraroVel.Validation
{
	public class CExceptionsFactory
	{
		private static CExceptionsFactory Instance_;

		public CExceptionsFactory()
		{
		}

		public static CExceptionsFactory Instance
		{
			get
			{
				if(Instance_==null)
					Instance_ = new CExceptionsFactory();

				return Instance_;
			}

		}

		public Exception GetInformativeException(Exception e)
		{
			Exception ex = e;

			if(e is IUserException)
			{
				ex = e;
			}
			else if(e.InnerException!=null)
			{
				ex = e.InnerException;
			}

			return ex;
		}

		/// <summary>
		/// Example: standard "Save failed" with user message "Rate missing" gives "Save
		/// failed\r\n\r\nRate missing" when the flag is true and "Rate missing" when it is false.
		/// Without a user message the result is just "Save failed".
		/// </summary>
		public string GetExceptionUserDescription(Exception e, string standardMessage, bool alwaysIncludeStandardMessage)
		{
			e = GetInformativeException(e);

			string message = standardMessage;

			IUserException userException = e as IUserException;
			
			if(userException!=null && userException.HasUserMessage)
				message =	(alwaysIncludeStandardMessage ? standardMessage + "\r\n\r\n" : "") + userException.UserMessage;

			return message;
		}

		public string GetExceptionUserDescription(Exception e)
		{
			string message = GetExceptionUserDescription(e, "An error has occurred.",false);

			return message;
		}

		/// <summary>
		/// Wraps the message and the inner exception in a UserException and sets its IsGood flag.
		/// </summary>
		public Exception CreateUserException(string userMessage,bool isGood, Exception innerException)
		{
			UserException ue = new UserException(userMessage,innerException);
			ue.IsGood = isGood;

			return ue;
		}

		public Exception CreateUserException(string userMessage,Exception innerException)
		{
			return CreateUserException(userMessage,false,innerException);	
		}

	}
}
