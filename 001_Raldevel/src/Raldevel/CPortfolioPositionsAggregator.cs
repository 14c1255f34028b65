using System.Collections.Generic;

namespace Raldevel
{
	/// <summary>
	/// Merges positions into a list: a position equal to one already held (under the context)
	/// adds its quantity to it, any other is appended. Works on the list it is given.
	/// </summary>
	public class CPortfolioPositionsAggregator
	{
		#region LifeCycle

		public CPortfolioPositionsAggregator(List<CPosition> positions)
		{
			Positions_ = positions;
		}

		#endregion

		#region Properties

		private List<CPosition> Positions_;
		public List<CPosition> Positions
		{
			get { return Positions_; }
		}

		private CPortfolioPositionsAggregateContext Context_;
		/// <summary>
		/// CPortfolioPositionsAggregateContext.DefaultContext unless set.
		/// </summary>
		public CPortfolioPositionsAggregateContext Context
		{
			get { return Context_ == null ? CPortfolioPositionsAggregateContext.DefaultContext : Context_; }
			set { Context_ = value; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// The held position equal to the given one, or null.
		/// </summary>
		public CPosition GetPosition(CPosition position)
		{
			CPosition result = null;
			foreach (CPosition held in Positions)
			{
				if (held.Equals(position, Context))
				{
					result = held;
					break;
				}
			}
			return result;
		}

		public void AddAndAggregatePosition(CPosition position)
		{
			CPosition held = GetPosition(position);
			if (held != null)
				held.Quantity += position.Quantity;
			else
				Positions.Add(position);
		}

		#endregion
	}
}
