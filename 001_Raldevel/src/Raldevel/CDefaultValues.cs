/*
 * Holds the application's default choices for asset, currency, dataset, portfolio, trader,
 * counterparty and branch in one lazily created instance. Each stored default falls back on first
 * read to a null object from CPlNullObjects, or for currency to the USD asset from the database,
 * and keeps that value afterwards. Exchange, contract and calendar defaults are not stored; they
 * are recomputed on each read as the first entry of the matching cache, or a null object when the
 * cache is empty. PropertiesInfo lists the editable defaults together with collections taken from
 * App.Db.
 */
using System;
using DbObjects;
using System.Windows.Forms;

namespace Raldevel
{
    public class CDefaultValues : CSettingsSimple, Settings.IPropertiesInfo
    {
        /// <summary>
        /// Created on first access to Instance; the private constructor keeps other code from
        /// creating more instances.
        /// </summary>
        private static CDefaultValues Instance_;
        private CDefaultValues() { }
        public static CDefaultValues Instance
        {
            get
            {
                if (Instance_ == null)
                    Instance_ = new CDefaultValues();

                return Instance_;
            }
        }



        CAsset DefaultAsset_;
        public CAsset DefaultAsset
        {
            // Because of the null-object fallback, readers never get null here; assigning null
            // brings the fallback back on the next read.
            get { if (DefaultAsset_ == null) DefaultAsset_ = CPlNullObjects.Instance.NullAsset; return DefaultAsset_; }
            set { DefaultAsset_ = value; }
        }
        /// <summary>
        /// Index and currency-pair assets are swapped for the default currency: with an index as
        /// DefaultAsset this returns DefaultCurrency, and any other asset type returns the asset
        /// itself.
        /// </summary>
        public CAsset DefaultAssetNotIndexAndCurrencyPair
        {
            get
            {
                return (
                DefaultAsset.Type == enmAssetTypes.Index || DefaultAsset.Type == enmAssetTypes.CurrencyPair ?
                DefaultCurrency : DefaultAsset);
            }
        }

        CCurrency DefaultCurrency_;
        public CCurrency DefaultCurrency
        {
            // Unlike the other defaults, this fallback reads the database's USD asset, so App.Db
            // must be ready on first read.
            get { if (DefaultCurrency_ == null) DefaultCurrency_ = App.Db.Assets.Usd; return DefaultCurrency_; }
            set { DefaultCurrency_ = value; }
        }

        CDataset DefaultDataset_;
        public CDataset DefaultDataset
        {
            get { if (DefaultDataset_ == null) DefaultDataset_ = CPlNullObjects.Instance.NullDataset; return DefaultDataset_; }
            set { DefaultDataset_ = value; }
        }

        CPortfolio DefaultPortfolio_;
        public CPortfolio DefaultPortfolio
        {
            get { if (DefaultPortfolio_ == null) DefaultPortfolio_ = CPlNullObjects.Instance.NullPortfolio; return DefaultPortfolio_; }
            set { DefaultPortfolio_ = value; }
        }

        CTrader DefaultTrader_;
        public CTrader DefaultTrader
        {
            get { if (DefaultTrader_ == null) DefaultTrader_ = CPlNullObjects.Instance.NullTrader; return DefaultTrader_; }
            set { DefaultTrader_ = value; }
        }

        CCtpt DefaultCtpt_;
        public CCtpt DefaultCtpt
        {
            get { if (DefaultCtpt_ == null) DefaultCtpt_ = CPlNullObjects.Instance.NullCtpt; return DefaultCtpt_; }
            set { DefaultCtpt_ = value; }
        }

        /// <summary>
        /// Falls back to the same null counterparty as DefaultCtpt when unset.
        /// </summary>
        CCtpt DefaultBranch_;
        public CCtpt DefaultBranch
        {
            get { if (DefaultBranch_ == null) DefaultBranch_ = CPlNullObjects.Instance.NullCtpt; return DefaultBranch_; }
            set { DefaultBranch_ = value; }
        }

        public CFuturesExchange DefaultFuturesExchange
        {
            get
            {
                // "First" means index 0 of the list GetList makes from the cache values, so it
                // follows that list's order.
                CFuturesExchange o = (App.Db.FuturesExchangesCache.Count > 0) ?
                    (CFuturesExchange)BaseClasses.Functions.GetList(App.Db.FuturesExchangesCache.Values)[0] : CPlNullObjects.Instance.NullFuturesExchange;
                return o;
            }
        }

        public CFuturesContract DefaultFuturesContract
        {
            get
            {
                CFuturesContract o = (App.Db.FuturesContractsCache.Count > 0) ?
                    (CFuturesContract)BaseClasses.Functions.GetList(App.Db.FuturesContractsCache.Values)[0] : CPlNullObjects.Instance.NullFuturesContract;
                return o;
            }
        }

        public CExchangeOptionContract DefaultExchangeOptionContract
        {
            get
            {
                CExchangeOptionContract o = (App.Db.ExchangeOptionContractsCache.Count > 0) ?
                    (CExchangeOptionContract)BaseClasses.Functions.GetList(App.Db.ExchangeOptionContractsCache.Values)[0] : CPlNullObjects.Instance.NullExchangeOptionContract;
                return o;
            }
        }

        public CCalendar DefaultCalendar
        {
            get
            {
                // Falls back to CCalendar.NullCalendar rather than an entry of CPlNullObjects.
                CCalendar o = (App.Db.CalendarsCache.Count > 0) ?
                    (CCalendar)BaseClasses.Functions.GetList(App.Db.CalendarsCache.Values)[0] : CCalendar.NullCalendar;
                return o;
            }
        }

        #region IPropertiesInfo Members

        /// <summary>
        /// Every entry except DefaultCurrency also passes a collection from App.Db, and the branch
        /// entry uses the Branches collection rather than all counterparties; a new collection is
        /// built on each read.
        /// </summary>
        public Settings.CPropertyInfoCollection PropertiesInfo
        {
            get
            {
                Settings.CPropertyInfoCollection o = new Settings.CPropertyInfoCollection();

                o.Add("DefaultAsset", "Default Asset", "", "Default Values", typeof(object), true, App.Db.Assets.CreateAssetsCollection());

                o.Add("DefaultCurrency", "Default Currency", "", "Default Values", typeof(CCurrency), true);
                
                o.Add("DefaultDataset", "Default Dataset", "", "Default Values", typeof(object), true, App.Db.Datasets.Collection);
                o.Add("DefaultPortfolio", "Default Portfolio", "", "Default Values", typeof(object), true, App.Db.Portfolios.Collection);
                o.Add("DefaultTrader", "Default Trader", "", "Default Values", typeof(object), true, App.Db.Traders.Collection);

                o.Add("DefaultCtpt", "Default Ctpt", "", "Default Values", typeof(object), true, App.Db.Ctpts.Collection);

                o.Add("DefaultBranch", "Default Branch", "", "Default Values", typeof(object), true, App.Db.Ctpts.Branches);

                return o;
            }
        }
        
        public override string ToString()
        {
            return "Default Values";
        }

        #endregion
    }
}
