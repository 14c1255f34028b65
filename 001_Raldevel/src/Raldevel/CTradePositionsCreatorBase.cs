namespace Raldevel
{
	using System.Collections.Generic;
	using Raldevel.Trades;

	/// <summary>
	/// Summary description for CTradePositionsCreatorBase.
	/// </summary>
	public abstract class CTradePositionsCreatorBase
	{
		#region Methods.

		public abstract bool CanUse(CTrade trade, CMarketArgumentsValues args);

		public abstract List<CPosition> CreatePositions(Raldevel.Trades.CTrade trade, CMarketArgumentsValues args);

		/// <summary>
		/// Returns a key to identify the state of the trade parameters that determine creation of
		/// positions. Default is null: use a positions creator object that is shared among all trades of the same type.
		/// </summary>
		/// <param name="trade"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		public virtual object GetTradeKey(Raldevel.Trades.CTrade trade, CMarketArgumentsValues args)
		{
			// A non-null key lets creators keep separate state per distinct trade setup.
			return null;
		}

		/// <summary>
		/// Concatenates per-trade results in input order; an empty list gives an empty result.
		/// </summary>
		public virtual List<CPosition> CreatePositions(List<Raldevel.Trades.CTrade> trades, CMarketArgumentsValues args)
		{
			List<CPosition> Result = new List<CPosition>();
			foreach (Raldevel.Trades.CTrade Trade in trades)
			{
				List<CPosition> list = CreatePositions(Trade, args);
				Result.AddRange(list);
			}
			return Result;
		}

		/// <summary>
		/// Base creators need no market data and just return the keys, created if null.
		/// </summary>
		public virtual CMarketDataKeys GetMarketDataNeeded(Raldevel.Trades.CTrade trade, CMarketArgumentsValues args, CMarketDataKeys keys)
		{
			if (keys == null) keys = new CMarketDataKeys();
			return keys;
		}

		#endregion Methods.
	}
}
