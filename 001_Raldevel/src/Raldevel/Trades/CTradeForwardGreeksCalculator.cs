/*
 * Singleton that pairs the flow-based trade calculator with CFlowGreeksCalculator.Instance, so a
 * forward's result is summed over its flows.
 */
namespace Raldevel.Trades
{
	using Raldevel;

	/// <summary>
	/// Summary description for CTradeForwardGreeksCalculator.
	/// </summary>
	public class CTradeForwardGreeksCalculator : CTradeCalculatorFlow
	{
		#region Static Members.

		private static CTradeForwardGreeksCalculator Instance_;
		
		#endregion Static Members.

		#region Constructors.

		protected CTradeForwardGreeksCalculator() : base(CFlowGreeksCalculator.Instance) {}

		#endregion Constructors.
	
		#region Properties.

		public static CTradeForwardGreeksCalculator Instance 
		{ 
			get 
			{ 
				if (Instance_ == null) Instance_ = new CTradeForwardGreeksCalculator();
				return Instance_; 
			} 
		}

		#endregion Properties.

		#region Methods.
 
		public override bool CanUse(CTrade trade, CMarketArgumentsValues args)
		{
			// Uses is, so subclasses of CTradeForward are accepted too.
			return trade is CTradeForward;
		}

		#endregion Methods.
	}
}
