/*
 * Holds a list of objects in its own ArrayList. Constructors and the setter copy the given items,
 * so later changes to the source collection do not affect it.
 */
using System.Collections;
using DraroVel;

namespace DraroVel.Table
{
	public class CComplexObject
	{
		private ArrayList Objects_;
		
		public CComplexObject(params object[] objects)
		{
			SetObjects(objects);
		}
		
		public CComplexObject(ICollection objects)
		{
			Objects = new ArrayList(objects);
		}
		
		public IList Objects
		{
			get{ return Objects_; }
			set{ Objects_ = new ArrayList(value); }
		}
		
		public void SetObjects(params object[] objects)
		{
			Objects_ = new ArrayList(objects);
		}
	}
}
