/*
 * Builds a market object for a key from one template per market object type. CreateMarketObject
 * clones the template that matches the key's type and assigns the key to the clone. While
 * SetRandomMarketObjectsValues is true, which is the default, it also scales the clone's Middle by
 * a random factor in [0.5, 1.5). The constructor fills the templates. The parameterless overload
 * uses 100, 0.1, 0.3, 1 and 100 for price, percent, volatility, FX rate and futures price. Each
 * template can be replaced through its property. Instance lazily creates one shared factory with
 * those defaults, but the public constructors also allow separate factories.
 */
using System;

namespace Raldevel.MarketData
{
    public class CMissingMarketObjectFactory
    {
        #region Singleton

        private static CMissingMarketObjectFactory Instance_;

        public CMissingMarketObjectFactory(double defaultPrice, double defaultPercent, double defaultVolatility,
            double defaultFxRate, double defaultFuturesPrice)
        {
            // The price and FX rate templates carry a null key. That is harmless here, because
            // CreateMarketObject gives every clone the caller's key.
            DefaultPrice = new CMarketObject(null, defaultPrice);
            DefaultPercent = new CPercent(CMarketObjectKey.Factory.CreatePercentKey(), defaultPercent);
            // The volatility value is set through Middle after construction rather than passed to
            // a constructor like the others.
            DefaultVolatility = new CVolatility();
            (DefaultVolatility as CVolatility).Middle = defaultVolatility;
            DefaultFxRate = new CMarketObject(null, defaultFxRate);
            DefaultFuturesPrice = new CFuturesPrice(CMarketObjectKey.Factory.CreateFuturesPriceKey(),
                defaultFuturesPrice);
        }

        public CMissingMarketObjectFactory()
            : this(100, 0.1, 0.3, 1, 100)
        {
        }

        public static CMissingMarketObjectFactory Instance
        {
            get
            {
                if (Instance_ == null) Instance_ = new CMissingMarketObjectFactory();
                return Instance_;
            }
        }

        #endregion

        #region Actions

        /// <summary>
        /// A key type outside these five leaves newMarketObject null, and the key assignment below
        /// then throws NullReferenceException. A template property set to null also makes its Clone
        /// call throw.
        /// </summary>
        public CMarketObject CreateMarketObject(CMarketObjectKey key)
        {
            CMarketObject newMarketObject = null;
            if (key.MarketObjectType == enmMarketObjectType.Price)
                newMarketObject = (CMarketObject)DefaultPrice.Clone();
            else if (key.MarketObjectType == enmMarketObjectType.Percent)
                newMarketObject = (CMarketObject)DefaultPercent.Clone();
            else if (key.MarketObjectType == enmMarketObjectType.Volatility)
                newMarketObject = (CMarketObject)DefaultVolatility.Clone();
            else if (key.MarketObjectType == enmMarketObjectType.FxRate)
                newMarketObject = (CMarketObject)DefaultFxRate.Clone();
            else if (key.MarketObjectType == enmMarketObjectType.FuturesPrice)
                newMarketObject = (CMarketObject)DefaultFuturesPrice.Clone();

            // The key goes onto the clone only, so the template keeps its own key and value for
            // later calls.
            newMarketObject.Key = key;
            SetRandomMarketObjectIfNeeded((CMarketObject)newMarketObject);
            return newMarketObject;
        }

        #endregion

        private CMarketObject DefaultPrice_;

        public CMarketObject DefaultPrice
        {
            get { return DefaultPrice_; }
            set { DefaultPrice_ = value; }
        }
        
        private CMarketObject DefaultPercent_;

        public CMarketObject DefaultPercent
        {
            get { return DefaultPercent_; }
            set { DefaultPercent_ = value; }
        }

        private CMarketObject DefaultVolatility_;

        public CMarketObject DefaultVolatility
        {
            get { return DefaultVolatility_; }
            set { DefaultVolatility_ = value; }
        }

        private CMarketObject DefaultFxRate_;

        public CMarketObject DefaultFxRate
        {
            get { return DefaultFxRate_; }
            set { DefaultFxRate_ = value; }
        }

        private CMarketObject DefaultFuturesPrice_;

        public CMarketObject DefaultFuturesPrice
        {
            get { return DefaultFuturesPrice_; }
            set { DefaultFuturesPrice_ = value; }
        }

        #region Generate Random Values

        /// <summary>
        /// One Random per factory, shared by every call on it, so the shared Instance draws all its
        /// factors from a single sequence.
        /// </summary>
        Random Random_ = new Random();

        /// <summary>
        /// The factor is NextDouble() - 0.5 + 1, which lies in [0.5, 1.5). For example, base 100
        /// with NextDouble 0.2 gives a factor of 0.7 and a price of 70. A base of 0 stays 0.
        /// </summary>
        private double CreateRandomPrice(double basePrice)
        {
            double difference = Random_.NextDouble() - 0.5;
            difference += 1;

            double price = basePrice * difference;
            return price;
        }

        private void SetRandomMarketObject(CMarketObject mo)
        {
            mo.Middle = CreateRandomPrice(mo.Middle);
        }

        /// <summary>
        /// True by default. Set it to false to get the template values unchanged.
        /// </summary>
        private bool SetRandomMarketObjectsValues_ = true;
        public bool SetRandomMarketObjectsValues
        {
            get { return SetRandomMarketObjectsValues_; }
            set { SetRandomMarketObjectsValues_ = value; }
        }

        private void SetRandomMarketObjectIfNeeded(CMarketObject mo)
        {
            if (SetRandomMarketObjectsValues)
                SetRandomMarketObject(mo);
        }
        
        #endregion
    }
}
