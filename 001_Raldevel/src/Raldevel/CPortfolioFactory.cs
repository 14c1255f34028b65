namespace Raldevel
{
	/// <summary>
	/// Holds how portfolios are built for valuation: as single-asset portfolios of trades and
	/// flows, or as aggregated positions. The miscellaneous settings set DefaultMode.
	/// </summary>
	public class CPortfolioFactory
	{
		#region Types

		public enum enmPortfolioCreationMode
		{
			Trades,
			Positions
		}

		#endregion

		#region Singleton

		private static CPortfolioFactory Instance_;

		public CPortfolioFactory()
		{
		}

		public static CPortfolioFactory Instance
		{
			get
			{
				if (Instance_ == null)
					Instance_ = new CPortfolioFactory();
				return Instance_;
			}
		}

		#endregion

		#region Properties

		private enmPortfolioCreationMode DefaultMode_ = enmPortfolioCreationMode.Trades;
		public enmPortfolioCreationMode DefaultMode
		{
			get { return DefaultMode_; }
			set { DefaultMode_ = value; }
		}

		#endregion
	}
}
