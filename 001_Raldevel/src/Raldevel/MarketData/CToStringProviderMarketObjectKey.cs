using System;
using DraroVel.Formats;

namespace Raldevel.MarketData
{
	/// <summary>
	/// A class that converts a market object key into string.
	/// </summary>
	public class CToStringProviderMarketObjectKey: CToStringProvider
	{
		private bool UseExtraString_;
		private bool UseDate_ = false;
		private bool UseDataset_ = false;
		private bool UsePricePrefix_ = false;
		private DateTime DefaultDate_ = DateTime.MinValue;
		
		/// <summary>
		/// A class containing the prefix strings.
		/// </summary>
		private class prefix
		{
			public const string Price = "Price ";
			public const string Percent = "% Rate ";
			public const string Volatility = "Volatility ";
			public const string FxRate = "FX Rate ";
			public const string FuturesPrice = "Futures Price ";
		}
		
		/// <summary>
		/// A class containing the marking strings.
		/// </summary>
		private class mark
		{
			public const string PriceCurrency = " in ";
			public const string VolatilityCurrency = " in ";
			public const string FxRateCurrency = "/";
			public const string Date = ", ";
			public const string Dataset = " from ";
		}
		
		/// <summary>
		/// A class that converts a market object key into string.
		/// </summary>
		/// <param name="useExtraString">Set to 'true' if extra characters should be used along with these needed to 
		/// distingwish the market object key.</param>
		public CToStringProviderMarketObjectKey(bool useExtraString)
		{
			UseExtraString = useExtraString;
		}
		
		/// <summary>
		/// A class that converts a market object key into string.
		/// </summary>
		public CToStringProviderMarketObjectKey() : this(false)
		{
		}
		
		/// <summary>
		/// Get or sets the value that indicates whether extra characters should be used along with these needed to 
		/// distingwish the market object key.
		/// </summary>
		public bool UseExtraString
		{
			get
			{
				return UseExtraString_;
			}
			set
			{
				UseExtraString_ = value;
			}
		}
		
		/// <summary>
		/// Get or sets the value that indicates whether to show date of the market object key.
		/// </summary>
		public bool UseDate
		{
			get
			{
				return UseDate_;
			}
			set
			{
				UseDate_ = value;
			}
		}
		
		/// <summary>
		/// Get or sets the value that indicates whether to show dataset the market object key is coming from.
		/// </summary>
		public bool UseDataset
		{
			get
			{
				return UseDataset_;
			}
			set
			{
				UseDataset_ = value;
			}
		}
		
		/// <summary>
		/// Get or sets the value that indicates whether to show "Price " prefix.
		/// </summary>
		public bool UsePricePrefix
		{
			get
			{
				return UsePricePrefix_;
			}
			set
			{
				UsePricePrefix_ = value;
			}
		}
		
		public DateTime DefaultDate
		{
			get
			{
				return DefaultDate_;
			}
			set
			{
				DefaultDate_ = value;
			}
		}
		
		/// <summary>
		/// Returns a string that represents a market object key.
		/// </summary>
		public override string ToString(object obj)
		{
			string val = "";
			
			// It is already tested that obj!=null in the base method.
			CMarketObjectKey key = obj as CMarketObjectKey;
			// Objects that are not market object keys fall back to their own ToString.
			if(key!=null) 
				val = MarketObjectKeyString(key);
			else
				val = obj.ToString();
			
			return val;
		}
		
		/// <summary>
		/// Converts a market object key to string using condition UseExtraString.
		/// </summary>
		private string MarketObjectKeyString(CMarketObjectKey obj)
		{
			string val = UseExtraString ? MarketObjectKeyStringExtra(obj) : MarketObjectKeyStringSimple(obj);
			return val;
		}
		
		/// <summary>
		/// Converts a market object key to string without extra strings.
		/// </summary>
		private string MarketObjectKeyStringSimple(CMarketObjectKey obj)
		{
			string val = "";
			switch(obj.MarketObjectType)
			{
				case enmMarketObjectType.Price:
					// The currency suffix appears only when the price currency differs from the
					// asset's pricing currency, for example "XYZ in EUR" for an asset priced in
					// USD.
					val = obj.AssetName + (obj.Asset.CurrencyPricing==obj.PriceCurrency ? "" : " in " + obj.PriceCurrencyName);
					break;
				case enmMarketObjectType.Percent:
					val = "% Rate of " + obj.AssetName;
					break;
				case enmMarketObjectType.Volatility:
					val = "Volatility of " + obj.AssetName + (obj.Asset.CurrencyPricing==obj.PriceCurrency ? "" : " in " + obj.PriceCurrencyName);
					break;
				case enmMarketObjectType.FxRate:
					val = obj.AssetName + "/" + obj.PriceCurrencyName;
					break;
				case enmMarketObjectType.FuturesPrice:
					// The cast assumes every FuturesPrice key is a CFuturesPriceKey; anything else
					// throws InvalidCastException.
					val = ((CFuturesPriceKey)obj).FuturesContract.Name;
					break;
			}
			return val;
		}
		
		/// <summary>
		/// Returns a string that represents a market object key with extra characters.
		/// </summary>
		private string MarketObjectKeyStringExtra(CMarketObjectKey obj)
		{
			string val = "";
			switch(obj.MarketObjectType)
			{
				case enmMarketObjectType.Price:
					val = (UsePricePrefix ? "Price " : "") + obj.AssetName + (obj.Asset.CurrencyPricing==obj.PriceCurrency ? "" : " in " + obj.PriceCurrencyName);
					break;
				case enmMarketObjectType.Percent:
					val = "% Rate " + obj.AssetName;
					break;
				case enmMarketObjectType.Volatility:
					val = "Volatility " + obj.AssetName + (obj.Asset.CurrencyPricing==obj.PriceCurrency ? "" : " in " + obj.PriceCurrencyName);
					break;
				case enmMarketObjectType.FxRate:
					val = "FX Rate " + obj.AssetName + "/" + obj.PriceCurrencyName;
					break;
				case enmMarketObjectType.FuturesPrice:
					val = (UsePricePrefix ? "Futures Price " : "") + ((CFuturesPriceKey)obj).FuturesContract.Name;
					break;
			}
			
			// The date is left out when it equals DefaultDate, which is DateTime.MinValue by
			// default. An unknown type gives an empty string and then no suffixes.
			if(UseDate && val!="" && obj.Date!=DefaultDate) val = val + mark.Date + obj.DateString;
			if(UseDataset && val!="") val = val + mark.Dataset + obj.DatasetName;
			
			return val;
		}
	}
}
