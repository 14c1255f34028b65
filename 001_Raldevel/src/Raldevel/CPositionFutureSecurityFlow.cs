/*
 * Concrete future-dated asset position that only supplies its type description. Its flow, equality
 * and date handling come from CPositionFutureAssetFlow.
 */
using System;
using DbObjects;

namespace Raldevel
{
	public class CPositionFutureSecurityFlow : CPositionFutureAssetFlow
	{
        public CPositionFutureSecurityFlow(DbObjects.CAsset asset, DateTime date) : base(asset, date) { }
        public CPositionFutureSecurityFlow(DbObjects.CAsset asset, DateTime date, double quantity) : base(asset, date, quantity) { }
        public override string PositionTypeDescription
        {
            get { return "Future Securities"; }
        }
	}
}
