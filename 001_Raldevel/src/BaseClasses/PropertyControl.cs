/*
 * Wraps a key and a value: reading Value first raises GetValue, and writing it first raises
 * SetValue with the incoming value. UncontrolledValue reads and writes the same field without
 * raising either event.
 */
using System;

namespace BaseClasses
{
	public class PropertyControl<TKey,TValue>
	{
		public PropertyControl(TKey key, TValue value)
		{
			Key_ = key;
			Value_ = value;
		}
		
		public TKey Key
		{
			get { return Key_; }
			set { Key_ = value; }
		}
		public TValue Value
		{
			get 
			{ 
				if (GetValue != null) GetValue(this, EventArgs.Empty);
				return Value_; 
			}
			set 
			{ 
				// SetValue fires before the field is assigned, so a handler can still read the old
				// value through UncontrolledValue.
				if (SetValue != null) SetValue(this, new SingleEventArg<TValue>(value));
				Value_ = value; 
			}
		}

		public event EventHandler GetValue;
		public event EventHandler<SingleEventArg<TValue>> SetValue;
		public TValue UncontrolledValue
		{
			get { return Value_; }
			set { Value_ = value; }
		}

		private TKey Key_;
		private TValue Value_;
	}

	public class PropertyControl<TValue> : PropertyControl<object,TValue>
	{
		public PropertyControl(TValue value) : base(null,value) {}
	}
}
