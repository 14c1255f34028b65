using System.Collections;

namespace DraroVel.Validation
{
	/// <summary>
	/// IValidation interface summary.
	/// </summary>
	public interface IValidation
	{
		/// <summary>
		/// Rules checked by Validate, with the results returned.
		/// </summary>
		IDictionary Constraints{get;}

		CValidationResults Validate();

		bool IsValid{get;}
	}
}
