/*
 * Computes market value and greeks for barrier option trades. Each calculator turns the trade into
 * a barrier payoff and passes it to the Asian option calculator's shared path-dependent routine.
 * Both calculators are singletons created on first access. Both accept only CTradeBarrierOption
 * and return NaN for any other trade. The greeks calculator reuses the MV calculator's payoff
 * builder and its market-data keys, so both request the same data.
 */
using System;
using Trades;
using Raldevel;
using Raldevel.Trades;
using static BaseClasses.Functions;
using Raldevel.MarketData;
using StructuredProducts;

namespace Trades
{
	public class CTradeBarrierOptionMvCalculator : CTradeCalculatorBase
	{
		protected CTradeBarrierOptionMvCalculator()
		{ }
		private static CTradeBarrierOptionMvCalculator Instance_;
		public static CTradeBarrierOptionMvCalculator Instance
		{
			get
			{
				// The instance is created on first read; the protected constructor sends outside
				// callers through this property.
				if (Instance_ == null) Instance_ = new CTradeBarrierOptionMvCalculator();
				return Instance_;
			}
		}

		public override bool CanUse(CTrade trade, CMarketArgumentsValues args)
		{ return (trade is CTradeBarrierOption); }

		public override object Calculate(CTrade trade, CMarketArgumentsValues args)
		{
			// NaN is the result for any trade that CanUse rejects.
			double res = Double.NaN;
			if (CanUse(trade, args))
			{
				CTradeBarrierOption tradeBarrierOption = trade as CTradeBarrierOption;
				CPathDependentOptionPayoff payoff = GetPayoff(tradeBarrierOption);
				// FullMV tells the shared path-dependent routine to return the full market value.
				res = CTradeAsianOptionMvCalculator.Instance.CalculateMvOrDeltaForPathDependentOption(tradeBarrierOption, args, payoff, CCalculationsOptions.enmFunctions.FullMV);
			}
			return res;
		}

		public override CMarketDataKeys GetMarketDataNeeded(CTrade trade, CMarketDataKeys keys, CMarketArgumentsValues args)
		{
			if (keys == null) keys = new CMarketDataKeys();
			// Other trades get their keys back unchanged, but a null input still yields a new
			// empty set.
			if (CanUse(trade, args))
			{
				CTradePathDependentOption tradePathDependentOption = trade as CTradePathDependentOption;
				keys = CTradeAsianOptionMvCalculator.Instance.GetBaseMarketDataNeededForPathDependentOption(tradePathDependentOption, keys, args);
			}
			return keys;
		}

		/// <summary>
		/// Copies only the four barrier fields into a new payoff; the trade's PdoPayoff property
		/// applies further setup afterwards.
		/// </summary>
		public CPathDependentOptionPayoff GetPayoff(CTradeBarrierOption option)
		{
			CBarrierOptionPayoff barrierOption = new CBarrierOptionPayoff();
			barrierOption.IsKnockIn = option.IsKnockIn;
			barrierOption.IsUp = option.IsUp;
			barrierOption.Barrier = option.Barrier;
			barrierOption.Rebate = option.Rebate;
			return barrierOption;
		}
	}

	public class CTradeBarrierOptionGreeksCalculator : CTradeCalculatorBase
	{
		protected CTradeBarrierOptionGreeksCalculator()
		{ }
		private static CTradeBarrierOptionGreeksCalculator Instance_;
		public static CTradeBarrierOptionGreeksCalculator Instance
		{
			get
			{
				if (Instance_ == null) Instance_ = new CTradeBarrierOptionGreeksCalculator();
				return Instance_;
			}
		}

		public override bool CanUse(CTrade trade, CMarketArgumentsValues args)
		{ return (trade is CTradeBarrierOption); }

		public override object Calculate(CTrade trade, CMarketArgumentsValues args)
		{
			double res = Double.NaN;
			if (CanUse(trade, args))
			{
				// A direct cast is enough here, because CanUse has already confirmed the type.
				CTradeBarrierOption tradeBarrierOption = (CTradeBarrierOption)trade;
				CPathDependentOptionPayoff payoff = CTradeBarrierOptionMvCalculator.Instance.GetPayoff(tradeBarrierOption);
				CGreekVariable greekVar = args.GreekVariable;
				// When the greek's variable does not depend on the trade's asset, the result is 0
				// and no pricing runs. Otherwise the greek is mapped to a calculation function and
				// run through the same routine as MV.
				res = (CCalculationsGreeks.Instance.GreekVariableDependOnAsset(greekVar, trade.Asset)) ? CTradeAsianOptionMvCalculator.Instance.CalculateMvOrDeltaForPathDependentOption(tradeBarrierOption, args, payoff, CGreekVariable.FromGreekToFunction(greekVar.Greek)) : 0;
			}
			return res;
		}

		public override CMarketDataKeys GetMarketDataNeeded(CTrade trade, CMarketDataKeys keys, CMarketArgumentsValues args)
		{
			// Delegating keeps the greeks' market data identical to the data that MV requests.
			keys = CTradeBarrierOptionMvCalculator.Instance.GetMarketDataNeeded(trade, keys, args);
			return keys;
		}

	}

}
