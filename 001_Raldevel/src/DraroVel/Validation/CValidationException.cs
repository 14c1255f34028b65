/*
 * An exception carrying the failed validation results together with the object that produced them;
 * ThrowValidationExceptionIfNeeded raises it.
 */
namespace DraroVel.Validation
{
	public class CValidationException : UserException
	{
        public CValidationException(CValidationResults validationResults, IValidation validationObject)
		{
            this.ValidationResults_ = validationResults;
            this.ValidationObject_ = validationObject;
		}

        private CValidationResults ValidationResults_;
        private IValidation ValidationObject_;

        public CValidationResults ValidationResults { get { return ValidationResults_; } }
        public IValidation ValidationObject { get { return ValidationObject_; } }

        public override string UserMessage
        {
            get
            {
                // Counts only the invalid results, and the plural "s" is added only for counts
                // above one, so 0 gives "0 error found.".
                int count = this.ValidationResults.InvalidResults.Count;
                string res = string.Format("Some of the parameters have wrong values. {0} error{1} found.", count, count > 1 ? "s" : "");
                return res;
            }
        }

        public static void ThrowValidationExceptionIfNeeded(IValidation obj)
        {
            // Validate runs once, and the exception keeps that same result set.
            CValidationResults vr = obj.Validate();
            bool Valid = vr.IsValid;
            if (!Valid)
                throw new CValidationException(vr, obj);
        }
    }
}
