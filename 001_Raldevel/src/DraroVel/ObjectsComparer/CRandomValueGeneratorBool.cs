using System;

namespace DraroVel.ObjectsComparer
{
	/// <summary>
	/// Implements IRandomValueGenerator for bool.
	/// </summary>
	public class CRandomValueGeneratorBool : IRandomValueGenerator
	{
		/// <summary>
		/// Each instance holds its own generator, so a seed given to one instance
		/// drives only that instance.
		/// </summary>
		private Random Random_;

		//---------------------constructor--------------------
		public CRandomValueGeneratorBool() 
			: base()
		{
			Random_ = new Random();
		}
		//---------------------constructor with parameter--------------------
		public CRandomValueGeneratorBool(int seed) 
			: base()
		{
			Random_ = new Random(seed);
		}

		//-----------NextBool-------------------------------
		public bool NextBool() 
		{ 
			// Next(2) returns 0 or 1, so true and false are equally likely.
			return Random_.Next(2) == 1; 
		}
		//----------------IRandomValueGenerator
		//-----------GeneratingType---------------------
		public Type GeneratingType { get { return typeof(bool); } }
		//---------------Next--------------------------
		public object Next() { return NextBool(); }
	}
}
