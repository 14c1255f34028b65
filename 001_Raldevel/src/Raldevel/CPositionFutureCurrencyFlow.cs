/*
 * Future asset flow whose asset is a currency. Currency is a typed view of the base Asset and
 * casts on read, so an Asset set to a non-currency through the base makes the getter throw
 * InvalidCastException.
 */
using System;
using System.Xml.Serialization;


namespace Raldevel
{
    public class CPositionFutureCurrencyFlow : CPositionFutureAssetFlow
    {
        public CPositionFutureCurrencyFlow(DbObjects.CCurrency currency, DateTime date)
            : base(currency, date)
        {
        }

        public CPositionFutureCurrencyFlow(DbObjects.CCurrency currency, DateTime date, double quantity)
            : base(currency, date, quantity)
        {
        }

        public DbObjects.CCurrency Currency
        {
            get { return (DbObjects.CCurrency)Asset; }
            set { Asset = value; }
        }

        public override string PositionTypeDescription
        {
            get
            {
                return "Future Currency";
            }
        }
    }

}
