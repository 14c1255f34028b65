using System;

namespace BaseClasses
{
	/// <summary>
	/// Two values kept together (a menu caption with its handler, a result name with its stop algorithm).
	/// </summary>
	public class Pair<T1, T2>
	{
		#region Private fields

		private T1 First_;
		private T2 Second_;

		#endregion

		public Pair(T1 first, T2 second)
		{
			First_ = first;
			Second_ = second;
		}

		#region Properties

		public T1 First
		{
			get { return First_; }
			set { First_ = value; }
		}

		public T2 Second
		{
			get { return Second_; }
			set { Second_ = value; }
		}

		#endregion
	}
}
