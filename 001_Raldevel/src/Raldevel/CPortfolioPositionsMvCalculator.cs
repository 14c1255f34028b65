/*
 * Singleton portfolio calculator that sums market values by wrapping the position MV calculator.
 * The single instance is created on first access to Instance.
 */
namespace Raldevel
{
	public class CPortfolioPositionsMvCalculator : CPortfolioPositionsCalculatorBase
	{
        static CPortfolioPositionsMvCalculator Instance_;
        private CPortfolioPositionsMvCalculator() : base(CPositionMvCalculator.Instance) { }
        public static CPortfolioPositionsMvCalculator Instance
        {
            get
            {
                if (Instance_ == null)
                    Instance_ = new CPortfolioPositionsMvCalculator();
                return Instance_;
            }
        }
	}
}
