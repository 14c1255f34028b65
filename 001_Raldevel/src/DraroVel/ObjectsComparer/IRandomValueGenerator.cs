using System;
using DbCollection;

namespace DraroVel.ObjectsComparer
{
	/// <summary>
	/// IRandomValueGenerator interface summary.
	/// </summary>
	public interface IRandomValueGenerator 
	{
		/// <summary>
		/// Next returns values of GeneratingType.
		/// </summary>
		Type GeneratingType { get; }
		object Next();
	}
}
