using System;

using DevExpress.Xpo;

namespace Raldevel.MarketData.XPO
{
    #region Price Volatility Key

    /// <summary>
    /// Key of a stored price or volatility: asset, price currency, dataset and date (the current
    /// value is stored under CMarketObjectKey.CURRENT_DATE). Two keys are equal when all four
    /// parts are equal.
    /// </summary>
    public struct PriceVolatilityKey
    {
        #region Field
        [Persistent("AssetId")]
        public int AssetId;
        [Persistent("PriceCcyId")]
        public int PriceCcyId;
        [Persistent("DatasetId")]
        public int DatasetId;
        [Persistent("DateTime")]
        public DateTime DateTime;
        #endregion

        #region Methods
        public PriceVolatilityKey(int assetId, int priceCcyId, int datasetId, DateTime dateTime)
        {
            AssetId = assetId;
            PriceCcyId = priceCcyId;
            DatasetId = datasetId;
            DateTime = dateTime;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is PriceVolatilityKey))
                return false;
            PriceVolatilityKey key = (PriceVolatilityKey)obj;
            return AssetId == key.AssetId && PriceCcyId == key.PriceCcyId
                && DatasetId == key.DatasetId && DateTime == key.DateTime;
        }

        public override int GetHashCode()
        {
            return AssetId ^ (PriceCcyId << 8) ^ (DatasetId << 16) ^ DateTime.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("Asset {0}, Currency {1}, Dataset {2}, {3}", AssetId, PriceCcyId, DatasetId, DateTime);
        }
        #endregion
    }

    #endregion

    #region Fx Rate Key

    /// <summary>
    /// Key of a stored FX rate: dealing currency, pricing currency, dataset and date. Two keys
    /// are equal when all four parts are equal.
    /// </summary>
    public struct FxRateKey
    {
        #region Field
        [Persistent("DealingCurrencyId")]
        public int DealingCurrencyId;
        [Persistent("PricingCurrencyId")]
        public int PricingCurrencyId;
        [Persistent("DatasetId")]
        public int DatasetId;
        [Persistent("DateTime")]
        public DateTime DateTime;
        #endregion

        #region Methods
        public FxRateKey(int dealingCurrencyId, int pricingCurrencyId, int datasetId, DateTime dateTime)
        {
            DealingCurrencyId = dealingCurrencyId;
            PricingCurrencyId = pricingCurrencyId;
            DatasetId = datasetId;
            DateTime = dateTime;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is FxRateKey))
                return false;
            FxRateKey key = (FxRateKey)obj;
            return DealingCurrencyId == key.DealingCurrencyId && PricingCurrencyId == key.PricingCurrencyId
                && DatasetId == key.DatasetId && DateTime == key.DateTime;
        }

        public override int GetHashCode()
        {
            return DealingCurrencyId ^ (PricingCurrencyId << 8) ^ (DatasetId << 16) ^ DateTime.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("Currency {0}/{1}, Dataset {2}, {3}", DealingCurrencyId, PricingCurrencyId, DatasetId, DateTime);
        }
        #endregion
    }

    #endregion

    #region Percent Key

    /// <summary>
    /// Key of a stored percent: currency, dataset and date. Two keys are equal when all three
    /// parts are equal.
    /// </summary>
    public struct PercentKey
    {
        #region Field
        [Persistent("CurrencyId")]
        public int CurrencyId;
        [Persistent("DatasetId")]
        public int DatasetId;
        [Persistent("DateTime")]
        public DateTime DateTime;
        #endregion

        #region Methods
        public PercentKey(int currencyId, int datasetId, DateTime dateTime)
        {
            CurrencyId = currencyId;
            DatasetId = datasetId;
            DateTime = dateTime;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is PercentKey))
                return false;
            PercentKey key = (PercentKey)obj;
            return CurrencyId == key.CurrencyId && DatasetId == key.DatasetId && DateTime == key.DateTime;
        }

        public override int GetHashCode()
        {
            return CurrencyId ^ (DatasetId << 16) ^ DateTime.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("Currency {0}, Dataset {1}, {2}", CurrencyId, DatasetId, DateTime);
        }
        #endregion
    }

    #endregion
}
