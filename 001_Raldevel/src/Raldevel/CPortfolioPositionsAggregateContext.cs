namespace Raldevel
{
	/// <summary>
	/// Tells which dimensions are ignored when two positions are compared for aggregation: with a
	/// flag set, positions of different portfolios, branches or counterparties are merged.
	/// </summary>
	public class CPortfolioPositionsAggregateContext
	{
		#region LifeCycle

		public CPortfolioPositionsAggregateContext()
		{
		}

		public CPortfolioPositionsAggregateContext(bool aggregatePortfolios, bool aggregateBranchs, bool aggregateCtpts)
		{
			AggregatePortfolios = aggregatePortfolios;
			AggregateBranchs = aggregateBranchs;
			AggregateCtpts = aggregateCtpts;
		}

		#endregion

		#region Static

		private static CPortfolioPositionsAggregateContext DefaultContext_;
		/// <summary>
		/// Aggregates nothing: positions match only with the same portfolio, branch and
		/// counterparty.
		/// </summary>
		public static CPortfolioPositionsAggregateContext DefaultContext
		{
			get
			{
				if (DefaultContext_ == null)
					DefaultContext_ = new CPortfolioPositionsAggregateContext();
				return DefaultContext_;
			}
		}

		#endregion

		#region Properties

		private bool AggregatePortfolios_;
		public bool AggregatePortfolios
		{
			get { return AggregatePortfolios_; }
			set { AggregatePortfolios_ = value; }
		}

		private bool AggregateBranchs_;
		public bool AggregateBranchs
		{
			get { return AggregateBranchs_; }
			set { AggregateBranchs_ = value; }
		}

		private bool AggregateCtpts_;
		public bool AggregateCtpts
		{
			get { return AggregateCtpts_; }
			set { AggregateCtpts_ = value; }
		}

		#endregion
	}
}
