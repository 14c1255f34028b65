/*
 * A position for a lookback option that adds the strike type to what the path-dependent option
 * base provides. The strike type is used in the description text, in equality checks and when
 * rebuilding a trade.
 */
using System;
using Raldevel;
using Raldevel.Trades;
using BaseClasses;

namespace Trades
{
    public class CPositionLookbackOption : CPositionPathDependentOption
    {
        /// <summary>
        /// Copies the strike type from the trade after the base constructor has run.
        /// </summary>
        public CPositionLookbackOption(CTradeLookbackOption trade)
            : base(trade)
        {
            this.StrikeType = trade.StrikeType;
        }

        private CTradeLookbackOption.enmStrikeType StrikeType_;

        public CTradeLookbackOption.enmStrikeType StrikeType
        {
            set
            {
                StrikeType_ = value;
            }
            get
            {
                return StrikeType_;
            }
        }

        public override string PositionTypeDescription
        {
            get
            {
                return "Lookback Option";
            }
        }

        public override string PositionParametersDescription
        {
            get
            {
                // Appends the strike type's display name after CPosition.DescriptionDelimiter.
                string baseDescr = base.PositionParametersDescription;
                baseDescr += CPosition.DescriptionDelimiter +
                    CReflectionFunctions.Instance.GetEnumDisplayName(this.StrikeType);
                return baseDescr;
            }
        }

        public override bool Equals(CPosition position, CPortfolioPositionsAggregateContext context)
        {
            CPositionLookbackOption p = position as CPositionLookbackOption;

            // A different position type, a base mismatch or a different strike type makes the two
            // positions unequal.
            bool result = p != null && 
                base.Equals(position, context) &&
                this.StrikeType == p.StrikeType;
            return result;
        }

        public override CTrade GetTrade(CMarketArgumentsValues args)
        {
            // Creates a new trade, fills in the path-dependent settings through
            // SetPathDependentOption and then sets the strike type.
            CTradeLookbackOption res = (CTradeLookbackOption)CTradeLookbackOptionTypeInfo.Instance.CreateTrade();
            this.SetPathDependentOption(res);
            res.StrikeType = this.StrikeType;
            return res;
        }
    }
}
