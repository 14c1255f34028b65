/*
 * Abstract base for named logs: derived classes supply storage through Add and LogItems and call
 * OnContentChanged to notify subscribers. The Enabled flag can switch itself off a set number of
 * minutes after the log was created.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Log
{
	public abstract class CLog:IDisposable
	{
		#region Private members

		private EventHandler ContentChanged_ = null;
		#endregion

		#region Protected members
		protected string Name_;
		protected string Description_;
		protected bool Enabled_ = true;
		protected bool AutoEnabledOff_ = false;
		protected bool TraceCapture_ = false;
		#endregion

		protected CLog(string name, string description)
		{
			// Blank or whitespace-only names are rejected, so Name is never empty.
			if (name == null || name.Trim() == "")
				throw new ArgumentException("Name cannot be empty.", name);

			Name_ = name;
			Description_ = description;
		}

	    #region Properties

		public abstract void Add(CLogItem item);

		public abstract ICollection LogItems
		{
			get;
		}

		public string Name
		{
			get { return Name_; }
		}
		public string Description
		{
			get { return Description_; }
		}
		public bool Enabled
		{
			get
			{
				// Acts as a one-shot timer checked on read: with CreateTime 10:00 and the default
				// 3 minutes, the first read at or after 10:03 sets Enabled false and clears
				// AutoEnabledOff, so later reads no longer check the clock.
				if (AutoEnabledOff)
				{
					DateTime newTime = CreateTime.AddMinutes(AutoEnabledOffMinutes);
					if (DateTime.Now >= newTime)
					{
						Enabled = false;
						AutoEnabledOff = false;
					}
				}

				return Enabled_;
			}
			set
			{
				Enabled_ = value;
			}
		}
		public bool AutoEnabledOff
		{
			get { return AutoEnabledOff_; }
			set { AutoEnabledOff_ = value; }
		}
		private int AutoEnabledOffMinutes_ = 3;
		public int AutoEnabledOffMinutes
		{
			get { return AutoEnabledOffMinutes_; }
			set { AutoEnabledOffMinutes_ = value; }
		}
		private DateTime CreateTime_ = DateTime.Now;
		public DateTime CreateTime
		{
			get { return CreateTime_; }
		}
		#endregion

		public void Add(ICollection items)
		{
			// Every element is cast to CLogItem and passed to the abstract Add one at a time.
			foreach (CLogItem item in items)
				Add(item);
		}
		public abstract void Dispose();

		public event EventHandler ContentChanged
		{
			// Synchronized accessors lock on the instance, so subscriptions from several threads
			// do not lose handlers.
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
		{
			ContentChanged_ += value;
		}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
		{
			ContentChanged_ -= value;
		}
		}

		protected void OnContentChanged()
		{
			if (ContentChanged_ != null)
				ContentChanged_(this, new EventArgs());
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
