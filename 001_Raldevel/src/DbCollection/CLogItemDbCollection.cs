/*
 * A log entry for one database operation. It holds the kind of operation, an optional key and
 * query, the caller, whether it succeeded, how many objects it affected, and its start and end
 * times. The Message getter builds the text from these fields each time it is read. Setting
 * EndDateTime also sets the base item's date.
 */
using System;
using Log;

// The file contains the following classes
// - CLogItemDbCollection


namespace DbCollection
{
	
	public class CLogItemDbCollection : CLogItem
	{
		protected object Key_;
		protected enmOperation Operation_;
		protected CQuery Query_ = null;
		protected string Caller_ = "";
		protected bool Successful_ = false;
		protected int ObjectsAffected_ = 0;
		/// <summary>
		/// DateTime.MaxValue means "not set" for both times, so TimeTaken stays TimeSpan.MaxValue
		/// until both are assigned.
		/// </summary>
		protected DateTime StartDateTime_ = DateTime.MaxValue;
		protected DateTime EndDateTime_ = DateTime.MaxValue;

		public CLogItemDbCollection(string message, enmOperation operation)
			:base(message)
		{
			Operation_ = operation;
		}
		
		public CLogItemDbCollection(string message, object key, enmOperation operation)
			:base(message)
		{
			Key_ = key;
			Operation_ = operation;
		}
		
		/// <summary>
		/// Returns an empty string for any value other than the four listed.
		/// </summary>
		public static string operation(enmOperation op)
		{
			switch (op)
			{
				case enmOperation.Select: return "Select";
				case enmOperation.Insert: return "Insert";
				case enmOperation.Update: return "Update";
				case enmOperation.Delete: return "Delete";
			}
			
			return "";
		}
		
		public TimeSpan TimeTaken
		{
			get
			{
				if (StartDateTime_ != DateTime.MaxValue && EndDateTime_ != DateTime.MaxValue)
				{
					return (EndDateTime_ - StartDateTime_);
				}
				
				return TimeSpan.MaxValue;
			}
		}		

		public DateTime StartDateTime
		{
			get
			{
				return StartDateTime_;
			}
			set 
			{ 
				StartDateTime_ = value;
			}
		}

		public DateTime EndDateTime
		{
			get
			{
				return EndDateTime_;
			}
			set 
			{ 
				EndDateTime_ = value;
				// The entry's log date becomes the end time, replacing the DateTime.Now taken in
				// the base constructor.
				Date_ = value;
			}
		}

		public int ObjectsAffected
		{
			get
			{
				return ObjectsAffected_;
			}
			set 
			{ 
				ObjectsAffected_ = value;
			}
		}

		public bool Successful
		{
			get
			{
				return Successful_;
			}
			set 
			{ 
				Successful_ = value;
			}
		}
		
		public string Caller
		{
			get
			{
				return Caller_;
			}
			set 
			{ 
				Caller_ = value;
			}
		}

		public enmOperation Operation
		{
			get
			{
				return Operation_;
			}
			set 
			{ 
				Operation_ = value;
			}
		}
		
		public CQuery Query
		{
			get
			{
				return Query_;
			}
			set 
			{ 
				Query_ = value;
			}
		}

		public object Key
		{
			get
			{
				return Key_;
			}
			set 
			{ 
				Key_ = value;
			}
		}

		public override string Message
		{
			get
			{
				// Message_ is rebuilt on every read, so any text assigned through the setter is
				// lost at the next read. The parts are joined with ": " in this order: caller,
				// operation, Ok or Failed, count, duration. The key and query then follow with no
				// separator between them.
				Message_ = Caller_ + ": " + operation(Operation_) + ": ";
				
				if (Successful_)
				{
					Message_ = Message_ + Strings.Ok + ": ";
				}
				else
				{
					Message_ = Message_ + Strings.Failed + ": ";
				}
							
				Message_ = Message_ + string.Format(Strings.Count, ObjectsAffected_) + ": ";
				
				// If either time is unset, this reports the milliseconds of TimeSpan.MaxValue.
				Message_ = Message_ + string.Format(Strings.Duration, TimeTaken.TotalMilliseconds) + ": ";
				
				if (Key_ != null)
				{
					Message_ += Key_.ToString();
				}
				
				if (Query_ != null)
				{
					Message_ += Query_.ToString();
				}
				
				return Message_;
			}
			set 
			{ 
				Message_ = value;
			}
		}
	}
}
