/*
 * Maps one control type to the type that should replace it, held in a Hashtable keyed by the old
 * type.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace DraroVel
{
	namespace ControlsCustomization
	{
		#region class CControlsMap
		public class CControlsMap
		{
			Hashtable Dictionary_ = new Hashtable();

			public CControlsMap()
			{}

			public IDictionary Dictionary{get{ return Dictionary_; }}

			public void Add(Type oldControlType, Type newControlType)
			{
				Dictionary_.Add(oldControlType, newControlType);
			}

			public void Clear()
			{
				Dictionary_.Clear();
			}

			public Type GetNewControlType(Type oldControlType)
			{
				// Returns null for an unmapped type; Add throws for a type that is already mapped.
				return (Type)Dictionary_[oldControlType];
			}

		}

		#endregion

	}
}
