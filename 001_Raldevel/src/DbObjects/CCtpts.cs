/*
 * Holds counterparty-like objects in a hashtable keyed by id, and offers lookups by id or by name
 * along with sorted lists filtered by type. Every list is rebuilt from Dictionary.Values on each
 * call. Only Counterparty and Branch entries are kept, so Collection, Counterparties and Branches
 * return fresh copies rather than live views. The name lookup scans Collection, so entries of any
 * other type are never found by name.
 */
using System.Collections;


namespace DbObjects
{
	public class CCtpts
	{
		#region Attributes

		private IDictionary Dictionary_ = new Hashtable();

		#endregion
		#region Construction and Destruction
    
		public CCtpts(){}

		#endregion
		#region Properties

		public IDictionary Dictionary
		{
			get
			{
				return Dictionary_;
			}
			set
			{
				// A null assignment is ignored and the current table stays. Otherwise the entries
				// are copied into a new Hashtable, so later changes to the passed dictionary do
				// not reach this one.
				if(value != null)
					Dictionary_ = new Hashtable(value);
			}
		}


		public CCtpt this[int ctptId]
		{
			get
			{
				// The as cast gives null both for an unknown id and for a stored value that is not
				// a CCtpt.
				CCtpt ctpt = Dictionary[ctptId] as CCtpt;
				return ctpt;
			}
		}

		public CCtpt this[string ctptName]
		{
			get
			{
				CCtpt cptRequested = null;
				
				// Only the sorted counterparties and branches are searched; the first name match
				// wins, and null is returned when none matches.
				foreach(CCtpt cpt in Collection)
				{
					if(cpt.Name == ctptName)
					{
						cptRequested = cpt;
						break;
					}
				}
				return cptRequested;
			}
		}
		#endregion
		#region CCtpt

		public ICollection GetCtptsCollectionToDisplay()
		{
			return GetCtptsCollectionToDisplay(true, true);
		}

		public ICollection GetCtptsCollectionToDisplay(bool includeCounterparties, bool includeBranches)
		{
			// get only counterparties and branches,
			ArrayList ctpts = new ArrayList();
			foreach(CCtpt cpt in Dictionary.Values)
			{
				// With both flags false the result is an empty list.
				if(cpt.Type == CCtpt.enmCtptTypes.Counterparty && includeCounterparties)
					ctpts.Add(cpt);

				if(cpt.Type == CCtpt.enmCtptTypes.Branch && includeBranches)
					ctpts.Add(cpt);
			}
			// ArrayList.Sort uses the elements' own comparison, so the order depends on how CCtpt
			// compares.
			ctpts.Sort();
			return ctpts;
		}

		public ICollection Collection
		{
			get
			{
				return GetCtptsCollectionToDisplay();
			}
		}

		public ICollection Counterparties
		{
			get
			{
				return GetCtptsCollectionToDisplay(true, false);
			}
		}

		public ICollection Branches
		{
			get
			{
				return GetCtptsCollectionToDisplay(false, true);
			}
		}

		public CCtpt DefaultCtpt
		{
			get
			{
				return Raldevel.CDefaultValues.Instance.DefaultCtpt;
			}
		}

		public CCtpt DefaultBranch
		{
			get
			{
				return Raldevel.CDefaultValues.Instance.DefaultBranch;
			}
		}
		#endregion
	}
}
