using System;
using System.Collections;
using CovariancesCalculation.TimeSeries;
using DbObjects;
using Log;
using Raldevel.Curves;
using DraroVel;
using DraroVel.Validation;

namespace Raldevel
{
    ///<summary>
    ///Gives the greeks (delta, gamma, rho, vega, theta) of assets, options, flows, 
    ///portfolios of assets and options.
    /// 
    ///The variable with the respect to which the greek will be calculated, is
    /// identified on the market data level, by the CMarketObjectKey object.
    ///</summary>
    public class CCalculationsGreeks
    {
        ///<summary>
        ///The collection of all available CCalculationsGreeks objects.
        ///</summary>
        private static ICollection AvailableCalculationsObjects_;

        ///<summary>
        /// Singleton field
        ///</summary>
        private static CCalculationsGreeks Instance_;

        ///<summary>
        /// Class Constructor
        ///</summary>
        public CCalculationsGreeks()
        {
        }
        ///<summary>
        ///Singleton instance variable.
        ///</summary>
        public static CCalculationsGreeks Instance
        {
            // The first read creates an analytical calculator when none has been set.
            get
            {
                if (Instance_ == null)
                    Instance_ = new CCalculationsGreeks();
                return Instance_;
            }
            set
            {
                // Replaces the shared calculator for every later caller; assigning null makes the
                // next read create a fresh analytical one.
                Instance_ = value;
            }
        }

        ///<summary>
        ///Indicates whether the system must use an analytical solution or not in the calculations of the greeks.
        ///</summary>
        public static bool UseAnalyticalCalculation
        {
            get
            {
                // Any instance that is not the numerical calculator or a subclass of it counts as
                // analytical.
                bool result = !(Instance is CCalculationsGreeksNumerical);
                return result;
            }
            set
            {
                // Always installs a new instance, even when the requested mode is already active,
                // so the previous instance is dropped.
                if (value)
                    Instance = new CCalculationsGreeks();
                else
                    Instance = new CCalculationsGreeksNumerical();
            }
        }

        ///<summary>
        ///The collection of all available CCalculationsGreeks objects.
        ///</summary>
        public static ICollection AvailableCalculationsObjects
        {
            get
            {
                if (AvailableCalculationsObjects_ == null)
                {
                    // Built once and cached, so the same two instances come back on every call;
                    // they are separate from Instance.
                    AvailableCalculationsObjects_ = new object[]
						{
							new CCalculationsGreeks(),
							new CCalculationsGreeksNumerical()
						};
                }
                return AvailableCalculationsObjects_;
            }
        }

        ///<summary>
        ///Calculates the greek using the distinct flow technique.
        ///</summary>
        ///<param name="greekVariable">Identifies the variable with respect which the greek will be calculated.</param>
        ///<param name="flow">Flow or summary of flows for which the greek will be calculated.</param>
        ///<param name="date">Creation date.</param>
        ///<param name="isCurrent">If false the forecast is calculated. If true the current data is loaded.</param>
        ///<param name="datasetId">The identifier of the dataset with which the calculation will be performed.</param>
        ///<param name="valuationCurrencyId">The identifier of the currency in which the entity is valued.</param>
        ///<param name="md">Additional market data which can be helpful.</param>
        ///<param name="opl">Log file of the operation which will contain all the messages dispatched during the run.</param>
        ///<returns>The greek of the flow.</returns>
        public double CalculateFlowGreek(CGreekVariable greekVariable, CFlow flow, DateTime date, bool isCurrent, int datasetId, int valuationCurrencyId, CMarketData md, COperationLogSimple opl)
        {
            double result = 0;
            // Dispatches on flow type: security, currency and option flows are handled, and any
            // other type raises the flows module's exception.
            CCalculationsFlows.enmFlowType enmFlowType = CCalculations.Instance.CalculationsFlows.GetFlowType(flow);

            if (enmFlowType == CCalculationsFlows.enmFlowType.Security)
                result = CalculateSecurityFlowGreek(greekVariable, (CAssetFlow)flow, date, isCurrent, datasetId, valuationCurrencyId, md, opl);
            else if (enmFlowType == CCalculationsFlows.enmFlowType.Currency)
                result = CalculateCurrencyFlowGreek(greekVariable, (CAssetFlow)flow, date, isCurrent, datasetId, valuationCurrencyId, md, opl);
            else if (enmFlowType == CCalculationsFlows.enmFlowType.Option)
                result = CalculateOptionFlowGreek(greekVariable, (COptionFlow)flow, date, isCurrent, datasetId, valuationCurrencyId, md, opl);
            else
                throw CCalculations.Instance.CalculationsFlows.InvalidFlowException;

            return result;
        }

        ///<summary>
        ///Calculates the greek using the portfolio greek technique.
        ///</summary>
        ///<param name="greekVariable">Identifies the variable with respect which the greek will be calculated.</param>
        ///<param name="portfolio">The portfolio of assets for which the greek will be calculated.</param>
        ///<param name="date">Creation date.</param>
        ///<param name="isCurrent">If false the forecast is calculated. If true the current data is loaded.</param>
        ///<param name="datasetId">The identifier of the dataset with which the calculation will be performed.</param>
        ///<param name="valuationCurrencyId">The identifier of the currency in which the entity is valued.</param>
        ///<param name="md">Additional market data which can be helpful.</param>
        ///<param name="opl">Log file of the operation which will contain all the messages dispatched during the run.</param>
        ///<returns>The greek of the portfolio.</returns>
        public virtual double CalculatePortfolioGreek(CGreekVariable greekVariable, CPortfolioAssetTrades portfolio, DateTime date, bool isCurrent, int datasetId, int valuationCurrencyId, CMarketData md, COperationLogSimple opl)
        {
            // Dataset and valuation currency are resolved from their ids before the argument
            // bundle for the portfolio calculator is built.
            CDataset dts = App.Db.Datasets[datasetId];
            CCurrency valuationCurrencyAsset = App.Db.Caches.GetCurrency(valuationCurrencyId);

            CMarketArgumentsValues mad = new CMarketArgumentsValues(greekVariable, date, isCurrent, dts, valuationCurrencyAsset, md, opl);
            double result = (double)CPortfolioGreeksCalculator.Instance.Calculate(portfolio, mad);
            return result;
        }

        ///<summary>
        ///Calculates a greek of a portfolio of assets.
        ///</summary>
        ///<param name="greek">The costly greek which will be calculates.</param>
        ///<param name="portfolio">The portfolio for which the greek will be calculated.</param>
        ///<param name="date">The date for which the greek will be calculated.</param>
        ///<param name="price">The value of the portfolio base asset price.</param>
        ///<param name="ratePricing">The rate currency to be used during the calculation.</param>
        ///<param name="rateDealing">The rate currency of the (dealing) portfolio to be used during the calculation.</param>
        ///<param name="volatility">The volatility of the portfolio base asset.</param>
        ///<param name="marketDataAdditionalForMv">Additional market data needed for flows market value calculation.</param>
        public double CalculatePortfolioGreek(enmGreeks greek, CPortfolioAssetTrades portfolio, DateTime date, double price, double ratePricing, double rateDealing, double volatility, CMarketData marketDataAdditionalForMv)
        {
            // Inputs are plain numbers, so forecast mode and dataset id 0 are used; the market
            // data comes entirely from the given values.
            bool isCurrent = false;
            int datasetId = 0;

            CMarketData md = CCalculationsPortfolio.Instance.CreateMarketDataFromDoubleVariablesValues(portfolio, price, ratePricing, rateDealing, volatility, date, isCurrent, datasetId);

            // The extra data is added after the generated set, which already holds price, rates
            // and volatility.
            if (marketDataAdditionalForMv != null)
                md.Add(marketDataAdditionalForMv);

            // The result is valued in the portfolio asset's pricing currency, and the log is
            // discarded through Empty.
            int valuationCurrencyId = portfolio.Asset.CurrencyPricingId;
            double result = CalculatePortfolioGreek(greek, portfolio, date, isCurrent, datasetId, valuationCurrencyId, md, COperationLogSimple.Empty);
            return result;
        }

        ///<summary>
        ///Calculates the greek using the portfolio greek technique.
        ///</summary>
        ///<param name="greek">The costly greek which will be calculated.</param>
        ///<param name="portfolio">The portfolio of assets and options for which the greek will be calculated.</param>
        ///<param name="date">Creation date.</param>
        ///<param name="isCurrent">If false the forecast is calculated. If true the current data is loaded.</param>
        ///<param name="datasetId">The identifier of the dataset with which the calculation will be performed.</param>
        ///<param name="valuationCurrencyId">The identifier of the currency in which the entity is valued.</param>
        ///<param name="md">Additional market data which can be helpful.</param>
        ///<param name="opl">Log file of the operation which will contain all the messages dispatched during the run.</param>
        ///<returns>The greek of the portfolio.</returns>
        public virtual double CalculatePortfolioGreek(enmGreeks greek, CPortfolioAssetTrades portfolio, DateTime date, bool isCurrent, int datasetId, int valuationCurrencyId, CMarketData md, COperationLogSimple opl)
        {
            // The greek is turned into a key on the portfolio asset; the call is virtual, so the
            // numerical subclass takes over when it is the active instance.
            CGreekVariable greekVariable = CreateGreekVariable(greek, portfolio, date, isCurrent, datasetId, valuationCurrencyId);
            double result = CalculatePortfolioGreek(greekVariable, portfolio, date, isCurrent, datasetId, valuationCurrencyId, md, opl);
            return result;
        }

        ///<summary>
        ///Calculates the greek using the distinct flow technique.
        ///</summary>
        ///<param name="greekVariable">The identifier of the value of the greek.</param>
        ///<param name="portfolioManyAssets">The portfolio of assets for which the greek will be calculated.</param>
        ///<param name="date">Creation date.</param>
        ///<param name="isCurrent">If false the forecast is calculated. If true the current data is loaded.</param>
        ///<param name="datasetId">The identifier of the dataset with which the calculation will be performed.</param>
        ///<param name="valuationCurrencyId">The identifier of the currency in which the entity is valued.</param>
        ///<param name="md">Additional market data which can be helpful.</param>
        ///<param name="opl">Log file of the operation which will contain all the messages dispatched during the run.</param>
        ///<returns>The greek of the portfolio.</returns>
        public double CalculatePortfolioManyAssetsGreek(CGreekVariable greekVariable, CPortfolioManyAssets portfolioManyAssets,
                                                        DateTime date, bool isCurrent, int datasetId, int valuationCurrencyId, CMarketData md, COperationLogSimple opl)
        {
            double result = 0;
            double greek;
            // Sums the greek of every sub-portfolio using the same market data and log; an empty
            // collection gives 0.
            foreach (CPortfolioAssetTrades portfolio in portfolioManyAssets.PortfolioAssetCollection)
            {
                greek = CalculatePortfolioGreek(greekVariable, portfolio, date, isCurrent, datasetId, valuationCurrencyId, md, opl);
                result += greek;
            }
            return result;
        }

        ///<summary>
        ///Creates a new greek variable corresponding to the greek without first order dependencies.
        ///</summary>
        ///<param name="asset">The asset.</param>
        ///<param name="date">Creation date.</param>
        ///<param name="greek">A greek without first order dependencies.</param>
        ///<param name="isCurrent">If false the forecast is calculated. If true the current data is loaded.</param>
        ///<param name="datasetId">The identifier of the dataset with which the calculation will be performed.</param>
        ///<param name="valuationCurrencyId">The identifier of the currency in which the entity is valued.</param>
        ///<returns>The newly created greek variable corresponding to the greek without first order dependencies.</returns>
        public CGreekVariable CreateGreekVariable(enmGreeks greek, CAsset asset, DateTime date, bool isCurrent, int datasetId, int valuationCurrencyId)
        {
            CGreekVariable result = new CGreekVariable();

            result.Greek = greek;

            CMarketObjectKey key = null;

            // Delta and gamma are both taken against the asset price; theta and other greeks leave
            // the key null.
            if (greek == enmGreeks.Delta || greek == enmGreeks.Gamma)
            {
                key =
                CMarketObjectKey.Factory.CreatePriceKey(asset.ObjectId, asset.CurrencyPricingId, date, isCurrent, datasetId);
            }
            else if (greek == enmGreeks.Rho)
            {
                // Rho is keyed on the rate of the asset's pricing currency, not on the asset
                // itself.
                key =
                CMarketObjectKey.Factory.CreatePercentKey(asset.CurrencyPricingId, date, isCurrent, datasetId);
            }
            else if (greek == enmGreeks.Vega)
            {
                key =
                CMarketObjectKey.Factory.CreateVolatilityKey(asset.ObjectId, asset.CurrencyPricingId, date, isCurrent, datasetId);
            }

            result.Key = key;

            return result;
        }

        ///<summary>
        ///Creates a new greek variable corresponding to the greek without first order dependencies.
        ///</summary>
        ///<param name="greek">A greek without first order dependencies.</param>
        ///<param name="portfolio">The portfolio for which the greek is requred.</param>
        ///<param name="date">Creation date.</param>
        ///<param name="isCurrent">If false the forecast is calculated. If true the current data is loaded.</param>
        ///<param name="datasetId">The identifier of the dataset with which the calculation will be performed.</param>
        ///<param name="valuationCurrencyId">The identifier of the currency in which the entity is valued.</param>
        ///<returns>The newly created greek variable corresponding to the greek without first order dependencies.</returns>
        public CGreekVariable CreateGreekVariable(enmGreeks greek, CPortfolioAssetTrades portfolio, DateTime date, bool isCurrent, int datasetId, int valuationCurrencyId)
        {
            CGreekVariable result = CreateGreekVariable(greek, portfolio.Asset, date, isCurrent, datasetId, valuationCurrencyId);
            return result;
        }

        ///<summary>
        ///Creates a new greek variable corresponding to the greek without first order dependencies.
        ///</summary>
        ///<param name="key">The marker defining the level of the MD where the VaR is calculated.</param>
        ///<returns>The newly created greek variable corresponding to the greek without first order dependencies.</returns>
        public CGreekVariable CreateGreekVariable(CMarketObjectKey key)
        {
            CGreekVariable result = new CGreekVariable();
            result.Key = key;

            // Price, FX rate and futures price keys all map to delta; an unmatched key type leaves
            // Greek at its default.
            if (key.MarketObjectType == enmMarketObjectType.Price)
                result.Greek = enmGreeks.Delta;
            else if (key.MarketObjectType == enmMarketObjectType.Percent)
                result.Greek = enmGreeks.Rho;
            else if (key.MarketObjectType == enmMarketObjectType.Volatility)
                result.Greek = enmGreeks.Vega;
            else if (key.MarketObjectType == enmMarketObjectType.FxRate)
                result.Greek = enmGreeks.Delta;
            else if (key.MarketObjectType == enmMarketObjectType.FuturesPrice)
                result.Greek = enmGreeks.Delta;
            return result;
        }

        ///<summary>
        ///Returns true if the greek variable depends of the asset and it's market data.
        ///For example, delta depends of the same asset, but rho does not.
        ///</summary>
        ///<param name="gv">The greek varibale.</param>
        ///<param name="asset">The asset.</param>
        ///<returns>True if the greek variable depends of the asset and it's market data, and false otherwise.</returns>
        public bool GreekVariableDependOnAsset(CGreekVariable gv, CAsset asset)
        {
            bool result = true;

            // Greeks other than delta, gamma, vega and rho, such as theta, always count as
            // dependent.
            if (gv.Greek == enmGreeks.Delta || gv.Greek == enmGreeks.Gamma || gv.Greek == enmGreeks.Vega)
            {
                result = asset.Id == gv.Key.AssetId;
            }
            else if (gv.Greek == enmGreeks.Rho)
            {
                // Rate keys belong to a currency, so the key's asset id is compared with the
                // asset's pricing currency id.
                result = asset.CurrencyPricingId == gv.Key.AssetId;
            }

            return result;
        }

        private CFlowMv Helper_;
        private CFlowMv Helper
        {
            get
            {
                // The market value helper is created on first use and kept for this instance.
                if (Helper_ == null)
                    Helper_ = new CFlowMv();
                return Helper_;
            }
        }

        #region Private Methods


        private double CalculateSecurityFlowGreek(CGreekVariable greekVariable, CAssetFlow flow, DateTime date, bool isCurrent, int datasetId, int valuationCurrencyId, CMarketData md, COperationLogSimple opl)
        {
            opl.Add("Calculating {0} for security flow: {1}", greekVariable, flow.ParametersDescription);

            double result = 0;

            CMarketObjectKey key = greekVariable.Key;

            // A security's delta is its quantity only when the key is its own price quoted in its
            // pricing currency; every other combination, including rho and theta, gives 0.
            if (greekVariable.Greek == enmGreeks.Delta && (key.MarketObjectType == enmMarketObjectType.Price || key.MarketObjectType == enmMarketObjectType.FuturesPrice) && key.Asset == flow.Asset && key.PriceCurrency == key.Asset.CurrencyPricing)
            {
                result = flow.Quantity;
            }
            else if (greekVariable.Greek == enmGreeks.Rho && key.MarketObjectType == enmMarketObjectType.Percent && key.Asset == flow.Asset.CurrencyPricing)
            {
                result = 0;
            }
            else if (greekVariable.Greek == enmGreeks.Theta)
            {
                result = 0;
            }

            int priceCurrencyId = flow.Asset.CurrencyPricingId;
            // Converts from the asset's pricing currency to the valuation currency.
            result = Helper.ConvertIfNeeded(result, priceCurrencyId, date, isCurrent, datasetId, valuationCurrencyId, md, opl);
            opl.Add("{0} = {1}", greekVariable.Greek, result);
            return result;
        }

        private double CalculateCurrencyFlowGreek(CGreekVariable greekVariable, CAssetFlow flow, DateTime date, bool isCurrent, int datasetId, int valuationCurrencyId, CMarketData md, COperationLogSimple opl)
        {
            double result = 0;

            opl.Add("Calculating {0} for currency flow: {1}", greekVariable, flow.ParametersDescription);

            CMarketObjectKey key = greekVariable.Key;

            // Only forward currency flows carry rho or theta; other currency flows stay at 0
            // before conversion.
            if (CCalculations.Instance.IsForwardFlow(date, isCurrent, flow) && ((greekVariable.Greek == enmGreeks.Rho && key.MarketObjectType == enmMarketObjectType.Percent && key.Asset == flow.Asset) || greekVariable.Greek == enmGreeks.Theta))
            {
                double t = flow.GetYearsToExpiry(date);
                opl.Add("Valuation Date = {0}, Flow Date = {1}, Time to Expiry = {2}", date, flow.Date, t);

                // The rate key is built on the flow's own currency, because the flow asset is a
                // currency.
                CMarketObjectKey rateKey = CMarketObjectKeyFactory.Instance.CreatePercentKey(flow.Asset.Id, date, isCurrent, datasetId);

                IRate iRate = CCalculations.Instance.CalculationsFlows.CurrencyFlowMv.GetRate(rateKey, md);

                double percentRate = iRate.Rate(date, flow.Date);

                opl.Add("Percent Rate = {0}", percentRate);

                if (greekVariable.Greek == enmGreeks.Rho)
                {
                    // For example, quantity 1000, t = 0.5 and rate 0.05 give -1000 x 0.5 / e^(0.05 x 0.5)
                    // / 100, about -4.877; dividing by 100 expresses the result per percentage
                    // point.
                    double expPercentRate = Math.Exp(percentRate * t);
                    result = -flow.Quantity * t / expPercentRate;
                    result /= 100;
                    opl.Add("Rho = -Quantity x Time to Expiry / Exp(Percent Rate x Time to Expiry) / 100 = {0} x {1} / {2} / 100 = {3}",
                         -flow.Quantity, t, expPercentRate, result);
                }
                else
                {
                    // For example, 1000 x 0.05 / e^(0.05 x 0.5) / DaysInYear; the division by
                    // DaysInYear makes this a one-day theta.
                    double expTime = Math.Exp(percentRate * t);
                    result = flow.Quantity * percentRate / expTime / CFlow.DaysInYear;
                    opl.Add("Theta = Quantity * Percent Rate / Exp (Percent Rate x Time to Expiry) / Days in Year = {0} * {1} / {2} / {3} = {4}",
                         flow.Quantity, percentRate, expTime, CFlow.DaysInYear, result);
                }
            }

            // For a currency flow the asset is itself the currency, so its own id is the source
            // currency.
            int priceCurrencyId = flow.Asset.Id;
            opl.Add("{0} = {1}", greekVariable, result);
            result = Helper.ConvertIfNeeded(result, priceCurrencyId, date, isCurrent, datasetId, valuationCurrencyId, md, opl);
            // The valuation asset is cast to a currency only for the log message.
            CCurrency valuationCurrencyAsset = (CCurrency)App.Db.Assets[valuationCurrencyId];
            opl.Add("{0} in {1} = {2}", greekVariable.Greek, valuationCurrencyAsset, result);
            return result;
        }

        private double CalculateOptionFlowGreek(CGreekVariable greekVariable, COptionFlow optionFlow, DateTime date, bool isCurrent, int datasetId, int valuationCurrencyId, CMarketData md, COperationLogSimple opl)
        {
            opl.Add("Calculating {0} for option: {1}", greekVariable, optionFlow.ParametersDescription);

            double result = 0;

            CMarketObjectKey greekKey = greekVariable.Key;

            // An option that does not depend on the variable gives 0 without reading any market
            // data.
            if (!DoesOptionFlowDependOnVariable(optionFlow, greekVariable))
            {
                opl.Add("Option does not depend on variable {0}.", greekKey.ToString());
            }
            else
            {
                CCalculationsOptions.enmFunctions function = CGreekVariable.FromGreekToFunction(greekVariable.Greek);
                CMarketObjectKey priceKey = CMarketObjectKeyFactory.Instance.CreatePriceKey(optionFlow.Asset.Id, optionFlow.StrikeCurrency.Id, date, isCurrent, datasetId);
                // Price, volatility and rate are all read in the option's strike currency.
                double price = (double)(CPrice)md.GetMarketObject(priceKey);
                CMarketObjectKey volKey = CMarketObjectKeyFactory.Instance.CreateVolatilityKey(optionFlow.Asset.Id, optionFlow.StrikeCurrency.Id, date, isCurrent, datasetId);
                CMarketObject vol_MO = md.GetMarketObject(volKey);
                double volatility = CCalculations.Instance.GetVolatility(vol_MO, date, optionFlow.DateExpiry, price, optionFlow.Strike, opl);
                CMarketObjectKey rateKey = CMarketObjectKeyFactory.Instance.CreatePercentKey(optionFlow.StrikeCurrency.Id, date, isCurrent, datasetId);
                double rate = (double)(CPrice)md.GetMarketObject(rateKey);
                // The carry cost passed to the option model is always zero.
                double cost = 0;

                result = CCalculationsOptions.Instance.Calculate(
                    function,
                    optionFlow.Asset,
                    optionFlow.IsCall,
                    optionFlow.IsEuropean,
                    optionFlow.Strike,
                    CDateCurrent.GetDate(date),
                    optionFlow.DateExpiry,
                    volatility,
                    price,
                    rate,
                    cost,
                    opl);

                int strikeCurrencyId = optionFlow.StrikeCurrency.Id;
                // The per-unit model value is scaled by quantity, then converted from the strike
                // currency.
                result *= optionFlow.Quantity;
                result = Helper.ConvertIfNeeded(result, strikeCurrencyId, date, isCurrent, datasetId, valuationCurrencyId, md, opl);
            }

            opl.Add("{0} = {1}", greekVariable, result);
            return result;
        }

        private bool DoesOptionFlowDependOnVariable(COptionFlow o, CGreekVariable v)
        {
            bool result = false;
            CMarketObjectKey key = v.Key;

            // Delta accepts price or futures price keys, while gamma accepts only plain price
            // keys; theta always depends.
            if (v.Greek == enmGreeks.Delta && (key.MarketObjectType == enmMarketObjectType.Price || key.MarketObjectType == enmMarketObjectType.FuturesPrice) && key.Asset == o.Asset && key.PriceCurrency == o.StrikeCurrency)
                result = true;
            else if (v.Greek == enmGreeks.Gamma && key.MarketObjectType == enmMarketObjectType.Price && key.Asset == o.Asset && key.PriceCurrency == o.StrikeCurrency)
                result = true;
            else if (v.Greek == enmGreeks.Rho && key.MarketObjectType == enmMarketObjectType.Percent && key.Asset == o.Asset.CurrencyPricing)
                result = true;
            else if (v.Greek == enmGreeks.Vega && key.MarketObjectType == enmMarketObjectType.Volatility && key.Asset == o.Asset && key.PriceCurrency == o.StrikeCurrency)
                result = true;
            else if (v.Greek == enmGreeks.Theta)
                result = true;

            return result;
        }

        #endregion Private methods
    }
}
