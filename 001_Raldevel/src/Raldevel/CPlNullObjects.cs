/*
 * Supplies placeholder instances of database object types that stand for "no value", each labelled
 * with NullString ("<None>" unless changed), plus one currency labelled with DefaultNullString.
 * Each placeholder is built on first access and then cached in the shared Instance, so repeated
 * reads return the same object and callers can compare it by reference. Asset placeholders share
 * the null currency as their pricing currency, so reading NullBond, NullStock or NullIndex first
 * also creates NullCurrency.
 */
namespace Raldevel
{
    public class CPlNullObjects
    {
        /// <summary>
        /// Together with the private constructor, this gives one shared instance, created on the
        /// first read of Instance.
        /// </summary>
        private static CPlNullObjects Instance_;

        /// <summary>
        /// Every placeholder getter reads this when it creates its object, so changing it
        /// afterwards doesn't rename placeholders already cached.
        /// </summary>
        private string NullString_ = "<None>";
        private string DefaultNullString_ = "<Default>";
        private DbObjects.CCurrency NullCurrency_;
        private DbObjects.CBond NullBond_;
        private DbObjects.CStock NullStock_;
        private DbObjects.CIndex NullIndex_;
        private DbObjects.CPortfolio NullPortfolio_;
        private DbObjects.CCtpt NullCtpt_;
        private DbObjects.CDataset NullDataset_;
        private DbObjects.CTrader NullTrader_;
        private DbObjects.CFuturesExchange NullFuturesExchange_;
        private DbObjects.CFuturesContract NullFuturesContract_;
        private DbObjects.CExchangeOptionContract NullExchangeOptionContract_;

        /// <summary>
        /// Kept apart from NullCurrency_ so the "&lt;Default&gt;" currency is a different object
        /// from the "&lt;None&gt;" currency.
        /// </summary>
        private DbObjects.CCurrency DefaultNullCurrency_;

        private CPlNullObjects()
        {
        }

        public static CPlNullObjects Instance 
        {
            get { if(Instance_==null) Instance_ = new CPlNullObjects(); return Instance_; }
        }

        public DbObjects.CAsset NullAsset
        {
            // Returns the stock placeholder itself, so NullAsset and NullStock are the same
            // instance and there is no separate asset placeholder.
            get { return NullStock; }
        }

        public DbObjects.CCurrency NullCurrency
        { 
            get 
            {
                if(NullCurrency_==null)
                {
                    NullCurrency_ = new DbObjects.CCurrency();
                    NullCurrency_.Name = NullString;
                }
                return NullCurrency_;
            }
        }
        public DbObjects.CBond NullBond
        { 
            get 
            {
                if(NullBond_==null)
                {
                    NullBond_ = new DbObjects.CBond();
                    NullBond_.Name = NullString;
                    // The pricing currency points at the shared NullCurrency, which is created
                    // here if nothing has read it yet.
                    NullBond_.CurrencyPricing = NullCurrency;
                }
                return NullBond_;
            }
        }
        public DbObjects.CStock NullStock
        { 
            get 
            {
                if(NullStock_==null)
                {
                    NullStock_ = new DbObjects.CStock();
                    NullStock_.Name = NullString;
                    NullStock_.CurrencyPricing = NullCurrency;
                }
                return NullStock_;
            } 
        }
        public DbObjects.CIndex NullIndex
        { 
            get 
            {
                if(NullIndex_==null)
                {
                    NullIndex_ = new DbObjects.CIndex();
                    NullIndex_.Name = NullString;
                    NullIndex_.CurrencyPricing = NullCurrency;
                }
                return NullIndex_;
            } 
        }
        public DbObjects.CPortfolio NullPortfolio
        { 
            get 
            {
                if(NullPortfolio_==null)
                {
                    NullPortfolio_ = new DbObjects.CPortfolio();
                    NullPortfolio_.Name = NullString;
                }
                return NullPortfolio_;
            }
        }
        public DbObjects.CCtpt NullCtpt
        { 
            get 
            {
                if(NullCtpt_==null)
                {
                    NullCtpt_ = new DbObjects.CCtpt();
                    NullCtpt_.FullName = NullString;
                    // Counterparties carry two names rather than Name, and both get the null
                    // string.
                    NullCtpt_.ShortName = NullCtpt_.FullName;
                }
                return NullCtpt_;
            }
        }
        public DbObjects.CDataset NullDataset
        { 
            get 
            {
                if(NullDataset_==null)
                {
                    NullDataset_ = new DbObjects.CDataset();
                    NullDataset_.Name = NullString;
                }
                return NullDataset_;
            }
        }
        public DbObjects.CTrader NullTrader
        { 
            get 
            {
                if(NullTrader_==null)
                {
                    NullTrader_ = new DbObjects.CTrader();
                    // Traders are labelled through FirstName instead of Name.
                    NullTrader_.FirstName = NullString;
                }
                return NullTrader_;
            }
        }
        public DbObjects.CFuturesExchange NullFuturesExchange
        { 
            get 
            {
                if(NullFuturesExchange_==null)
                {
                    NullFuturesExchange_ = new DbObjects.CFuturesExchange();
                    NullFuturesExchange_.Name= NullString;
                }
                return NullFuturesExchange_;
            }
        }
        public DbObjects.CFuturesContract NullFuturesContract
        { 
            get 
            {
                if(NullFuturesContract_==null)
                {
                    NullFuturesContract_ = new DbObjects.CFuturesContract();
                    // Contracts are labelled by their exchange codes, both set to the null string,
                    // and the option-contract placeholder below is built the same way.
                    NullFuturesContract_.LongExchangeCode = NullString;
                    NullFuturesContract_.ShortExchangeCode = NullString;
                }
                return NullFuturesContract_;
            } 
        }
        public DbObjects.CExchangeOptionContract NullExchangeOptionContract
        { 
            get 
            {
                if(NullExchangeOptionContract_==null)
                {
                    NullExchangeOptionContract_ = new DbObjects.CExchangeOptionContract();
                    NullExchangeOptionContract_.LongExchangeCode = NullString;
                    NullExchangeOptionContract_.ShortExchangeCode = NullString;
                }
                return NullExchangeOptionContract_;
            }
        }

        public string NullString
        {
            get { return NullString_; }
            // Setting this affects only placeholders not yet created: if NullStock was read while
            // the value was "<None>" and this is then set to "(empty)", NullStock stays "<None>",
            // while a first read of NullPortfolio afterwards gets "(empty)".
            set { NullString_ = value; }
        }

        public DbObjects.CCurrency DefaultNullCurrency
        {
            get
            {
                if(DefaultNullCurrency_==null)
                {
                    DefaultNullCurrency_ = new DbObjects.CCurrency();
                    // Uses DefaultNullString, not NullString, so this currency shows "<Default>"
                    // while NullCurrency shows "<None>".
                    DefaultNullCurrency_.Name= DefaultNullString;
                }
                return DefaultNullCurrency_;
            }
        }

        public string DefaultNullString
        {
            get { return DefaultNullString_; }
            // Same rule as NullString: only a DefaultNullCurrency not yet created picks up a new
            // value.
            set { DefaultNullString_ = value; }
        }
    }
}
