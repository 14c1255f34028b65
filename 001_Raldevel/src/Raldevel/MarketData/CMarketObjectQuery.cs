/*
 * Base query for market objects that holds IN filters on asset, dataset and optionally price
 * currency, plus a date/current-date filter. It records the market object type so that subclasses
 * and in-memory filters can reject keys of other types.
 */
using System;
using DbObjects;
using DbCollection;

namespace Raldevel.MarketData {
	public abstract class CMarketObjectQuery : CQueryCriteria {
        protected CMarketObjectQuery(enmMarketObjectType type) {
            CriteriaAsset_=new CCriteriaIn("AssetId","AssetId");
            CriteriaDataset_=new CCriteriaIn("DatasetId","DatasetId");
            // The price currency filter exists only for types where CMarketObjectLogic says a
            // price currency applies, so PriceCurrency returns null for the other types.
            if(CMarketObjectLogic.UsePriceCurrency(type))CriteriaPriceCurrency_=new CCriteriaIn("PriceCurrencyId","PriceCurrencyId");
            CriteriaDateCurrent_=new CCriteriaDateCurrent("[DateTime]","Date");
            // The criteria must be registered with AddCriteria to take part in the query, not just
            // created.
            AddCriteria(CriteriaAsset_,CriteriaDataset_,CriteriaDateCurrent_);
            if(CMarketObjectLogic.UsePriceCurrency(type))AddCriteria(CriteriaPriceCurrency_);
            MarketType_ = type;
		}

        private CCriteriaIn CriteriaAsset_;
        private CCriteriaIn CriteriaDataset_;
        private CCriteriaIn CriteriaPriceCurrency_=null;
        private CCriteriaDateCurrent CriteriaDateCurrent_;

        public CCriteriaIn Asset { get { return CriteriaAsset_; } }
        public CCriteriaIn Dataset { get { return CriteriaDataset_; } }
        public CCriteriaIn PriceCurrency { get { return CriteriaPriceCurrency_; } }
        public CCriteriaDateCurrent Date { get { return CriteriaDateCurrent_; } }
        
        private enmMarketObjectType MarketType_;
        public enmMarketObjectType MarketType { get { return MarketType_; } }
    }

}
