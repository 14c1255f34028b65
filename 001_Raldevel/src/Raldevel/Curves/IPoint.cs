using System;

namespace Raldevel.Curves
{
	/// <summary>
	/// IPoint interface summary.
	/// </summary>
	public interface IPoint : ICloneable, IComparable
	{
		/// <summary>
		/// Point of a curve, sortable and cloneable.
		/// </summary>
		double X{get;set;}
		double Y{get;set;}
	}
}
