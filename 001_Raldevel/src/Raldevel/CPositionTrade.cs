using System;
using DbObjects;
using Raldevel.Trades;

namespace Raldevel
{
	/// <summary>
	/// Сделка
	/// </summary>	
	//V3.0.1
	public abstract class CPositionTrade : CPosition
	{
		#region private members
		private CCtpt Branch_; //Филиал
		private CCtpt Ctpt_; //Контрагент
		#endregion private members
		#region ctors
		/// <summary>
		/// A null trade falls back to the default asset, zero quantity and default portfolio,
		/// branch and counterparty.
		/// </summary>
		public CPositionTrade(CTrade trade) : base ((trade != null ? trade.Asset : CDefaultValues.Instance.DefaultAsset), (trade != null ? trade.QuantitySign : 0))
		{
			if(trade != null)
			{
				Portfolio = trade.Book; //V3.0
				Branch = trade.Branch;
				Ctpt = trade.Ctpt;
			}
			else
			{
				Portfolio = CDefaultValues.Instance.DefaultPortfolio;
				Branch = CDefaultValues.Instance.DefaultBranch;
				Ctpt = CDefaultValues.Instance.DefaultCtpt;
			}
		}
		#endregion ctors
		#region public methods
		public abstract CTrade GetTrade(CMarketArgumentsValues args);
		#endregion public methods
		#region public properties
		public CCtpt Branch
		{
			get
			{
				// Null is stored internally and NullCtpt is exposed, the same pattern as Asset and
				// Portfolio.
				return Branch_ == null ? CPlNullObjects.Instance.NullCtpt : Branch_;
			}
			set
			{
				Branch_ = value == CPlNullObjects.Instance.NullCtpt ? null : value;
			}
		}
		public CCtpt Ctpt
		{
			get
			{
				return Ctpt_ == null ? CPlNullObjects.Instance.NullCtpt : Ctpt_;
			}
			set
			{
				Ctpt_ = value == CPlNullObjects.Instance.NullCtpt ? null : value;
			}
		}
		#endregion public methods
		#region public methods
		/// <summary>
		/// Adds branch and counterparty checks, each skipped when the context aggregates that
		/// dimension.
		/// </summary>
		public override bool Equals(CPosition position, CPortfolioPositionsAggregateContext context)
		{
			CPositionTrade posTrade = position as CPositionTrade;
			bool b = posTrade != null 
				&& base.Equals(position, context)
				&& (context.AggregateBranchs || Branch == posTrade.Branch)
				&& (context.AggregateCtpts || Ctpt == posTrade.Ctpt);
			return b;
		}
		#endregion public methods
	}
}
