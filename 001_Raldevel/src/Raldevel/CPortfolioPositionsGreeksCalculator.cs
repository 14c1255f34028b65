/*
 * Singleton portfolio calculator that applies the position greeks calculator to each position and
 * sums the results through the base class. It is created on first access to Instance.
 */
namespace Raldevel
{
	public class CPortfolioPositionsGreeksCalculator : CPortfolioPositionsCalculatorBase
	{
        static CPortfolioPositionsGreeksCalculator Instance_;
        private CPortfolioPositionsGreeksCalculator() : base(CPositionGreeksCalculator.Instance) { }
        public static CPortfolioPositionsGreeksCalculator Instance
        {
            get
            {
                if (Instance_ == null)
                    Instance_ = new CPortfolioPositionsGreeksCalculator();
                return Instance_;
            }
        }
	}
}
