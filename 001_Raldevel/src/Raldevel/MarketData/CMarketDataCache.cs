/*
 * Keeps one CMarketData filled with current-date market objects loaded from a market service, and
 * answers today's price, volatility, percent and fx-rate lookups from it. LoadCurrentMarketData
 * clears the set and runs one query for each of five market object types. Each getter builds a key
 * for today, flagged as current and in the default dataset from App.Db.Caches, then reads the
 * object's Middle value. When the key is absent it returns a caller-given or factory default.
 * Nothing is loaded on demand, so getters called before LoadCurrentMarketData return the defaults.
 */
using System;

using Raldevel;
using DbObjects;

namespace Raldevel.MarketData
{
	public class CMarketDataCache
	{
		private CMarketServiceBase MarketService_;
		private CMarketData MarketData_;

		public CMarketDataCache(CMarketServiceBase marketService)
		{
			this.MarketService_ = marketService;
		}
		public CMarketServiceBase MarketService
		{
			get{ return this.MarketService_;}
			set{ this.MarketService_ = value;}
		}
		public CMarketData MarketData
		{
			get
			{
				// Created on first read and never replaced afterwards, only cleared, so loads and
				// lookups always share this instance.
				if(this.MarketData_ == null) this.MarketData_ = new CMarketData();
				return this.MarketData_;
			}
		}

		//LOADING
		private CMarketData GetCurrentMarketData(enmMarketObjectType type)
		{
			CMarketObjectQuery query = this.MarketService.CreateQuery(type);
			// Restricts the query to current-date objects only.
			query.Date.CurrentDateOnly = true;
			CMarketData marketData = this.MarketService.GetMarketData(query);
			return marketData;
		}
		private void LoadCurrentMarketData(enmMarketObjectType type)
		{
			CMarketData marketData = this.GetCurrentMarketData(type);
			this.MarketData.Add(marketData);
		}
		public CDataset DefaultDataset
		{
			get
			{
				CDataset ds = App.Db.Caches.DefaultDataset;
				return ds;
			}
		}
		public void LoadCurrentMarketData()
		{
			// Clearing drops the previous load. Each typed load then merges through
			// CMarketData.Add, where a repeated key replaces the earlier object. Only these five
			// types are loaded.
			this.MarketData.Dictionary.Clear();
			this.LoadCurrentMarketData(enmMarketObjectType.Price);
			this.LoadCurrentMarketData(enmMarketObjectType.FxRate);
			this.LoadCurrentMarketData(enmMarketObjectType.Percent);
			this.LoadCurrentMarketData(enmMarketObjectType.Volatility);
			this.LoadCurrentMarketData(enmMarketObjectType.FuturesPrice);
		}
		//GETTING
		//MAIN FUNCTION
		private double GetMarketObject(CMarketObjectKey key, double valueIfMissing)
		{
			// Unlike CMarketData.GetMarketObject, this never asks for a placeholder; an absent key
			// yields valueIfMissing. For example, a bond with no stored price returns 1.0 from
			// GetCurrentPrice.
			CMarketObject mo = this.MarketData.Dictionary[key] as CMarketObject;
			double val = mo != null ? mo.Middle : valueIfMissing;
			return val;
		}
		//PRICE
		public double GetCurrentPrice(CAsset asset)
		{
			double price = this.GetCurrentPrice(asset,asset.CurrencyPricing);
			return price;

		}
		public double GetCurrentPrice(CAsset asset, CCurrency priceCurrency)
		{
			// When no price is stored, bonds fall back to 1.0 and every other asset type falls
			// back to the factory's DefaultPrice converted to double.
			double price = this.GetCurrentPrice(asset, priceCurrency,asset.Type == enmAssetTypes.Bond ? 1.0 : (double)CMissingMarketObjectFactory.Instance.DefaultPrice);
			return price;
		}
		public double GetCurrentPrice(CAsset asset, double valueIfMissing)
		{
			double price = this.GetCurrentPrice(asset,asset.CurrencyPricing,valueIfMissing);
			return price;

		}
		public double GetCurrentPrice(CAsset asset, CCurrency priceCurrency, double valueIfMissing)
		{			
			CMarketObjectKey key = CMarketObjectKeyFactory.Instance.CreatePriceKey(asset.Id,priceCurrency.Id,DateTime.Today,true,this.DefaultDataset.Id);
			double price = this.GetMarketObject(key,valueIfMissing);
			return price;
		}
		//VOLATILITY
		public double GetCurrentVolatility(CAsset asset)
		{
			double vol = this.GetCurrentVolatility(asset,CMissingMarketObjectFactory.Instance.DefaultVolatility);
			return vol;
		}
		public double GetCurrentVolatility(CAsset asset, double valueIfMissing)
		{
			// Volatility is keyed by the asset's own pricing currency id, so no currency can be
			// chosen here.
			CMarketObjectKey key = CMarketObjectKeyFactory.Instance.CreateVolatilityKey(asset.Id, asset.CurrencyPricingId, DateTime.Today, true, this.DefaultDataset.Id);
			double vol = this.GetMarketObject(key,valueIfMissing);
			return vol;
		}
		//PERCENT
		public double GetCurrentPercent(CCurrency currency)
		{
			double percent = this.GetCurrentPercent(currency,CMissingMarketObjectFactory.Instance.DefaultPercent);
			return percent;
		}
		public double GetCurrentPercent(CCurrency currency, double valueIfMissing)
		{
			CMarketObjectKey key = CMarketObjectKeyFactory.Instance.CreatePercentKey(currency.Id,DateTime.Today, true,this.DefaultDataset.Id);
			double percent = this.GetMarketObject(key,valueIfMissing);
			return percent;
		}
		/// <summary>
		/// For a currency pair this returns the current percent of its dealing currency; for any
		/// other asset it returns the factory's default percent. In both cases the variable named
		/// valueIfMissing holds the result.
		/// </summary>
		public double GetCurrentPercentDealing(CAsset asset)
		{
			double valueIfMissing = CMissingMarketObjectFactory.Instance.DefaultPercent;
			CCurrencyPair pair = asset as CCurrencyPair;
			if(pair != null) valueIfMissing = this.GetCurrentPercent(pair.CurrencyDealing);
			return valueIfMissing;
		}
		//FXRATE
		public double GetCurrentFxRate(CCurrency currencyDealing, CCurrency currencyPricing)
		{
			double fx = this.GetCurrentFxRate(currencyDealing,currencyPricing, CMissingMarketObjectFactory.Instance.DefaultFxRate);
			return fx;
		}
		public double GetCurrentFxRate(CCurrency currencyDealing, CCurrency currencyPricing, double valueIfMissing)
		{
			CMarketObjectKey key = CMarketObjectKeyFactory.Instance.CreateFxRateKey(currencyDealing.Id,currencyPricing.Id,DateTime.Today,true,this.DefaultDataset.Id);
			double fx = this.GetMarketObject(key,valueIfMissing);
			return fx;
		}
		//Get Price Or FxRate
		public double GetCurrentPriceOrFxRate(CAsset asset)
		{
			double val;
			// A currency pair is quoted dealing against pricing currency, and a lone currency
			// against its own pricing currency. Any other asset is priced in its pricing currency.
			// All three branches use the default fallbacks.
			if(asset is CCurrencyPair)
			{
				CCurrencyPair pair = (CCurrencyPair)asset;
				val = this.GetCurrentFxRate(pair.CurrencyDealing,pair.CurrencyPricing);
			}
			else if(asset is CCurrency)
			{
				CCurrency currency = (CCurrency)asset;
				val = this.GetCurrentFxRate(currency,currency.CurrencyPricing);
			}
			else
			{
				val = this.GetCurrentPrice(asset,asset.CurrencyPricing);
			}
			return val;
		}
	}
}
