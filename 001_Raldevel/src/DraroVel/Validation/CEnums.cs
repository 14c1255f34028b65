/*
 * Comparison operators for validation rules, and whether a validation table shows all rows or only
 * invalid ones.
 */
namespace DraroVel.Validation
{
	public enum enmOperators
	{
		Equal = 0,
		Greater = 1,
		GreaterEqual = 2,
		Less = 3,
		LessEqual = 4,
		NotEqual = 5
	}

	public enum enmTableValidationViewMode
	{                   
		All, 
		OnlyInvalid
	}
}
