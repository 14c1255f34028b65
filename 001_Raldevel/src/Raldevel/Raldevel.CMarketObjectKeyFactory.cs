/*
 * Builds CMarketObjectKey values for prices, percents, volatilities, FX rates and futures prices.
 * The overloads narrow step by step: names are resolved through App.Db.Assets, a CDateDataset
 * supplies the date, current flag and dataset id, and a missing currency falls back to the asset's
 * pricing currency. Each chain ends in one constructor call carrying the type tag. Instance is
 * created lazily on first read, but the constructor is public, and several overloads route through
 * Instance rather than through this.
 */
using System;
using DbCollection;
using DbObjects;
using Raldevel.MarketData;

namespace Raldevel
{
	public class CMarketObjectKeyFactory
	{
		private static CMarketObjectKeyFactory Instance_;

		public CMarketObjectKeyFactory()
		{
        }

		public static CMarketObjectKeyFactory Instance
		{
			get
			{
				if (Instance_ == null)
					Instance_ = new CMarketObjectKeyFactory();
				return Instance_;
			}
		}

		/// <summary>
		/// Base price overload; every other price overload ends here.
		/// </summary>
		public CMarketObjectKey CreatePriceKey(int assetId, int currencyId,
			DateTime date, bool isCurrent, int datasetId)
		{
			CMarketObjectKey key = new CMarketObjectKey(enmMarketObjectType.Price, assetId, currencyId, date, isCurrent, datasetId);
			return key;
		}

		public CMarketObjectKey CreatePriceKey()
		{
			// Takes the asset from App.Db.Assets.DefaultAsset and the date from DateTime.Today,
			// while the percent and volatility defaults use CDefaultValues and DateTime.Now, which
			// includes the time of day.
			CMarketObjectKey key = Instance.CreatePriceKey(App.Db.Assets.DefaultAsset.Id, App.Db.Assets.DefaultAsset.CurrencyPricingId, DateTime.Today, true,
				CDefaultValues.Instance.DefaultDataset.Id);
			return key;
		}

		public CMarketObjectKey CreatePriceKey(int assetId, DateTime date, bool isCurrent, int datasetId)
		{
			// The currency comes from the asset's pricing currency; an unknown asset id gives
			// currency 0.
			return CreatePriceKey(assetId, this.GetAssetPriceCurrencyId(assetId), date, isCurrent, datasetId);
		}

		public CMarketObjectKey CreatePriceKey(CAsset asset, CDateDataset dd)
		{
			CMarketObjectKey key = this.CreatePriceKey(asset.Id, dd.Date, dd.IsCurrent, dd.DatasetId);
			return key;
		}

		public CMarketObjectKey CreatePriceKey(string assetName, CDateDataset dd)
		{
			// The looked-up asset is passed on as is and dereferenced at once in the next
			// overload.
			CAsset asset = App.Db.Assets.GetAssetByName(assetName);
			CMarketObjectKey key = this.CreatePriceKey(asset, dd);
			return key;
		}

		public CMarketObjectKey CreatePriceKey(string assetName)
		{
			// Uses CreateDateDataset, which gives today, the current flag and the default dataset.
			CMarketObjectKey key = this.CreatePriceKey(assetName, this.CreateDateDataset());
			return key;
		}

		public CMarketObjectKey CreatePercentKey()
		{
			return CreatePercentKey(CDefaultValues.Instance.DefaultCurrency.Id, DateTime.Now, true,
				CDefaultValues.Instance.DefaultDataset.Id);
		}

		public CMarketObjectKey CreatePercentKey(int currencyId, DateTime date, bool isCurrent, int datasetId)
		{
			// The currency id goes in the position the price key uses for the asset id, and 0
			// fills the second id position.
			CMarketObjectKey key = new CMarketObjectKey(enmMarketObjectType.Percent, currencyId, 0, date, isCurrent, datasetId);
			return key;
		}

		public CMarketObjectKey CreatePercentKey(CCurrency currency, CDateDataset dd)
		{
			CMarketObjectKey key = this.CreatePercentKey(currency.Id, dd.Date, dd.IsCurrent, dd.DatasetId);
			return key;
		}

		public CMarketObjectKey CreatePercentKey(string currencyName, CDateDataset dd)
		{
			// Explicit cast, so a name that resolves to an asset that is not a CCurrency throws
			// InvalidCastException.
			CCurrency currency = (CCurrency)App.Db.Assets.GetAssetByName(currencyName);
			CMarketObjectKey key = this.CreatePercentKey(currency, dd);
			return key;
		}

		public CMarketObjectKey CreatePercentKey(string currencyName)
		{
			CMarketObjectKey key = this.CreatePercentKey(currencyName, this.CreateDateDataset());
			return key;
		}

		public CMarketObjectKey CreateVolatilityKey()
		{
			return this.CreateVolatilityKey(CDefaultValues.Instance.DefaultAsset.Id, CDefaultValues.Instance.DefaultCurrency.Id, DateTime.Now, true,
				CDefaultValues.Instance.DefaultDataset.Id);
		}

		public CMarketObjectKey CreateVolatilityKey(int assetId, int currencyId, DateTime date, bool isCurrent, int datasetId)
		{
			CMarketObjectKey key = new CMarketObjectKey(enmMarketObjectType.Volatility, assetId, currencyId, date, isCurrent, datasetId);
			return key;
		}

		public CMarketObjectKey CreateVolatilityKey(int assetId, DateTime date, bool isCurrent, int datasetId)
		{
			// The currency is filled in the same way as in the matching price overload.
			return CreateVolatilityKey(assetId, this.GetAssetPriceCurrencyId(assetId), date, isCurrent, datasetId);
		}

		public CMarketObjectKey CreateVolatilityKey(CAsset asset, CDateDataset dd)
		{
			CMarketObjectKey key = this.CreateVolatilityKey(asset.Id, dd.Date, dd.IsCurrent, dd.DatasetId);
			return key;
		}

		public CMarketObjectKey CreateVolatilityKey(string assetName, CDateDataset dd)
		{
			CAsset asset = App.Db.Assets.GetAssetByName(assetName);
			CMarketObjectKey key = this.CreateVolatilityKey(asset, dd);
			return key;
		}

		public CMarketObjectKey CreateVolatilityKey(string assetName)
		{
			CMarketObjectKey key = this.CreateVolatilityKey(assetName, this.CreateDateDataset());
			return key;
		}

		public CMarketObjectKey CreateFxRateKey(int currencyDealingId, int currencyPricingId,
			DateTime date, bool isCurrent, int datasetId)
		{
			// Both ids are passed by reference and the key uses them as this call leaves them, so
			// their order in the key is set here rather than by the caller.
			App.Db.FxRatesService.FxRatesCalculations.SetCurrenciesOrder( ref currencyDealingId, ref currencyPricingId );
			CMarketObjectKey key = new CMarketObjectKey(enmMarketObjectType.FxRate, currencyDealingId, currencyPricingId, date, isCurrent, datasetId);
			return key;
		}

		public CMarketObjectKey CreateFxRateKey(CCurrency currencyOne, CCurrency currencyTwo, CDateDataset dd)
		{
			CMarketObjectKey key = CreateFxRateKey(currencyOne.Id, currencyTwo.Id, dd.Date, dd.IsCurrent, dd.DatasetId);
			return key;
		}

		public CMarketObjectKey CreateFxRateKey(string currencyOneName, string currencyTwoName, CDateDataset dd)
		{
			// The two lookups and casts happen before the key is built, so either name failing
			// stops the call.
			CCurrency currencyOne = (CCurrency)App.Db.Assets.GetAssetByName(currencyOneName);
			CCurrency currencyTwo = (CCurrency)App.Db.Assets.GetAssetByName(currencyTwoName);
			CMarketObjectKey key = CreateFxRateKey(currencyOne, currencyTwo, dd);
			return key;
		}

		public CMarketObjectKey CreateFxRateKey(string currencyOneName, string currencyTwoName)
		{
			CMarketObjectKey key = CreateFxRateKey(currencyOneName, currencyTwoName, CreateDateDataset());
			return key;
		}


		public CFuturesPriceKey CreateFuturesPriceKey(CFuturesContract futuresContract, DateTime date, bool isCurrent, CDataset dataset)
		{
			// Futures keys carry the contract and dataset objects rather than ids.
			CFuturesPriceKey key = new CFuturesPriceKey(futuresContract, date, isCurrent, dataset);
			return key;
		}

		public CFuturesPriceKey CreateFuturesPriceKey(CFuturesContract futuresContract, DateTime date, bool isCurrent, int datasetId)
		{
			// The dataset id is resolved through App.Db.Caches before the key is built.
			CDataset dataset = App.Db.Caches.GetDataset(datasetId);
			CFuturesPriceKey key = new CFuturesPriceKey(futuresContract, date, isCurrent, dataset);
			return key;
		}

		public CFuturesPriceKey CreateFuturesPriceKey(int futuresContractId, DateTime date, bool isCurrent, int datasetId)
		{
			CFuturesContract futuresContract = App.Db.Caches.GetFuturesContract(futuresContractId);
			CDataset dataset = App.Db.Caches.GetDataset(datasetId);
			CFuturesPriceKey key = new CFuturesPriceKey(futuresContract, date, isCurrent, dataset);
			return key;
		}

		public CFuturesPriceKey CreateFuturesPriceKey()
		{
			// Returns a key with whatever its parameterless constructor sets.
			CFuturesPriceKey key = new CFuturesPriceKey();
			return key;
		}

		public CMarketObjectKey CreateMarketObjectKey(enmMarketObjectType type, int keyId, int currencyId,
				DateTime date, bool isCurrent, int datasetId)
		{
			CMarketObjectKey marketObjectKey = null;
			// Percent ignores currencyId, and FuturesPrice treats keyId as a futures contract id.
			// Any type not listed here returns null.
			switch (type)
			{
				case enmMarketObjectType.Price:
					marketObjectKey = Instance.CreatePriceKey(keyId, currencyId, date, isCurrent, datasetId);
					break;
				case enmMarketObjectType.Percent:
					marketObjectKey = Instance.CreatePercentKey(keyId, date, isCurrent, datasetId);
					break;
				case enmMarketObjectType.Volatility:
					marketObjectKey = Instance.CreateVolatilityKey(keyId, currencyId, date, isCurrent, datasetId);
					break;
				case enmMarketObjectType.FxRate:
					marketObjectKey = Instance.CreateFxRateKey(keyId, currencyId, date, isCurrent, datasetId);
					break;
				case enmMarketObjectType.FuturesPrice:
					marketObjectKey = Instance.CreateFuturesPriceKey(keyId, date, isCurrent, datasetId);
					break;
			}
			return marketObjectKey;
		}

		public CMarketObjectKey CreateMarketObjectKey(enmMarketObjectType type, CXpoObject key, CCurrency currency,
				DateTime date, bool isCurrent, CDataset dataset)
		{
			// Null arguments become id 0. key.ObjectId is used as keyId for every type, whatever
			// kind of object key is.
			int keyId = key != null ? key.ObjectId : 0;
			int currencyId = currency != null ? currency.Id : 0;
			int datasetId = dataset != null ? dataset.Id : 0;
			CMarketObjectKey marketObjectKey = this.CreateMarketObjectKey(type, keyId, currencyId, date, 
				isCurrent, datasetId);
			return marketObjectKey;
		}

		public CMarketObjectKey CreateMarketObjectKey(enmMarketObjectType marketObjectType, string assetName, string priceCurrencyName,
				string datasetName, DateTime date, bool isCurrent)
		{
			// Any lookup that finds nothing throws.
			CAsset asset = App.Db.Assets.GetAssetByName(assetName);
			CCurrency currency = (CCurrency)App.Db.Assets.GetAssetByNameAndType(priceCurrencyName, enmAssetTypes.Currency, true, true);
			CDataset dataset = App.Db.Datasets.GetDatasetByName(datasetName);
			// Routes through the id-based overload, so the per-type rules there apply.
			CMarketObjectKey marketObjectKey = this.CreateMarketObjectKey(marketObjectType, asset.Id, currency.Id, date, isCurrent,
						dataset.Id);
			return marketObjectKey;
		}
		
		public CDateDataset CreateDateDataset()
		{
			CDateDataset dateDataset = new CDateDataset(DateTime.Today, true, CDefaultValues.Instance.DefaultDataset);
            return dateDataset;
        }

		private int GetAssetPriceCurrencyId(int assetId)
		{
			int currencyId = 0;
			// The indexer returning null gives currency 0 rather than an exception.
			CAsset asset = App.Db.Assets[assetId];
			if (asset != null)
				currencyId = asset.CurrencyPricingId;
			return currencyId;
		}
	}
}
