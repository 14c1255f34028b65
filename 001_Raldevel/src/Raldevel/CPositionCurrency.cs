using DbObjects;

namespace Raldevel
{
    /// <summary>
    /// A cash position in one currency; the currency is stored as the position's asset. The
    /// single-argument constructor starts at zero quantity.
    /// </summary>
    public class CPositionCurrency : CPositionAsset
    {
        public CPositionCurrency(CCurrency currency) : this(currency, 0)
        {
        }
        public CPositionCurrency(CCurrency currency, double quantity) : base(currency, quantity)
        {
        }

        public CCurrency Currency
        {
            // The cast assumes Asset was set as a currency, as both constructors do.
            get { return (CCurrency)Asset; }
            set { Asset = value; }
        }

        public override string PositionTypeDescription
        {
            get { return "Currency"; }
        }
    }
}
