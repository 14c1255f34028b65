/*
 * Asset position that expresses itself as a single asset flow of its quantity, dated at the
 * valuation date taken from the arguments.
 */
using DbObjects;

namespace Raldevel
{
    public abstract class CPositionAsset : CPosition
    {
        public CPositionAsset(CAsset asset, double quantity)
            : base(asset, quantity) {}

        public virtual CFlow GetFlow(CMarketArgumentsValues args)
        {
            CAssetFlow flow = new CAssetFlow(args.Date, Quantity, Asset);
            return flow;
        }
    }
}
