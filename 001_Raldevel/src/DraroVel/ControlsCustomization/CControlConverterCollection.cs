/*
 * A composite CControlConverter that tries its converters in insertion order and stops after the
 * first SetAsControl call that completes without throwing.
 */
using System.Collections;
using System.Windows.Forms;

namespace DraroVel.ControlsCustomization
{
	/// <summary>
	/// Summary description for CControlConverterCollection.
	/// </summary>
	public class CControlConverterCollection : CControlConverter
	{
		private ArrayList Collection_ = new ArrayList();

		public CControlConverterCollection()
		{
		}

		#region CControlConverter Members

		public override void SetAsControl(Control lhs, Control rhs)
		{
			foreach (CControlConverter converter in Collection)
			{
				// Exceptions are swallowed. If the collection is empty or every converter throws,
				// the call returns without doing anything.
				try
				{
					converter.SetAsControl (lhs, rhs);
					return;
				}
				catch
				{
				}
			}
		}

		#endregion

		#region Methods

		public System.Collections.ICollection Collection
		{
			// Returns the live internal list, not a copy.
			get {return Collection_;}
		}

		public void Add (CControlConverter converter)
		{
			this.Collection_.Add(converter);
		}

		public void Remove (CControlConverter converter)
		{
			this.Collection_.Remove (converter);
		}

		public void Clear()
		{
			Collection_.Clear();
		}

		#endregion
	}
}
