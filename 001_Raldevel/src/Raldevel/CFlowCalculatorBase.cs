/*
 * Base for calculators that turn one flow plus market arguments into a result. By default it
 * accepts every flow, adds no market-data keys to those passed in, and is named after its runtime
 * type.
 */
using Log;

namespace Raldevel
{
    public abstract class CFlowCalculatorBase
    {
        public CFlowCalculatorBase()
        {
            FunctionName_ = GetType().ToString();
        }
        public CFlowCalculatorBase(string functionName)
        {
            FunctionName_ = functionName;
        }

        private string FunctionName_;
        public virtual string FunctionName { get { return FunctionName_; } }

        public virtual bool CanUse(CFlow flow, CMarketArgumentsValues args)
        {
            return true;
        }

        /// <summary>
        /// Results are returned as object; the MV and Greeks subclasses return a boxed double.
        /// </summary>
        public abstract object Calculate(CFlow flow, CMarketArgumentsValues args);

        public virtual CMarketDataKeys GetMarketDataNeeded(CFlow flow, CMarketDataKeys keys, CMarketArgumentsValues args)
        {
            if (keys == null)
                keys = new CMarketDataKeys();

            return keys;
        }

        public override string ToString()
        {
            return FunctionName;
        }
    }
}
