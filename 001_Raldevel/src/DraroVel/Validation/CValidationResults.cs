/*
 * Validate runs each CConstraint in a dictionary against an object and stores each result under
 * the constraint's key. CConstraintManual entries are skipped unless asked for. IsValid,
 * InvalidResults and InvalidPropertiesNames are recomputed from the dictionary on every read.
 * MessageBox lists the descriptions of failed constraints through CGui.MessageBox.
 */
using System.Collections;
using System.Windows.Forms;
using DraroVel.Table;

namespace DraroVel.Validation
{
	public class CValidationResults
	{
		private Hashtable Dictionary_ = new Hashtable();
		
		public CValidationResults()
		{}
		
		public IDictionary Dictionary
		{
			get{ return Dictionary_; }
		}
		
		public void Add(object key, CValidationResult validationResult)
		{
			// Hashtable.Add throws if the key is already present.
			Dictionary.Add(key, validationResult);
		}
		
		public void Add(object key, CConstraint constraint, bool isValid)
		{
			CValidationResult validationResult = new CValidationResult(constraint, isValid);
			Add(key, validationResult);
		}
		
		public void Add(CConstraint constraint, bool isValid)
		{
			// Keyed by description, so two constraints with the same description cannot both be
			// added.
			Add(constraint.Description, constraint, isValid);
		}
		
		public void Remove(object key)
		{
			Dictionary.Remove(key);
		}
		
		public void Clear()
		{
			Dictionary.Clear();
		}
		
		public ICollection InvalidResults
		{
			get
			{
				ArrayList invalidResults = new ArrayList();
				
				foreach(CValidationResult result in Dictionary.Values)
					if(!result.IsValid)
						invalidResults.Add(result);
				
				return invalidResults;
			}
		}
		
		public ICollection InvalidPropertiesNames
		{
			get
			{
				ArrayList invalidPropertiesNames = new ArrayList();
				
				foreach(CValidationResult result in InvalidResults)
					invalidPropertiesNames.AddRange(result.Сonstraint.PropertiesNames);
				
				return invalidPropertiesNames;
			}
		}
		
		public bool IsValid
		{
			get
			{
				bool isValid = InvalidResults.Count == 0;
				
				return isValid;
			}
		}
		
		public static DialogResult MessageBox(IWin32Window owner, CValidationResults validationResults, bool showStandardMessage)
		{
			// Each description ends with a newline; with no failures and no standard text the
			// message is empty.
			string message = showStandardMessage ? "Some fields have invalid values.\n\n" : "";
			
			foreach(CValidationResult result in validationResults.InvalidResults)
				message += result.Сonstraint.Description + "\n";
			
			return CGui.MessageBox(owner, message);
		}
		
		public static DialogResult MessageBox(IWin32Window owner, CValidationResults validationResults)
		{
			DialogResult result = MessageBox(owner, validationResults, true);
			return result;
		}
		
		public static CValidationResults Validate(IDictionary constraints, object obj, bool includeManualConstraints)
		{
			CValidationResults validationResults = new CValidationResults();
			
			foreach (DictionaryEntry entry in constraints)
			{
				CConstraint constraint = (CConstraint)entry.Value;
				
				// An exact type check: subclasses of CConstraintManual are always evaluated.
				if(includeManualConstraints || constraint.GetType() != typeof(CConstraintManual))
				{
					CValidationResult validationResult = constraint.GetValidationResult(obj);
					
					validationResults.Add(entry.Key, validationResult);
				}
			}
			
			return validationResults;
		}
		
		public static CValidationResults Validate(IDictionary constraints, object obj)
		{
			return Validate(constraints, obj, false);
		}
	}
	
	/// <summary>
	/// Pairs a constraint with the outcome of checking it.
	/// </summary>
	public class CValidationResult
	{
		private CConstraint Сonstraint_;
		private bool IsValid_;
		
		public CValidationResult(CConstraint constraint, bool isValid)
		{
			Сonstraint = constraint;
			IsValid = isValid;
		}
		
		public CConstraint Сonstraint
		{
			get{ return Сonstraint_; }
			set{ Сonstraint_ = value; }
		}
		
		public bool IsValid
		{
			get{ return IsValid_; }
			set{ IsValid_ = value; }
		}
	}
}
