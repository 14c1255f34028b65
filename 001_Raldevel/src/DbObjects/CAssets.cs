/*
 * Keeps the application's assets in a Hashtable keyed by integer asset id and serves typed slices
 * of it, name lookups and a few well-known currencies. The typed lists (Bonds, Stocks, Currencies
 * and so on) are rebuilt from the dictionary values on every read through
 * Functions.FilterCollection, so they reflect whatever the dictionary holds at that moment.
 * CreateAssetsCollection instead builds a sorted list grouped by asset type from any collection,
 * and its shorter overloads fall back to the global App.Db.Assets collection. Name lookups scan
 * every value linearly and hand the matches to Functions.GetOneElementFromCollection, which
 * receives the flags deciding how zero or several matches are treated.
 */
namespace DbObjects
{
	using Raldevel;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using BaseClasses;

    public class CAssets
	{
		private CCurrency Usd_;
		private CCurrency Rur_;
		private CCurrency Eur_;

		/// <summary>
		/// Keyed by asset id, as the int indexer reads it; every value must be a CAsset because
		/// GetAssetsListByNameAndType casts each value to CAsset while iterating.
		/// </summary>
		private IDictionary Dictionary_ = new Hashtable();
		
		public CAssets()
		{
		}

		public IDictionary Dictionary
		{
			get {return Dictionary_;}
			// Copies the entries into a new Hashtable, so later changes to the caller's dictionary
			// do not reach this one; a null value is ignored and the current contents stay.
			set
			{
				if (value != null)
					Dictionary_ = new Hashtable(value);
			}
		}

		public CAsset this[int assetId]
		{
			// Yields null when the id is absent, because the Hashtable indexer returns null, and
			// also when the stored value is not a CAsset, because of the 'as' cast.
			get {return Dictionary[assetId] as CAsset;}
		}

		public ICollection Collection
		{
			get {return Dictionary.Values;}
		}

		public IList Bonds
		{
			get {return Functions.FilterCollection(Dictionary.Values,typeof(CBond));}
		}
		public IList Stocks
		{
			get {return Functions.FilterCollection(Dictionary.Values,typeof(CStock));}
		}
		public IList Indexes
		{
			get {return Functions.FilterCollection(Dictionary.Values,typeof(CIndex));}
		}
		public IList Currencies
		{
			get {return Functions.FilterCollection(Dictionary.Values,typeof(CCurrency));}
		}

		public IList CurrenciesWithoutDeposit
		{
			get
			{
                // Every element is a CCurrency because Currencies filters on that type; the result
                // is sorted with the default comparer, so currencies must be mutually comparable.
                ArrayList currenciesWithoutDeposit = new ArrayList();
				foreach(CCurrency currency in Currencies)
					if (!currency.IsDepositCurrency)
                        currenciesWithoutDeposit.Add(currency);
                currenciesWithoutDeposit.Sort();
				return currenciesWithoutDeposit;
			}
		}

        public IList CurrencyPairs
        {
            get { return Functions.FilterCollection(Dictionary.Values, typeof(CCurrencyPair)); }
        }

        /// <summary>
        /// Output is grouped in a fixed type order (stocks, bonds, indexes, currencies, currency
        /// pairs) whatever the order of 'types'; for example {Currency, Stock} still puts stocks
        /// first. Within a group the sorted order holds, and a type repeated in 'types' is added
        /// only once.
        /// </summary>
        public ArrayList CreateAssetsCollection(ICollection allAssets, enmAssetTypes[] types, bool useDepositCurrency)
        {
            ArrayList typesList = new ArrayList(types);
            ArrayList assetsList = new ArrayList();
            
            // Sorting a copy leaves the caller's collection in its original order.
            ArrayList sortedAllAssets = new ArrayList(allAssets);
            sortedAllAssets.Sort();

            object asset;

            if (typesList.Contains(enmAssetTypes.Stock))
            {
                foreach(object obj in sortedAllAssets)
                {
                    asset = obj;
                    if (asset is CStock)
                        assetsList.Add(asset);
                }
            }
            if (typesList.Contains(enmAssetTypes.Bond))
            {
                foreach (object obj in sortedAllAssets)
                {
                    asset = obj;
                    if (asset is CBond)
                        assetsList.Add(asset);
                }
            }
            if (typesList.Contains(enmAssetTypes.Index))
            {
                foreach (object obj in sortedAllAssets)
                {
                    asset = obj;
                    if (asset is CIndex)
                        assetsList.Add(asset);
                }
            }
            if (typesList.Contains(enmAssetTypes.Currency))
            {
                foreach (object obj in sortedAllAssets)
                {
                    asset = obj;
                    // Non-deposit currencies always pass; deposit currencies pass only when
                    // useDepositCurrency is true.
                    bool condition = (asset is CCurrency) &&
                        ((((CCurrency)asset).IsDepositCurrency && useDepositCurrency) || (!((CCurrency)asset).IsDepositCurrency));

                    if (condition)
                        assetsList.Add(asset);
                }
            }
            if (typesList.Contains(enmAssetTypes.CurrencyPair))
            {
                foreach (object obj in sortedAllAssets)
                {
                    asset = obj;
                    if (asset is CCurrencyPair)
                        assetsList.Add(asset);
                }
            }
            return assetsList;
        }
        /// <summary>
        /// Leaves deposit currencies out.
        /// </summary>
        public ArrayList CreateAssetsCollection(ICollection allAssets, enmAssetTypes[] types)
        {
            return CreateAssetsCollection(allAssets, types, false);
        }
        public ArrayList CreateAssetsCollection()
        {
            // Asks for every member of enmAssetTypes, so all asset kinds are included.
            ArrayList types = CreateAssetsCollection((enmAssetTypes[])Enum.GetValues(typeof(enmAssetTypes)));
            return types;
        }
        public ArrayList CreateAssetsCollection(enmAssetTypes[] types)
        {
            // Reads the global App.Db.Assets collection rather than this instance's Dictionary.
            ICollection allAssets = Raldevel.App.Db.Assets.Collection;
            ArrayList assetsList = CreateAssetsCollection(allAssets, types);
            return assetsList;
        }

        public CCurrency Usd
		{
			get 
			{
				// Fetched once and cached; if GetCurrency returns null, the lookup runs again on
				// the next read.
				if (Usd_ == null) Usd_ = App.Db.Caches.GetCurrency("USD");
				return Usd_;
			}
		}
		public CCurrency Rur
		{
			get 
			{
				if (Rur_ == null) Rur_ = App.Db.Caches.GetCurrency("RUR");
				return Rur_;
			}
		}
		public CCurrency Eur
		{
			get 
			{
				if (Eur_ == null) Eur_ = App.Db.Caches.GetCurrency("EUR");
				return Eur_;
			}
		}

		/// <summary>
		/// Nothing is stored here; each read goes to the CDefaultValues singleton.
		/// </summary>
		public CAsset DefaultAsset
		{
			get {return CDefaultValues.Instance.DefaultAsset;}
		}
		public CCurrency DefaultCurrency
		{
			get {return CDefaultValues.Instance.DefaultCurrency;}
		}

        public CAsset GetAssetByName(string assetName)
        {
            // Both flags are true, so this lookup asks for an exception when no asset or more than
            // one asset carries the name.
            CAsset assetByName = GetAssetByNameAndType(assetName, null, true, true);
            return assetByName;
        }

        public CAsset GetAssetByNameAndType(string name, enmAssetTypes? assetType, bool throwExceptionIfNotFound, bool throwExceptionIfMoreThanOneAssetFound)
        {
            List<CAsset> assetsListByNameAndType = GetAssetsListByNameAndType(name, assetType);
            // Both messages are formatted before the call even when no exception follows; the
            // count in the second message is the number of matches found.
            CAsset result = Functions.GetOneElementFromCollection<CAsset>(assetsListByNameAndType,
                throwExceptionIfNotFound,
                String.Format("No asset with name '{0}' was found.",name),
                throwExceptionIfMoreThanOneAssetFound,
                String.Format("There are {0} assets with name '{1}'.",assetsListByNameAndType.Count,name)
                );

            return result;

        }

        public List<CAsset> GetAssetsListByNameAndType(string name, enmAssetTypes? assetType)
        {
            List<CAsset> listOfAssets = new List<CAsset>();
            foreach (CAsset asset in Dictionary.Values)
            {
                if (asset.Name == name)
                {
                    // A null assetType accepts any type; the name test is an exact, case-sensitive
                    // string comparison.
                    if (assetType != null && assetType != asset.Type)
                    {
                        continue;
                    }
                    listOfAssets.Add(asset);
                }
            }

            return listOfAssets;
        }

        public CAsset GetDealingCurrency(CAsset asset)
        {
            CAsset result = asset;
            // Any asset other than a currency pair, including a null object, comes back unchanged;
            // a pair is replaced by its dealing currency.
            if (!Raldevel.App.IsNullObject(asset))
                if (asset is CCurrencyPair)
                {
                    CCurrencyPair pair = (CCurrencyPair)asset;
                    result = pair.CurrencyDealing;
                }
            return result;
        }
    }
}
