/*
 * Describes one named operation, with a flag saying whether it may be executed and a free-text
 * description. All three values come from the constructor and stay writable afterwards through
 * their properties. The class only stores these values and has no other logic; nothing here checks
 * the flag against the operation name.
 */
namespace DraroVel
{
    public class COperationRight
    {
        public COperationRight(string operationName, bool allowExecuting, string description)
        {
            OperationName = operationName;
            AllowExecuting = allowExecuting;
            Description = description;
        }

        #region   Properties

            private string OperationName_;
            public string OperationName
            {
                get
                {
                    return OperationName_;
                }

                set
                {
                    OperationName_ = value;
                }
            }

            private bool AllowExecuting_;
            public bool AllowExecuting
            {
                get
                {
                    return AllowExecuting_;
                }

                set
                {
                    AllowExecuting_ = value;
                }
            }

            private string Description_;
            public string Description
            {
                get
                {
                    return Description_;
                }

                set
                {
                    Description_ = value;
                }
            }
        #endregion
    }
}
