/*
 * Provides one shared option market-value calculator, constructed on CFlowMvCalculator.Instance.
 */
namespace Raldevel.Trades
{
	public class CTradeOptionMvCalculator : CTradeCalculatorFlow
	{
		static CTradeOptionMvCalculator Instance_;

		protected CTradeOptionMvCalculator(): base(CFlowMvCalculator.Instance)
		{}

		public static CTradeOptionMvCalculator Instance
		{
			get
			{
				if (Instance_ == null)
					Instance_ = new CTradeOptionMvCalculator();

				return Instance_;
			}
		}

		public override bool CanUse(CTrade trade, CMarketArgumentsValues args)
		{
			// Accepts any trade that is a CTradeOption; the market arguments play no part.
			return (trade is CTradeOption);
		}
	}				
}
