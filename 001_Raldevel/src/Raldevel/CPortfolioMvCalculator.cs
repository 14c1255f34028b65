/*
 * Provides one lazily created portfolio calculator pairing CFlowMvCalculator with
 * CTradeMvCalculator, reached only through Instance because its constructor is private.
 */
using DbObjects;
using Raldevel.Trades;
using Raldevel.MarketData;
using Log;

namespace Raldevel
{
	public class CPortfolioMvCalculator: CPortfolioCalculatorBase
	{
		private static CPortfolioMvCalculator Instance_;

		private CPortfolioMvCalculator(): base(CFlowMvCalculator.Instance, CTradeMvCalculator.Instance)
		{
		}
		public static CPortfolioMvCalculator Instance
		{
			get
			{
				if (Instance_ == null) Instance_ = new CPortfolioMvCalculator();
				return Instance_;
			}
		}
	}
}
