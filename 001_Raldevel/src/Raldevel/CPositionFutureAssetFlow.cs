/*
 * Asset position tied to a fixed future date. Unlike its base, its flow is dated at that stored
 * date rather than at the valuation date, and two positions are equal only when their dates also
 * match.
 */
using System;

namespace Raldevel
{
	public abstract class CPositionFutureAssetFlow : CPositionAsset
	{
        /// <summary>
        /// Starts with quantity 0.
        /// </summary>
        public CPositionFutureAssetFlow(DbObjects.CAsset asset, DateTime date) : this(asset, date, 0) { }
        public CPositionFutureAssetFlow(DbObjects.CAsset asset, DateTime date, double quantity)
            : base(asset, quantity)
        {
            Date = date;
        }

        private DateTime Date_;
        public DateTime Date
        {
            get { return Date_; }
            set { Date_ = value; }
        }

        public override string PositionParametersDescription
        {
            get
            {
                // Formatted with the current culture's short date pattern.
                string str = Date.ToShortDateString();
                return str;
            }
        }

        public override bool Equals(CPosition position, CPortfolioPositionsAggregateContext context)
        {
            CPositionFutureAssetFlow pos = position as CPositionFutureAssetFlow;
            // Any position not derived from this class is unequal before the base comparison runs.
            bool res = pos != null &&
                       base.Equals(position, context) && (this.Date == pos.Date);
            return res;
        }

        public override CFlow GetFlow(CMarketArgumentsValues args)
        {
            CAssetFlow flow = new CAssetFlow(Date, Quantity, Asset);
            return flow;
        }
    }
}
