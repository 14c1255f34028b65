/*
 * Defines a converter that reports whether it can handle an existing CZControl with a new control
 * type, and builds the replacement. The collection forwards both calls to its converters in
 * insertion order and uses the first one whose CanCreateZControl returns true.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace DraroVel.ControlsCustomization
{
	/// <summary>
	/// Summary description for CZControlConverter.
	/// </summary>
	public abstract class CZControlConverter
	{
		public abstract CZControl CreateZControl (CZControl oldZControl, Control newControl);
		public abstract bool CanCreateZControl (CZControl oldZControl, System.Type newControlType);
	}

	/// <summary>
	/// Summary description for CZControlConverter.
	/// </summary>
	public class CZControlConverterCollection : CZControlConverter
	{
		private ArrayList Collection_ = new ArrayList();

		public CZControlConverterCollection()
		{
		}

		public System.Collections.ICollection Collection
		{
			// Returns a fresh array copy, so changing the result does not change the registered
			// converters.
			get{	return (CZControlConverter[]) Collection_.ToArray(typeof(CZControlConverter));	}
		}

		public void Add (CZControlConverter converter)
		{
			this.Collection_.Add (converter);
		}

		public void Remove (CZControlConverter converter)
		{
			this.Collection_.Remove (converter);
		}

		public void Clear()
		{
			Collection_.Clear();
		}

		public override CZControl CreateZControl (CZControl oldZControl, Control newControl)
		{
			for (int i = 0; i < Collection_.Count; i++)
			{
				CZControlConverter converter = (CZControlConverter) Collection_[i];
				// Only the runtime type of newControl is checked before the instance is handed to
				// the chosen converter.
				if (converter.CanCreateZControl (oldZControl, newControl.GetType()))
				{
					return converter.CreateZControl (oldZControl, newControl);
				}
			}

			// Reached when no converter accepts the pair, which includes an empty collection.
			// Calling CanCreateZControl first lets callers avoid this exception.
			throw new ArgumentException();
		}

		public override bool CanCreateZControl (CZControl oldZControl, System.Type newControlType)
		{
			for (int i = 0; i < Collection_.Count; i++)
			{
				CZControlConverter converter = (CZControlConverter) Collection_[i];
				if (converter.CanCreateZControl (oldZControl, newControlType))
				{
					return true;
				}
			}

			return false;
		}
	}
}
