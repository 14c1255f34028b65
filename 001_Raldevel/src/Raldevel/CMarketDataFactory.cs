using System;
using Raldevel.MarketData;
using DbObjects;
using Raldevel.Trades;

namespace Raldevel
{
	/// <summary>Crea MarketData</summary>
	public class CMarketDataFactory
	{
		/// <summary>
		/// Lazy singleton with no locking; the public constructor still lets other instances be
		/// made.
		/// </summary>
		private static CMarketDataFactory Instance_;

		/// <summary>Use without constructor call.</summary>
		public CMarketDataFactory() { }
		/// <summary>Factory Singleton</summary>
		/// <value>CMarketDataFactory</value>
		public static CMarketDataFactory Instance
		{
			get
			{
				if(Instance_==null)
					Instance_=new CMarketDataFactory();
				return Instance_;
			}
		}



		#region Creación de MarketData

		/// <summary>CreateMarketData(CMarketDataKeys)</summary>
		/// <param name="keys">Las claves basadas en las que crear los objetos de mercado</param>
		/// <returns>Los objetos de mercado</returns>
		public CMarketData CreateMarketData(CMarketDataKeys keys)
		{
			CMarketData marketData=new CMarketData();
			foreach(CMarketObjectKey k in keys.Collection)
				marketData.Add(CreateMarketObject(k));
			return marketData;
		}

		/// <summary>CreateMarketData</summary>
		/// <param name="marketObjects">Objetos de mercado con los que formar el CMarketData</param>
		/// <returns>Un CMarketData con los objetos pasados como parámetros</returns>
		public CMarketData CreateMarketData(params CMarketObject[] marketObjects)
		{
			CMarketData marketData=new CMarketData();
			foreach(CMarketObject o in marketObjects)
				marketData.Add(o);
			return marketData;
		}


		/// <summary>CreateMarketObject(CMarketObjectKey)</summary>
		/// <param name="key">Clave del que crear el MarketObjet</param>
		/// <returns>Objeto de mercado del tipo marcado por la Key</returns>
		public CMarketObject CreateMarketObject(CMarketObjectKey key)
		{
			CMarketDataTypeInfo mdti=CMarketDataManager.Instance.GetTypeInfo(key.MarketObjectType);
			// Created with NaN so a value that was never filled in stays visible as missing.
			CMarketObject marketObject=mdti.CreateMarketObject(key,double.NaN);
			return marketObject;
		}


		#region Creación de Precios
		/// <summary>CreatePrice</summary>
		/// <param name="asset">Activo para el que crear el precio</param>
		/// <param name="date">Fecha para la que crear el precio</param>
		/// <param name="isCurrent">Determinar si es fecha current</param>
		/// <param name="dataset">Dataset para el que crear el precio</param>
		/// <param name="price">Valor del precio</param>
		/// <returns>Precio del activo para el día en el dataset con el valor pasado como parámetro</returns>
		/// <seealso cref="CMarketObject"/>
		public CMarketObject CreatePrice(CAsset asset, DateTime date, bool isCurrent, CDataset dataset, double price)
		{
			CMarketObjectKey key=CMarketObjectKeyFactory.Instance.CreatePriceKey(asset.Id, date, isCurrent, dataset.Id);
			CMarketObject p=new CMarketObject(key, price);
			return p;
		}
		#endregion Creación de Precios

		#region Creación de Porcentajes
		/// <summary>CreatePercent</summary>
		/// <param name="currency">Moneda para la que crear el porcentaje</param>
		/// <param name="date">Fecha para la que crear el porcentaje</param>
		/// <param name="isCurrent">Determinar si es fecha current</param>
		/// <param name="dataset">Dataset para el que crear el porcentaje</param>
		/// <param name="percentRate">Valor del porcentaje</param>
		/// <returns>Porcentaje en tanto por uno de la moneda para el día en el dataset con el valor pasado como parámetro</returns>
		/// <seealso cref="CMarketObject"/>
		public CPercent CreatePercent(CCurrency currency, DateTime date, bool isCurrent, CDataset dataset, double percentRate)
		{
			CMarketObjectKey key=CMarketObjectKeyFactory.Instance.CreatePercentKey(currency.Id, date, isCurrent, dataset.Id);
			CPercent p=new CPercent(key, percentRate);
			return p;
		}
		#endregion Creación de Porcentajes

		#region Creación de Volatilidades
		/// <summary>CreateVolatility</summary>
		/// <param name="asset">Activo para el que crear la volatilidad</param>
		/// <param name="date">Fecha para la que crear la volatilidad</param>
		/// <param name="isCurrent">Determinar si es fecha current</param>
		/// <param name="dataset">Dataset para el que crear la volatilidad</param>
		/// <param name="volatility">Valor de la volatilidad</param>
		/// <returns>Volatilidad para el día en el dataset con el valor pasado como parámetro</returns>
		/// <seealso cref="CMarketObject"/>
		public CVolatility CreateVolatility(CAsset asset, DateTime date, bool isCurrent, CDataset dataset, double volatility)
		{
			CMarketObjectKey key=CMarketObjectKeyFactory.Instance.CreateVolatilityKey(asset.Id, date, isCurrent, dataset.Id);
			CVolatility v=new CVolatility(key, volatility);
			return v;
		}
		#endregion Creación de Volatilidades

		#region Creación de Cambios
		/// <summary>CreateFxRate</summary>
		/// <param name="currencyDealing">Moneda origen</param>
		/// <param name="currencyPricing">Moneda destino</param>
		/// <param name="value">Valor del cambio.</param>
		/// <param name="dd">Tanto la fecha como el dataset para la que crear el cambio</param>
		/// <returns>Cambio de la moneda destino expresado en la moneda origen para el día y el dataset con el valor pasado como parámetro</returns>
		/// <remarks>El parámetro value es la cantidad destino expresada en origen.</remarks>
		/// <seealso cref="CMarketObject"/>
		public CMarketObject CreateFxRate(CCurrency currencyDealing, CCurrency currencyPricing, double value, CDateDataset dd)
		{
			CMarketObjectKey key=CMarketObjectKeyFactory.Instance.CreateFxRateKey(currencyDealing, currencyPricing, dd);
			// The key factory may order the pair its own way; if the pricing currency is not the
			// key's price currency, the rate is inverted. Example: 1.25 becomes 0.8.
			if(key.PriceCurrency!=currencyPricing)
				value=1.0/value;
			CMarketObject p=new CMarketObject(key, value);
			return p;
		}
		#endregion Creación de Cambios

		#region Trades
		///<summary>Crea un CMarketData necesario para valorar un Trade</summary>
		public CMarketData CreateMarketDataForTrade(CTrade t, CDateDataset dd, double price, double volatility, double risklessRate, double? depositRate)
		{
			CMarketData md=new CMarketData();
			CAsset asset = t.Asset;
			
			//Ponemos el precio.
			md.Add(Instance.CreatePrice(asset, dd.Date, dd.IsCurrent, dd.Dataset, price));

			//Ponemos la volatilidad.
			md.Add(Instance.CreateVolatility(asset, dd.Date, dd.IsCurrent, dd.Dataset, volatility));

			//Ponemos el riskless rate.
			md.Add(Instance.CreatePercent(asset.CurrencyPricing, dd.Date, dd.IsCurrent, dd.Dataset, risklessRate));

			//Ponemos el rate del deposito si existe.
			if(depositRate.HasValue)
			{
				// The deposit rate is keyed on the payment currency's deposit currency, not the
				// asset's currency.
				md.Add(Instance.CreatePercent(t.CurrencyPayment.CurrencyDeposit, dd.Date, dd.IsCurrent, dd.Dataset, (double)depositRate.Value));
			}
			return md;
		}
		///<summary>Crea un CMarketData necesario para valorar un Trade</summary>
		public CMarketData CreateMarketDataForTrade(CTrade t, CDateDataset dd, double price, double volatility, double risklessRate)
		{
			CMarketData md=CreateMarketDataForTrade(t, dd, price, volatility, risklessRate, null);
			return md;
		}
		#endregion Trades
		#endregion Creación de MarketData
	}
}
