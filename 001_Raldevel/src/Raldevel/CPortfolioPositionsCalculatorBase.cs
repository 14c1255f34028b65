/*
 * Lifts a single-position calculator to a whole portfolio. A portfolio is accepted only when every
 * position is, results are summed, and market-data keys are gathered position by position into one
 * set. The concrete subclasses only choose which position calculator to wrap.
 */
using Log;

namespace Raldevel
{
	public class CPortfolioPositionsCalculatorBase
	{
        private CPositionCalculatorBase PositionCalculator_;
        public CPortfolioPositionsCalculatorBase(CPositionCalculatorBase positionCalculator)
        {
            PositionCalculator = positionCalculator;
        }

        public CPositionCalculatorBase PositionCalculator
        {
            get { return PositionCalculator_; }
            set { PositionCalculator_ = value; }
        }

        public string FunctionName { get { return PositionCalculator.FunctionName; } }

        /// <summary>
        /// An empty portfolio is accepted; the first rejected position ends the scan with false.
        /// </summary>
        public virtual bool CanUse(CPortfolioPositions portfolio, CMarketArgumentsValues args)
        {
            bool res = true;
            foreach (CPosition position in portfolio.Positions)
                if (!PositionCalculator.CanUse(position, args))
                {
                    res = false;
                    break;
                }
            return res;
        }

        /// <summary>
        /// Only boxed double results are added, so null or other objects are skipped, while a NaN
        /// makes the total NaN (120 + NaN + 30 gives NaN). args.OperationLogSimple must be set,
        /// since it gets a separator after each position and the total at the end.
        /// </summary>
        public virtual object Calculate(CPortfolioPositions portfolio, CMarketArgumentsValues args)
        {
            double sumMv = 0;
            COperationLogSimple oper_ = args.OperationLogSimple;
            object obj;
            foreach (CPosition position in portfolio.Positions)
            {
                obj = PositionCalculator.Calculate(position, args);
                if (obj is double)
                {
                    sumMv += (double)obj;
                }
                oper_.AddSeparator();
            }
            oper_.Add("Portfolio MV = {0}", sumMv);
            return sumMv;
        }

        public virtual CMarketDataKeys GetMarketDataNeeded(CPortfolioPositions portfolio, CMarketArgumentsValues args, CMarketDataKeys keys)
        {
            if (keys == null)
                keys = new CMarketDataKeys();

            // Each call's return value is not used, so keys collect only through the set passed
            // in.
            foreach (CPosition position in portfolio.Positions)
                PositionCalculator.GetMarketDataNeeded(position, args, keys);

            return keys;
        }

        public override string ToString()
        {
            return FunctionName;
        }
    }
}
