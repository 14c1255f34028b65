/*
 * Values a trade by splitting it into its flows at the valuation date and summing the results of a
 * per-flow calculator. Only flows whose market-value component belongs to the requested MV type
 * are summed. The same flows drive the collection of market-data keys, and both methods skip the
 * flows when CanUse rejects the trade.
 */
namespace Raldevel
{
	using System;
	using System.Collections;

	using Raldevel.Trades;

	/// <summary>
	/// Uses current MvType to identify and call the appropriate CFlowCalculatorBase.
	/// </summary>
	public class CTradeCalculatorFlow : CTradeCalculatorBase
	{
		private CFlowCalculatorBase FlowCalculator_;

		#region Constructors.

		/// <summary>
		/// The flow calculator supplies the base function name, so it must not be null.
		/// </summary>
		public CTradeCalculatorFlow(CFlowCalculatorBase flowCalculator) : base(flowCalculator.FunctionName) 
		{
			FlowCalculator = flowCalculator;
		}

		#endregion Constructors.

        #region Properties.

		public CFlowCalculatorBase FlowCalculator
		{
			get { return FlowCalculator_; }
			set { FlowCalculator_ = value; }
		}
        #endregion Properties.

		#region Methods.

		public override object Calculate(CTrade trade, CMarketArgumentsValues args)
		{
			// NaN marks a trade this calculator cannot handle; an accepted trade with no matching
			// flows gives 0.
			double Result = double.NaN;
			CMvType MvType = args.MvType;

			if (CanUse(trade, args))
			{
				Result = 0;
				System.DateTime DateValuation = args.Date;
				ICollection Flows = trade.Flows(DateValuation);
				foreach (CFlow Flow in Flows)
				{
					// The component is decided from the flow and args.DateCurrent, while the flows
					// themselves come from args.Date.
					enmMvComponents Component = CMvComponentsLogic.Instance.GetFlowMvComponent(Flow, args.DateCurrent);
					if (MvType.ContainsMvComponent(Component))
					{
                        double M = (double) FlowCalculator.Calculate(Flow, args);
						Result += M;
					}
				}
			}
			return Result;
		}

		public override CMarketDataKeys GetMarketDataNeeded(CTrade trade, CMarketDataKeys keys, CMarketArgumentsValues args)
		{
			// Keys are threaded through every flow's calculator, so each call adds to the same
			// accumulator.
			if (keys == null) keys = new CMarketDataKeys();
			if (CanUse(trade, args))
			{
				System.DateTime DateValuation = args.Date;
				ICollection Flows = trade.Flows(DateValuation);
				foreach (CFlow Flow in Flows)
					keys = FlowCalculator.GetMarketDataNeeded(Flow, keys, args);
			}
			return keys;
		}

		#endregion Methods.
	}
}
