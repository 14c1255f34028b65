/*
 * A position that holds a quantity of an asset. The quantity is zero when none is given, and the
 * position is reported under the description "Securities".
 */
using DbObjects;

namespace Raldevel
{
    public class CPositionSecurity : CPositionAsset
    {
        public CPositionSecurity(CAsset asset) : this(asset, 0)
        {
        }
        public CPositionSecurity(CAsset asset, double quantity) : base(asset, quantity)
        {
        }

        public override string PositionTypeDescription
        {
            get { return "Securities"; }
        }
    }
}
