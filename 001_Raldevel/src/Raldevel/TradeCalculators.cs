namespace Raldevel
{
	/// <summary>
	/// Calculates the market value of a forward or option trade, exotic options included.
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
					// Calculators are kept in the order forward, the exotic options, then option: the
					// exotic option trades are options too, so they must be met before the option one.
					Instance_.Calculators.Add(Trades.CTradeForwardMvCalculator.Instance);
					Instance_.Calculators.Add(global::Trades.CTradeBarrierOptionMvCalculator.Instance);
					Instance_.Calculators.Add(global::Trades.CTradeBinaryOptionMvCalculator.Instance);
					Instance_.Calculators.Add(global::Trades.CTradeLookbackOptionMvCalculator.Instance);
					Instance_.Calculators.Add(global::Trades.CTradeAsianOptionMvCalculator.Instance);
					Instance_.Calculators.Add(Trades.CTradeOptionMvCalculator.Instance);
				}
				return Instance_;
			}
		}
	}

	/// <summary>
	/// Calculates the greeks of a forward or option trade, exotic options included.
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
					Instance_.Calculators.Add(global::Trades.CTradeBarrierOptionGreeksCalculator.Instance);
					Instance_.Calculators.Add(global::Trades.CTradeBinaryOptionGreeksCalculator.Instance);
					Instance_.Calculators.Add(global::Trades.CTradeLookbackOptionGreeksCalculator.Instance);
					Instance_.Calculators.Add(global::Trades.CTradeAsianOptionGreeksCalculator.Instance);
					Instance_.Calculators.Add(Trades.CTradeOptionGreeksCalculator.Instance);
				}
				return Instance_;
			}
		}
	}
}
