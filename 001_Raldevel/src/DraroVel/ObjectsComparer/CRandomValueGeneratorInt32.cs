using System;

namespace DraroVel.ObjectsComparer
{
	/// <summary>
	/// генератор случайных значений типа int
	/// </summary>
	public class CRandomValueGeneratorInt32 : IRandomValueGenerator
	{
		#region private members
		/// <summary>
		/// Each instance owns its own generator, so creating another generator does not change
		/// the sequence of this one.
		/// </summary>
		Random Random_;
		int MinValue_ = 0;
		int MaxValue_ = int.MaxValue;
		#endregion private members
		#region ctors
		public CRandomValueGeneratorInt32()
		{
			Random_ = new Random();
		}
		public CRandomValueGeneratorInt32(int seed)
		{
			Random_ = new Random(seed);
		}
		public CRandomValueGeneratorInt32(int seed, int minValue, int maxValue) : this(seed)
		{
			MinValue_ = minValue;
			MaxValue_ = maxValue;
		}
		/// <summary>
		/// Only the upper bound is set here; MinValue stays 0.
		/// </summary>
		public CRandomValueGeneratorInt32(int seed, int maxValue) : this(seed)
		{
			MaxValue_ = maxValue;
		}
		#endregion ctors

		#region Члены CRandomValueGeneratorInt32
		/// <summary>
		/// получить случайное число
		/// </summary>
		public int NextInt()
		{
			// Random.Next excludes the upper bound: with the defaults the result lies in
			// 0..int.MaxValue-1, and it throws if MinValue is greater than MaxValue.
			return Random_.Next(MinValue, MaxValue);
		}
		/// <summary>
		/// минимальное возможное значение случайного числа
		/// </summary>
		public int MinValue
		{
			get
			{
				return MinValue_;
			}
			set
			{
				MinValue_ = value;
			}
		}
		/// <summary>
		/// максимальное возможное значение случайного числа
		/// </summary>
		public int MaxValue
		{
			get
			{
				return MaxValue_;
			}
			set
			{
				MaxValue_ = value;
			}
		}
		#endregion
		#region IRandomValueGenerator Members

		public Type GeneratingType { get{ return typeof(int);}}

		public object Next()
		{
			return NextInt();
		}

		#endregion
	}
}
