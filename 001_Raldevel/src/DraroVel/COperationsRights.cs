/*
 * Holds COperationRight entries in a Hashtable keyed by OperationName, plus a free-text
 * description. Add throws on a duplicate name, and Collection gives the values in no set order.
 */
using System.Collections ;

namespace DraroVel
{
	public class COperationsRights {
		private string GeneralDescription_;


		private Hashtable Dictionary_ = new Hashtable();
		public COperationsRights()
		{
		}

		public ICollection Collection
		{
			get
			{
				return Dictionary_.Values;
			}
		}

		public void Add(COperationRight operationRight)
		{
			Dictionary_.Add(operationRight.OperationName,operationRight);
		}

		public void Clear()
		{
			Dictionary_.Clear();
		}

		public string GeneralDescription
		{
			get
			{
				return GeneralDescription_;
			}
			set
			{
				GeneralDescription_ = value;

			}

		}

	}


}
