/*
 * Gathers market data into one CMarketData and stamps every added price, percent, volatility or FX
 * rate with a shared date-and-dataset object. The constructors chain down to the three-argument
 * one. Any value not given falls back to today's date flagged as current, or to
 * CDefaultValues.Instance.DefaultDataset. DefaultDateDataset and MarketData are both created
 * lazily on first read. The date, current flag and dataset properties read and write through
 * DefaultDateDataset, so assigning a new CDateDataset replaces all three at once. ImportMarketData
 * copies selected kinds of entries from another CMarketData through the same Add methods.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Raldevel.MarketData
{
    public class CMarketDataBuilder
    {
        /// <summary>
        /// Setting DefaultDate first makes DefaultDateDataset create its CDateDataset. The flag and
        /// the dataset then land on that same object.
        /// </summary>
        public CMarketDataBuilder(DateTime defaultDate, bool defaultDateIsCurrent, DbObjects.CDataset defaultDataset)
        {
            DefaultDate = defaultDate;
            DefaultDateIsCurrent = defaultDateIsCurrent;
            DefaultDataset = defaultDataset;
        }

        public CMarketDataBuilder(DateTime defaultDate, bool defaultDateIsCurrent)
            : this(defaultDate, defaultDateIsCurrent, CDefaultValues.Instance.DefaultDataset)
        {
        }

        public CMarketDataBuilder(DateTime defaultDate)
            : this(defaultDate, false)
        {
        }

        /// <summary>
        /// Uses today's date flagged as current, and takes the dataset from the two-argument
        /// overload.
        /// </summary>
        public CMarketDataBuilder()
            : this(DateTime.Today, true)
        {
        }

        private CDateDataset DefaultDateDataset_;

        public CDateDataset DefaultDateDataset
        {
            get
            {
                if (DefaultDateDataset_ == null) DefaultDateDataset_ = new CDateDataset();
                return DefaultDateDataset_;
            }
            set { DefaultDateDataset_ = value; }
        }

        public DateTime DefaultDate
        {
            get { return DefaultDateDataset.Date; }
            set { DefaultDateDataset.Date = value; }
        }

        public bool DefaultDateIsCurrent
        {
            get { return DefaultDateDataset.IsCurrent; }
            set { DefaultDateDataset.IsCurrent = value; }
        }

        public DbObjects.CDataset DefaultDataset
        {
            get { return DefaultDateDataset.Dataset; }
            set { DefaultDateDataset.Dataset = value; }
        }
        
        private CMarketData MarketData_;

        public CMarketData MarketData
        {
            get
            {
                if (MarketData_ == null) MarketData_ = new CMarketData();
                return MarketData_;
            }
            set { MarketData_ = value; }
        }

        public void AddPrice(string assetName, double value)
        {
            // Each Add method hands MarketData the same DefaultDateDataset instance, not a value
            // read out of it, so every entry added between changes shares one date-and-dataset
            // object.
            MarketData.AddPrice(assetName, value, DefaultDateDataset);
        }

        public void AddPercent(string currencyName, double value)
        {
            MarketData.AddPercent(currencyName, value, DefaultDateDataset);
        }

        public void AddVolatility(string assetName, double value)
        {
            MarketData.AddVolatility(assetName, value, DefaultDateDataset);
        }

        public void AddFxRate(string currencyOneName, string currencyTwoName, double value)
        {
            MarketData.AddFxRate(currencyOneName, currencyTwoName, value, DefaultDateDataset);
        }

        /// <summary>
        /// Only the Middle value of each source object is carried over. The entry is recorded with
        /// this builder's DefaultDateDataset, not with the date or dataset of the source. For an FX
        /// rate, the key's AssetName becomes the first currency and PriceCurrencyName the second.
        /// </summary>
        public void ImportMarketData(CMarketData md, IList<enmMarketObjectType> types)
        {
            foreach (CMarketObject mo in md.List)
            {
                // An object is added only when its own type appears in types; every other object
                // falls through all four branches and is dropped. For example, with types =
                // {Price, FxRate}, a Volatility entry is skipped, and so is any type other than
                // these four.
                if (mo.Key.MarketObjectType == enmMarketObjectType.Price
                    && types.Contains(enmMarketObjectType.Price))
                    AddPrice(mo.Key.AssetName, mo.Middle);
                else if (mo.Key.MarketObjectType == enmMarketObjectType.Percent
                    && types.Contains(enmMarketObjectType.Percent))
                    AddPercent(mo.Key.AssetName, mo.Middle);
                else if (mo.Key.MarketObjectType == enmMarketObjectType.Volatility
                    && types.Contains(enmMarketObjectType.Volatility))
                    AddVolatility(mo.Key.AssetName, mo.Middle);
                else if (mo.Key.MarketObjectType == enmMarketObjectType.FxRate
                    && types.Contains(enmMarketObjectType.FxRate))
                    AddFxRate(mo.Key.AssetName, mo.Key.PriceCurrencyName, mo.Middle);
            }
        }
    }
}
