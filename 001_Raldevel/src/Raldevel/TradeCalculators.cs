namespace Raldevel
{
	/// <summary>
	/// Calculates the market value of a forward or option trade.
	///</summary>
	public class CTradeMvCalculator : CTradeCalculatorSelector
	{
		private static CTradeMvCalculator Instance_;
		
		private CTradeMvCalculator() : base("MV")
		{
		}
		
		public static CTradeMvCalculator Instance
		{
			get
			{
				// The instance is created lazily with no locking, and it is created before its
				// calculators are added, so the selector is not fully built until those calls
				// return.
				if(Instance_ == null)
				{
					Instance_ = new CTradeMvCalculator();
					// Calculators are kept in the order forward, then option.
					Instance_.Calculators.Add(Trades.CTradeForwardMvCalculator.Instance);
					Instance_.Calculators.Add(Trades.CTradeOptionMvCalculator.Instance);
				}
				return Instance_;
			}
		}
	}

	/// <summary>
	/// Calculates the greeks of a forward or option trade.
	///</summary>
	public class CTradeGreeksCalculator : CTradeCalculatorSelector
	{
		private static CTradeGreeksCalculator Instance_;
		
		private CTradeGreeksCalculator() : base("Greeks")
		{
		}
		
		public static CTradeGreeksCalculator Instance
		{
			get
			{
				if(Instance_ == null)
				{
					Instance_ = new CTradeGreeksCalculator();
					Instance_.Calculators.Add(Trades.CTradeForwardGreeksCalculator.Instance);
					Instance_.Calculators.Add(Trades.CTradeOptionGreeksCalculator.Instance);
				}
				return Instance_;
			}
		}
	}
}
