/*
 * Computes greeks for Asian options by reusing the Asian MV calculator's valuation, with the greek
 * mapped to a calculation function. Its market data needs are those of the MV calculator.
 */
using StructuredProducts;

using Raldevel;
using Raldevel.Trades;

namespace Trades
{
	/// <summary>
	/// Summary description for CTradeAsianOptionGreeksCalculator.
	/// </summary>
	public class CTradeAsianOptionGreeksCalculator: CTradeCalculatorBase
	{
		#region constructors and destructor
		/// <summary>
		/// Protected; the shared instance comes from Instance.
		/// </summary>
		protected CTradeAsianOptionGreeksCalculator()
		{
		}
		#endregion

		#region Instance

		private static CTradeAsianOptionGreeksCalculator Instance_;

		public static CTradeAsianOptionGreeksCalculator Instance
		{
			get 
			{
				if (Instance_ == null) Instance_ = new CTradeAsianOptionGreeksCalculator();
				return Instance_;
			}
		}
		#endregion

		#region CanUse

		public override bool CanUse(CTrade trade, CMarketArgumentsValues args) => trade is CTradeAsianOption;

		#endregion

		#region Calculate

		/// <summary>
		/// Returns NaN for a trade that is not an Asian option and 0.0 when the greek variable does
		/// not depend on the trade's asset. Otherwise it returns the MV calculator's result for the
		/// function mapped from the greek.
		/// </summary>
		public override object Calculate(CTrade trade, CMarketArgumentsValues args)
		{
			var result = double.NaN;
			if (CanUse(trade, args))
			{
				var tAsian = (CTradeAsianOption) trade;
				CPathDependentOptionPayoff payoff = CTradeAsianOptionMvCalculator.Instance.GetPayoff(tAsian);
				CGreekVariable greekVariable = args.GreekVariable;
				result = CCalculationsGreeks.Instance.GreekVariableDependOnAsset(greekVariable, trade.Asset) ? CTradeAsianOptionMvCalculator.Instance.CalculateMvOrDeltaForPathDependentOption(tAsian, args, payoff, CGreekVariable.FromGreekToFunction(greekVariable.Greek)) : 0.0;
			}
			return result;
		}
		#endregion

		public override CMarketDataKeys GetMarketDataNeeded(CTrade trade, CMarketDataKeys keys, CMarketArgumentsValues args)
		{
			keys = CTradeAsianOptionMvCalculator.Instance.GetMarketDataNeeded(trade, keys, args);
			return keys;
		}
	}
}
