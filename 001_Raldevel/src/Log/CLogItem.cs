/*
 * A basic log entry that holds a date, a message, a log name and a numeric Id. The Id also serves
 * as the key exposed through IHasKey. The constructors take the date from the current time, from a
 * DateTime, or by parsing a string. The exception constructors build the message from the top
 * stack frame, the exception type, its message and the full stack trace.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Specialized;

// The file contains the following classes
// - CLogItem


namespace Log
{
	public class CLogItem : DbCollection.IHasKey
	{
		protected DateTime Date_;
		protected string Message_;
		private string LogName_;
		private long Id_;
		private ListDictionary Properties_;

		public CLogItem()
		{
			Date_ = DateTime.Now;
			Message_ = "";
		}

		public CLogItem(string message)
		{
			Date_ = DateTime.Now;
			Message_ = message;
		}
		
		public CLogItem(string message, DateTime date)
		{
			Date_ = date;
			Message_ = message;
		}
		
		public CLogItem(string message, string date)
		{
			// DateTime.Parse reads the text using the current culture and throws FormatException
			// if it cannot parse it.
			Date_ = DateTime.Parse(date);
			Message_ = message;
		}
		
		public CLogItem(Exception exception)
			:this("", exception)
		{	}
		
		public CLogItem(string message, Exception exception)
		{
			Date_ = DateTime.Now;
			
			StackTrace st = new StackTrace(exception, true);
			// Frame 0 is where the exception was thrown, so the exception must already have been
			// thrown or there is no frame to read. The line number is 0 when no debug symbols are
			// available.
			StackFrame sf = st.GetFrame(0);
			
			Message_ = sf.GetMethod().Name + ":" + sf.GetFileLineNumber() + ":\t";
			
			// message must not be null, because its Length is read here.
			if (message.Length > 0)
			{
				Message_ += message + " ";
			}
			
			Message_ = Message_ + exception.GetType().ToString() + " Message: " + exception.Message + " Stack Trace: " + st;
		}

		
		public DateTime Date
		{
			get
			{
				return Date_;
			}
			set 
			{ 
				Date_ = value;
			}
		}
		
		public virtual string Message
		{
			get
			{
				return Message_;
			}
			set
			{
				Message_ = value;
			}
		}

		public string LogName
		{
			get
			{
				return LogName_;
			}
			set
			{
				LogName_ = value;
			}
		}
		
		public virtual IDictionary Properties
		{
			get
			{
				// Builds a new dictionary on each read. Message goes through the virtual getter,
				// so a subclass's composed text is the one included.
				ListDictionary dic = new ListDictionary();
				
				dic.Add("Date", Date);
				dic.Add("Message", Message);
				
				return dic;
			}
		}

		public override string ToString()
		{
			return Date_.ToString() + ": " + Message;
		}


		public long Id
		{
			get
			{
				return Id_;
			}
			set 
			{ 
				Id_ = value;
			}
		}

		#region IHasKey Members

		object DbCollection.IHasKey.Key
		{
			get
			{
				return Id_;
			}
			set 
			{ 
				// The value must be a boxed long; a boxed int throws InvalidCastException here.
				Id_ = (long)value;
			}
		}

		#endregion
	}
}
