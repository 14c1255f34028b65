/*
 * Position form of a barrier option trade. The constructor copies knock type, direction, barrier
 * and rebate from a CTradeBarrierOption, on top of whatever the path-dependent base copies.
 * GetTrade turns the position back into a new trade carrying the same four values. The description
 * combines the base text with these four fields. Equals treats two positions as the same only when
 * the base comparison and all four fields agree.
 */
using System;
using Raldevel;
using Raldevel.Trades;

namespace Trades
{
    public class CPositionBarrierOption : CPositionPathDependentOption
    {
        private bool IsKnockIn_;
        private bool IsUp_;
        private double Barrier_;
        private double Rebate_;

        public CPositionBarrierOption(CTradeBarrierOption trade)
            : base(trade)
        {
            IsKnockIn = trade.IsKnockIn;
            IsUp = trade.IsUp;
            Barrier = trade.Barrier;
            Rebate = trade.Rebate;
        }

        #region Properties

        public bool IsKnockIn
        {
            get { return IsKnockIn_; }
            set { IsKnockIn_ = value; }
        }

        public bool IsUp
        {
            get { return IsUp_; }
            set { IsUp_ = value; }
        }

        public double Barrier
        {
            get { return Barrier_; }
            set { Barrier_ = value; }
        }

        public double Rebate
        {
            get { return Rebate_; }
            set { Rebate_ = value; }
        }

        #endregion

        #region CPosition Members

        public override string PositionTypeDescription
        {
            get
            {
                return "Barrier Option";
            }
        }

        public override string PositionParametersDescription
        {
            get
            {
                // Four parts are appended, each preceded by CPosition.DescriptionDelimiter: the
                // knock-type and up/down strings from CTradeBarrierOption, then for example
                // "Barrier = 120" and "Rebate = 0".
                string s = base.PositionParametersDescription;
                s += CPosition.DescriptionDelimiter + CTradeBarrierOption.GetKnockTypeString(IsKnockIn);
                s += CPosition.DescriptionDelimiter + CTradeBarrierOption.GetUpDownString(IsUp);
                s += CPosition.DescriptionDelimiter + "Barrier = " + Barrier.ToString();
                s += CPosition.DescriptionDelimiter + "Rebate = " + Rebate.ToString();
                return s;
            }
        }

        public override bool Equals(CPosition position, CPortfolioPositionsAggregateContext context)
        {
            CPositionBarrierOption p = position as CPositionBarrierOption;
            // A position of any other type fails before the base comparison runs. Barrier and
            // rebate are compared with exact double equality, so values that differ only by
            // rounding count as different positions.
            bool r = (p != null && base.Equals(position, context)
                && IsKnockIn == p.IsKnockIn
                && IsUp == p.IsUp
                && Barrier == p.Barrier
                && Rebate == p.Rebate);
            return r;
        }

        /// <summary>
        /// Starts from the type info's new trade, which has up-and-in set and barrier and rebate
        /// equal to the strike, and applies SetPathDependentOption to it. The four barrier fields
        /// set afterwards then replace those defaults with this position's values.
        /// </summary>
        public override CTrade GetTrade(CMarketArgumentsValues args)
        {
            CTradeBarrierOption trade = (CTradeBarrierOption)CTradeBarrierOptionTypeInfo.Instance.CreateTrade();
            SetPathDependentOption(trade);
            trade.IsKnockIn = IsKnockIn;
            trade.IsUp = IsUp;
            trade.Barrier = Barrier;
            trade.Rebate = Rebate;
            return trade;
        }
        
        #endregion
    }
}
