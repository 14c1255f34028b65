/*
 * Provides one lazily created portfolio calculator that pairs CFlowGreeksCalculator with
 * CTradeGreeksCalculator; the private constructor leaves Instance as the only way to get it.
 */
using Log;

namespace Raldevel
{
	public class CPortfolioGreeksCalculator: CPortfolioCalculatorBase
	{
		private static CPortfolioGreeksCalculator Instance_;

		private CPortfolioGreeksCalculator(): base(CFlowGreeksCalculator.Instance, CTradeGreeksCalculator.Instance)
		{
		}
		public static CPortfolioGreeksCalculator Instance
		{
			get
			{
				if (Instance_ == null) Instance_ = new CPortfolioGreeksCalculator();
				return Instance_;
			}
		}
	}
}
