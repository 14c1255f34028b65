/*
 * Collects portfolio positions and routes every addition through a lazily created aggregator that
 * wraps the position list. For a lookup, the positions manager builds a template position for an
 * asset or a future asset flow. The aggregator is then asked for a matching existing position,
 * which is cast to the wanted subtype. Trades become positions through the trade positions creator
 * before aggregation. Asset inflows and outflows become current or future asset positions
 * depending on their date.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Raldevel {
	public class CPortfolioPositions {
		List<CPosition> Positions_;
		CPortfolioPositionsAggregator Aggregator_;

		public CPortfolioPositions() { }

		public CPortfolioPositions(IList<CPosition> positions) {
			// Copies the caller's list into a new List, so later changes to the caller's list
			// aren't seen here.
			Positions_ = new List<CPosition>(positions);
		}

		public IEnumerable<CPosition> Positions {
			get { return PositionsList; }
		}

		List<CPosition> PositionsList {
			get {
				if (Positions_ == null)
					Positions_ = new List<CPosition>();
				return Positions_;
			}
		}

		public CPortfolioPositionsAggregator Aggregator {
			get {
				if (Aggregator_ == null)
					Aggregator_ = new CPortfolioPositionsAggregator(PositionsList);
				return Aggregator_;
			}
		}

		public string PortfolioDescription {
			get {
				StringBuilder result = new StringBuilder();
				foreach (CPosition position in Positions) {
					string s = position.PositionDescription;
					result.AppendLine(s);
				}
				string s1 = result.ToString();
				return s1;
			}
		}

		public CPosition GetPosition(CPosition position) {
			CPosition result = Aggregator.GetPosition(position);
			return result;
		}

		public CPositionAsset GetPositionAsset(DbObjects.CAsset asset) {
			CPositionAsset positionAsset = CPortfolioPositionsManager.Instance.CreatePositionAsset(asset);
			// The as-cast yields null when there is no match or the match is of another type. The
			// security, currency and future-flow variants narrow further in the same way.
			CPositionAsset result = GetPosition(positionAsset) as CPositionAsset;
			return result;
		}

		public CPositionSecurity GetPositionSecurity(DbObjects.CAsset asset) {
			CPositionSecurity result = GetPositionAsset(asset) as CPositionSecurity;
			return result;
		}

		public CPositionCurrency GetPositionCurrency(DbObjects.CCurrency currency) {
			CPositionCurrency result = GetPositionAsset(currency) as CPositionCurrency;
			return result;
		}

		public CPositionFutureAssetFlow GetPositionFutureAssetFlow(DbObjects.CAsset asset, DateTime date) {
			var positionFuture = CPortfolioPositionsManager.Instance.CreatePositionFutureAsset(asset, date);
			CPositionFutureAssetFlow result = GetPosition(positionFuture) as CPositionFutureAssetFlow;
			return result;
		}

		public CPositionFutureSecurityFlow GetPositionFutureSecurityFlow(DbObjects.CAsset asset, DateTime date) {
			CPositionFutureSecurityFlow result = GetPositionFutureAssetFlow(asset, date) as CPositionFutureSecurityFlow;
			return result;
		}

		public CPositionFutureCurrencyFlow GetPositionFutureCurrencyFlow(DbObjects.CCurrency currency, DateTime date) {
			CPositionFutureCurrencyFlow result = GetPositionFutureAssetFlow(currency, date) as CPositionFutureCurrencyFlow;
			return result;
		}

		public void AddPosition(CPosition position) {
			CPosition existedPosition = GetPosition(position);
			// Only AddPosition rejects an existing match, by throwing ArgumentException. The
			// AddAndAggregate methods pass positions straight to the aggregator without this
			// check.
			if (existedPosition != null)
				throw new ArgumentException("Position is already exist in portfolio.");
			AddAndAggregatePosition(position);
		}

		public void AddAndAggregatePosition(CPosition position) {
			Aggregator.AddAndAggregatePosition(position);
		}

		public void AddAndAggregatePositions(IEnumerable<CPosition> positions) {
			foreach (CPosition position in positions)
				AddAndAggregatePosition(position);
		}

		public void AddAssetInflowOutflow(DbObjects.CAssetInflowOutflow assetInflowOutflow, DateTime portfolioDate) {
			// Flows dated on or before the portfolio date become current asset positions; later
			// ones become future asset positions keyed by the flow's own date.
			CPositionAsset positionAssetInflowOutflow =
				assetInflowOutflow.Date <= portfolioDate ?
				CPortfolioPositionsManager.Instance.CreatePositionAsset(assetInflowOutflow.Asset) :
				CPortfolioPositionsManager.Instance.CreatePositionFutureAsset(assetInflowOutflow.Asset, assetInflowOutflow.Date);
			// The quantity comes from QuantitySign, and the flow's portfolio is copied onto the
			// position.
			positionAssetInflowOutflow.Quantity = assetInflowOutflow.QuantitySign;
			positionAssetInflowOutflow.Portfolio = assetInflowOutflow.Portfolio;
			AddAndAggregatePosition(positionAssetInflowOutflow);
		}

		public void AddTrade(Trades.CTrade trade, CMarketArgumentsValues args) {
			List<CPosition> positionsTrade = CTradePositionsCreatorMain.Instance.CreatePositions(trade, args);
			AddAndAggregatePositions(positionsTrade);
		}

		public void AddTrades(List<Trades.CTrade> trades, CMarketArgumentsValues args) {
			List<CPosition> positionsTrade = CTradePositionsCreatorMain.Instance.CreatePositions(trades, args);
			AddAndAggregatePositions(positionsTrade);
		}

		public override string ToString() {
			return PortfolioDescription;
		}
	}
}
