/*
 * Singleton that pairs the flow-based trade calculator with CFlowMvCalculator.Instance, so a
 * forward's value is summed over its flows.
 */
namespace Raldevel.Trades
{
	using Raldevel;

	/// <summary>
	/// Summary description for CTradeForwardMvCalculator.
	/// </summary>
	public class CTradeForwardMvCalculator : CTradeCalculatorFlow
	{
		#region Static Members.

		private static CTradeForwardMvCalculator Instance_;
		
		#endregion Static Members.

		#region Constructors.

		protected CTradeForwardMvCalculator() : base(CFlowMvCalculator.Instance) {}

		#endregion Constructors.
	
		#region Properties.

		public static CTradeForwardMvCalculator Instance 
		{ 
			get 
			{ 
				if (Instance_ == null) Instance_ = new CTradeForwardMvCalculator();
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
