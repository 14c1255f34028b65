/*
 * Values a portfolio by running a flow calculator and a trade calculator over every flow and trade
 * of its trade-holding assets; subclasses choose the pair. CanUse, Calculate and
 * GetMarketDataNeeded walk the same structure. All three skip assets that are not
 * CPortfolioAssetTrades.
 */
using BaseClasses;
using Raldevel.Curves;
using Raldevel.Trades;
using Raldevel.MarketData;
using DbObjects;
using Log;

namespace Raldevel
{
	public class CPortfolioCalculatorBase
	{
		private CFlowCalculatorBase FlowCalculator_;
		private CTradeCalculatorBase TradeCalculator_;

		public CPortfolioCalculatorBase(CFlowCalculatorBase flowCalculator, CTradeCalculatorBase tradeCalculator)
		{
			FlowCalculator = flowCalculator;
			TradeCalculator = tradeCalculator;
		}
		public CFlowCalculatorBase FlowCalculator
		{
			get
			{
				return FlowCalculator_;
			}
			set
			{
				FlowCalculator_ = value;
			}
		}
		public CTradeCalculatorBase TradeCalculator
		{
			get
			{
				return TradeCalculator_;
			}
			set
			{
				TradeCalculator_ = value;
			}
		}

		/// <summary>
		/// Names the whole calculator after its trade calculator's FunctionName, and ToString
		/// returns the same.
		/// </summary>
		public string FunctionName
		{
			get
			{
				return TradeCalculator.FunctionName;
			}
		}
		/// <summary>
		/// Returns true only if both calculators accept every flow and trade, and the first refusal
		/// ends both loops. A portfolio with no trade-holding assets gives true.
		/// </summary>
		public virtual bool CanUse(CPortfolioBase portfolio, CMarketArgumentsValues args)
		{
			bool res= true;
						
			foreach (CPortfolioAsset mcPA in portfolio.PortfolioAssets)
			{
				if (mcPA is CPortfolioAssetTrades)
				{
					CPortfolioAssetTrades pat= (CPortfolioAssetTrades) mcPA;
					foreach (CFlow flow in pat.Flows)
						if (!FlowCalculator.CanUse(flow, args))
						{
							res= false;
							break;
						}
					if (!res)
					{
						break;
					}
					foreach (CTrade trade in pat.Trades)
						if (!TradeCalculator.CanUse(trade, args))
						{
							res= false;
							break;
						}
					if (!res)
					{
						break;
					}
				}
			}
			return res;
		}
		/// <summary>
		/// Adds up results that are doubles and ignores any other return, so a calculator can leave
		/// an item out by returning a non-double. A separator is logged after each item and the
		/// total after the loops. An empty portfolio returns 0.
		/// </summary>
		public virtual object Calculate(CPortfolioBase portfolio, CMarketArgumentsValues args)
		{
			double pv = 0;
			COperationLogSimple op;

			op = args.OperationLogSimple;
			foreach (CPortfolioAsset mcPA in portfolio.PortfolioAssets)
			{
				if (mcPA is CPortfolioAssetTrades)
				{
					CPortfolioAssetTrades pat = (CPortfolioAssetTrades)mcPA;
					foreach (CFlow flow in pat.Flows)
					{
						object Val= FlowCalculator.Calculate(flow, args);
						if (Val is double) pv += (double) Val;
						op.AddSeparator();
					}
					foreach (CTrade trade in pat.Trades)
					{
						object Val= TradeCalculator.Calculate(trade, args);
						if (Val is double) pv += (double) Val;
						op.AddSeparator();
					}
				}
			}
			op.Add("Portfolio MV = {0}", pv);
			return pv;
		}
		public virtual CMarketDataKeys GetMarketDataNeeded(CPortfolioBase portfolio, CMarketDataKeys keys, CMarketArgumentsValues args)
		{
			// Keys from every flow and trade go into one collection, either the caller's or a new
			// one, so results can build up across calls.
			if (keys == null) keys = new CMarketDataKeys();
			foreach (CPortfolioAsset mcPA in portfolio.PortfolioAssets)
			{
				if (mcPA is CPortfolioAssetTrades)
				{
					CPortfolioAssetTrades pat = (CPortfolioAssetTrades) mcPA;
					foreach (CFlow flow in pat.Flows) FlowCalculator.GetMarketDataNeeded(flow, keys, args);
					foreach (CTrade trade in pat.Trades) TradeCalculator.GetMarketDataNeeded(trade, keys, args);
				}
			}
			return keys;
		}
		public override string ToString()
		{
			return FunctionName;
		}
	}
}
