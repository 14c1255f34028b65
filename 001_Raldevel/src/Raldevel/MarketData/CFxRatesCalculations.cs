/*
 * Converts between currencies using FX rate market objects, first by a direct quote for the pair
 * and otherwise by chaining through USD or EUR. The two-currency Convert tries ConvertSimple
 * first, then finds each currency's quote against USD (or EUR if no USD quote exists) and
 * multiplies along a two- or three-link chain built by ConvertChain and SecondCurrency. The EUR
 * and USD ids are read from App.Db once and cached in fields. The other overloads convert from a
 * CMarketData set, either by scanning for a matching FX rate or by building the exact FX key, and
 * SetCurrenciesOrder normalises a pair's quoting order.
 */
using System;
using System.Collections.Generic;
using DbObjects;
using DbCollection;
using Raldevel.MarketData;
using Log;

namespace Raldevel.MarketData {
    public class CFxRatesCalculations {
        /// <summary>
        /// Created on first read of Instance and shared by all callers.
        /// </summary>
        private static CFxRatesCalculations Instance_;
        public CFxRatesCalculations() {
        }
        
        /// <summary>
        /// int.MinValue marks the id as not yet loaded; EurId and UsdId replace it on first use.
        /// </summary>
        int EurId_=int.MinValue;
        int UsdId_=int.MinValue;

        public static CFxRatesCalculations Instance { 
            get {
                if(Instance_==null) Instance_=new CFxRatesCalculations();
                return Instance_;
            }
        }

        /// <summary>
        /// Returns 1 for identical currencies and NaN when no direct rate or USD/EUR path is found.
        /// </summary>
        public double Convert(System.Collections.ICollection availableRates,int currencyFromId,int currencyToId) {
            double result=double.NaN;
            if(currencyFromId==currencyToId)return 1;
            result=ConvertSimple(availableRates,currencyFromId,currencyToId);
            if(double.IsNaN(result)==false) return result;
            int usdId=UsdId;
            int eurId=EurId;
            // The USD/EUR cross is looked up in either direction; it may be null, in which case
            // ConvertChain returns NaN for the three-link chain.
            CMarketObject cross=FindRate(availableRates,usdId,eurId);
            CMarketObject rateAgainstUsdOrEurFrom=FindRateAgainstUsdOrEur(availableRates,currencyFromId);
            CMarketObject rateAgainstUsdOrEurTo=FindRateAgainstUsdOrEur(availableRates,currencyToId);
            if(rateAgainstUsdOrEurFrom==null||rateAgainstUsdOrEurTo==null) {
                return double.NaN;
            }
            // If both legs share a currency, e.g. GBP/USD and JPY/USD, two links are enough;
            // otherwise, e.g. GBP/USD and CHF/EUR, the chain goes through the USD/EUR cross.
            if(HaveSameBaseCurrency(rateAgainstUsdOrEurFrom,rateAgainstUsdOrEurTo)) {
                result=ConvertChain(new CMarketObject[] {rateAgainstUsdOrEurFrom,rateAgainstUsdOrEurTo},currencyFromId);
            }else result=ConvertChain(new CMarketObject[] {rateAgainstUsdOrEurFrom,cross,rateAgainstUsdOrEurTo},currencyFromId);
            return result;
        }

        /// <summary>
        /// Returns the result from the first rate in the collection that quotes the pair in either
        /// direction, or NaN if none does.
        /// </summary>
        public double ConvertSimple(System.Collections.ICollection availableRates,int currencyFromId,int currencyToId) {
            double result=double.NaN;
            foreach(CMarketObject rate in availableRates) {
                result=ConvertSimple(rate,currencyFromId,currencyToId);
                if(double.IsNaN(result)==false) {
                    break;
                }
            }
            return result;
        }

        protected double ConvertSimple(CMarketObject rate,int currencyFromId,int currencyToId) {
            double result=ConvertSimple(currencyFromId,currencyToId,rate.Key.AssetId,rate.Key.PriceCurrencyId,rate.Middle);
            return result;
        }

        /// <summary>
        /// A rate quotes assetId in priceCurrencyId. With EUR as asset, USD as price and 1.25: EUR
        /// to USD gives 1.25, USD to EUR gives 1/1.25 = 0.8, and any other pair gives NaN.
        /// </summary>
        protected double ConvertSimple(int currencyFromId,int currencyToId,int assetId,int priceCurrencyId,double fxRate) {
            double result=double.NaN;
            if(assetId==currencyFromId&&priceCurrencyId==currencyToId) result=fxRate;
            else if(assetId==currencyToId&&priceCurrencyId==currencyFromId)result=1/fxRate;
            return result;
        }

        /// <summary>
        /// Matches a quote for the pair in either orientation and returns the first hit, or null.
        /// </summary>
        protected CMarketObject FindRate(System.Collections.ICollection rates,int currencyFromId,int currencyToId) {
            CMarketObject result=null;
            foreach(CMarketObject mo in rates) {
                if((mo.Key.AssetId==currencyFromId&&mo.Key.PriceCurrencyId==currencyToId)||
                (mo.Key.AssetId==currencyToId&&mo.Key.PriceCurrencyId==currencyFromId)) {
                    result=mo;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// USD is preferred; EUR is used only when no USD quote exists.
        /// </summary>
        protected CMarketObject FindRateAgainstUsdOrEur(System.Collections.ICollection rates,int currencyId) {
            CMarketObject result=null;
            int usdId=UsdId;
            int eurId=EurId;
            result=FindRate(rates,currencyId,usdId);
            if(result==null)result=FindRate(rates,currencyId,eurId);
            return result;
        }

        /// <summary>
        /// Any quote involving EUR counts as EUR-based; everything else is assumed USD-based.
        /// </summary>
        protected int BaseCurrencyId(CMarketObject rate) {
            int result;
            int eurId=EurId;
            int usdId=UsdId;
            if(rate.Key.AssetId==eurId||rate.Key.PriceCurrencyId==eurId) result=eurId;
            else result=usdId;
            return result;
        }

        /// <summary>
        /// Each link moves currencyFromId to the other side of the rate and multiplies the factor.
        /// From GBP with GBP/USD 1.3 and JPY/USD 0.008: GBP to USD gives 1.3, then USD to JPY gives
        /// 1/0.008 = 125, so the result is 162.5.
        /// </summary>
        protected double ConvertChain(System.Collections.ICollection ratesChain,int currencyFromId) {
            double result=1;
            foreach(CMarketObject rate in ratesChain) {
                // A null link, such as a missing cross, makes the whole chain NaN.
                if(rate==null) {
                    result=double.NaN;
                    break;
                }
                // Yields int.MinValue when the rate does not contain the current currency.
                int newCurrencyFromId=SecondCurrency(rate,currencyFromId);
                result*=ConvertSimple(rate,currencyFromId,newCurrencyFromId);
                currencyFromId=newCurrencyFromId;
                if(double.IsNaN(result))break;
            }
            return result;
        }

        protected int SecondCurrency(CMarketObject rate,int currency) {
            int result;
            if(rate.Key.AssetId==currency) result=rate.Key.PriceCurrencyId;
            else if(rate.Key.PriceCurrencyId==currency) result=rate.Key.AssetId;
            else result=int.MinValue;
            return result;
        }

        /// <summary>
        /// True when the two rates have any currency in common, whichever side it sits on.
        /// </summary>
        protected bool HaveSameBaseCurrency(CMarketObject rateOne,CMarketObject rateTwo) {
            bool result=(rateOne.Key.AssetId==rateTwo.Key.AssetId||rateOne.Key.AssetId==rateTwo.Key.PriceCurrencyId||
                rateOne.Key.PriceCurrencyId==rateTwo.Key.AssetId||rateOne.Key.PriceCurrencyId==rateTwo.Key.PriceCurrencyId);
            return result;
        }
        
        protected int EurId {
            get {
                if(EurId_==int.MinValue) EurId_=App.Db.Assets.Eur.Id;
                return EurId_;
            }
        }

        protected int UsdId {
            get {
                if(UsdId_==int.MinValue) UsdId_=App.Db.Assets.Usd.Id;
                return UsdId_;
            }
        }
        #region Convert

        /// <summary>
        /// Considers only FX rates whose key matches the date, the current flag and the dataset,
        /// and returns the first direct conversion; no chaining through USD or EUR is attempted.
        /// </summary>
        public double Convert(int currencyFromId, int currencyToId,DateTime date,bool isCurrent,int datasetId,CMarketData md){
            double result=double.NaN;
            if(currencyFromId==currencyToId)return 1;
            foreach(CMarketObject mo in md.Dictionary.Values){
                CMarketObjectKey key=mo.Key;
                if(key.Equals(enmMarketObjectType.FxRate,date,isCurrent,datasetId)){
                    result=ConvertSimple(currencyFromId,currencyToId,key.AssetId,key.PriceCurrencyId,mo.Middle);
                    if(double.IsNaN(result)==false){break;}
                }
            }
            return result;
        }

        public double Convert(double sum,CCurrency sumCurrency,CCurrency targetCurrency,CMarketData md,CDateDataset dd) {
            double result=Convert(sum,sumCurrency,targetCurrency,md,dd,COperationLogSimple.Empty);
            return result;
        }

        /// <summary>
        /// Logs each step to opl. For 100 EUR to USD with a rate of 1.25, the result is 125.
        /// </summary>
        public double Convert(double sum, CCurrency sumCurrency, CCurrency targetCurrency, CMarketData md, CDateDataset dd,COperationLogSimple opl) {
            opl.Add("Converting {0} {1} to {2}.",sum,sumCurrency,targetCurrency);
            double result;
            if(sumCurrency.Id==targetCurrency.Id) {
                result=sum;
                opl.Add("No FX conversion required. Sum = {0}.",result);
            }else {
                // The factory builds the key for this pair and date/dataset; ConvertSimple then
                // inverts the rate if the stored quote runs the other way.
                CMarketObjectKey key = CMarketObjectKeyFactory.Instance.CreateFxRateKey(sumCurrency, targetCurrency, dd);
                CMarketObject mo = md.GetMarketObject(key);
                opl.Add("{0} = {1}",key,mo.Middle);
                double rate=ConvertSimple(mo,sumCurrency.Id,targetCurrency.Id);
                result=sum*rate;
                opl.Add("{0} {1} = {2} {3}",sum,sumCurrency,result,targetCurrency);
            }
            return result;
        }

        /// <summary>
        /// Registers the FX key only when the currencies differ, so the later Convert with the same
        /// currencies and dataset can find the rate in the loaded data.
        /// </summary>
        public void AddFxRateIfNeeded(CMarketDataKeys marketDataKeys,CCurrency sumCurrency,CCurrency valuationCurrency,CDateDataset dd) {
            if(sumCurrency.Id!=valuationCurrency.Id){
                CMarketObjectKey key=CMarketObjectKey.Factory.CreateFxRateKey(sumCurrency,valuationCurrency,dd);
                marketDataKeys.Add(key);
            }
        }

        #endregion

        #region SetCurrenciesOrder

        /// <summary>
        /// Swaps the pair when the pricing currency is EUR, or when it is USD and the dealing
        /// currency is not EUR, so EUR/USD stays as is while GBP/USD becomes USD/GBP.
        /// </summary>
        public void SetCurrenciesOrder(ref int currencyDealingId, ref int currencyPricingId) {
            int eurId = App.Db.Assets.Eur.Id;
            int usdId = App.Db.Assets.Usd.Id;
            if (currencyPricingId == eurId) {
                ChangeCurrenciesOrder(ref currencyDealingId, ref currencyPricingId);
            }
            else if (currencyPricingId == usdId && (currencyDealingId != eurId || currencyPricingId != usdId)) {
                ChangeCurrenciesOrder(ref currencyDealingId, ref currencyPricingId);
            }
        }

        private void ChangeCurrenciesOrder(ref int currencyDealingId, ref int currencyPricingId) {
            int temp = currencyDealingId;
            currencyDealingId = currencyPricingId;
            currencyPricingId = temp;
        }

        #endregion
    }
}
