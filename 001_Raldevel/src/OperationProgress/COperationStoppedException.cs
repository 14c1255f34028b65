/*
 * User-facing exception signalling that the user stopped a running operation, with a fixed
 * message.
 */
using DraroVel.Validation;

namespace OperationProgress
{
    public class COperationStoppedException : UserException
    {
        public COperationStoppedException()
            : base()
        {
        }

        public override string UserMessage
        {
            get { return "Operation was stopped by user."; }
        }
    }
}
