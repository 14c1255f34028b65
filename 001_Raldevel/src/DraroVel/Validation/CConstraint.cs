/*
 * Base for validation rules: subclasses decide IsValid and may give property names and a
 * description, while GetValidationResult pairs a rule with its outcome.
 */
using DraroVel;
using System.Collections;

namespace DraroVel.Validation
{
	public abstract class CConstraint
	{	
		public abstract bool IsValid(object obj);
		
		public virtual ICollection PropertiesNames{ get{return null;} }

		/// <summary>
		/// Description calls GetDescription with no property info.
		/// </summary>
		public virtual string Description { get { return GetDescription(null); } }

		public virtual string GetDescription(Settings.CPropertyInfoCollection propertiesInfo)
		{
			return "";
		}

		public CValidationResult GetValidationResult(object obj)
		{
			bool isValid = IsValid(obj);
			CValidationResult validationResult = new CValidationResult(this, isValid);
			return validationResult;
		}

		public override string ToString()
		{
			return Description;
		}
	}
}
