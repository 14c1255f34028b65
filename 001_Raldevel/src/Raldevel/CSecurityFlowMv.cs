/*
 * Values a security flow at a given date. The overload taking a dataset and market data builds a
 * price from the market data, looks up the rate for the pricing currency, runs the core
 * calculation with that rate as the discount factor, and converts the result to the valuation
 * currency. The core overload projects the price to the flow date and discounts it back for future
 * flows, or brings it to the current date for past ones, then multiplies by quantity, logging each
 * step. GetMarketDataNeeded lists the same price, percent and FX keys these lookups use.
 */
using System;
using DbObjects;
using Raldevel;
using Log;

namespace Raldevel
{
    public class CSecurityFlowMv : CFlowMv
    {
        /// <summary>
        /// Both switches default to on; CalculateDirtyPrices adds bond accrued interest to the
        /// price, and CalculateBackwardPrices moves the price date to the spot date.
        /// </summary>
        bool CalculateDirtyPrices_ = true;
        public bool CalculateDirtyPrices { get { return CalculateDirtyPrices_; } set { CalculateDirtyPrices_ = value; } }

        bool CalculateBackwardPrices_ = true;
        public bool CalculateBackwardPrices { get { return CalculateBackwardPrices_; } set { CalculateBackwardPrices_ = value; } }

        public double Calculate(
            CAssetFlow assetFlow
            , DateTime dateCurrent
            , bool isCurrent
            , CForwardPrice price
            , Raldevel.Curves.IFactor factor
            , COperationLogSimple opl)
        {
            #region Preconditions

            // Neither date of the price may be before dateCurrent; otherwise ArgumentException is
            // thrown before anything is logged.
            if (price.DateDelivery < dateCurrent
                || price.DateValue < dateCurrent)
            throw new ArgumentException("Dates of the forward price cannot be earlier than the date for which the value of the flow is to be obtained.");
            
            #endregion

            double flowValue;

            System.Collections.ICollection cashFlows = CCalculations.Instance.GetCashFlows(assetFlow.Asset);
            // IsForwardFlow decides the branch, and GetNeededPercent uses the same test, so a
            // percent key is requested exactly when this branch discounts.
            if (IsForwardFlow(dateCurrent, isCurrent, assetFlow))
            {
                #region Forward flow

                opl.Add("Asset Flow will occur in the future.");
                opl.Add("Calculating forward price based on passed price (usually spot price).");

                CForwardPrice fp = CCalculations.Instance.CalculationsForwards.CalculateForwardPriceSecurity(
                    dateCurrent
                    , price
                    , assetFlow.Date //dateDelivery
                    , assetFlow.Date //date
                    , cashFlows
                    , factor
                    , opl);

                // dateFrom is the flow date and dateTill the current date; for a CRate with a
                // later flow date the tenor is negative, so the result is the reciprocal of the
                // growth factor, below 1 for a positive rate.
                double df = factor.Factor(dateCurrent, assetFlow.Date, dateCurrent);
                opl.Add("Discount factor from asset flow date {0} to current date {1} = {2}"
                    , assetFlow.Date, dateCurrent, df);

                // Example: forward price 102 and discount factor 0.98 give 99.96 per unit before
                // the quantity step.
                flowValue = fp.Price * df;
                opl.Add("Forward Price x Discount Factor = {0} x {1} = {2}"
                    , fp.Price, df, flowValue);

                #endregion
            }
            else
            {
                #region Backward Flow

                opl.Add("The flow occurred in the past.");
                opl.Add("Calculating current (backward) price.");
                
                // For a past flow the price is carried to dateCurrent itself, giving the current
                // price with no discounting.
                CForwardPrice fp = CCalculations.Instance.CalculationsForwards.CalculateForwardPriceSecurity(
                    dateCurrent
                    , price
                    , dateCurrent //dateDelivery
                    , dateCurrent   //date
                    , cashFlows
                    , factor
                    , opl);

                opl.Add("Current asset price = {0}", fp.Price);
                
                flowValue = fp.Price;

                #endregion
            }

            // Quantity applies in both branches: 99.96 per unit with quantity 10 gives 999.6.
            flowValue *= assetFlow.Quantity;
            opl.Add("x Quantity = x {0} = {1}", assetFlow.Quantity, flowValue);
            opl.Add("Flow Market Value = {0}", flowValue);

            return flowValue;
        }


        public double Calculate(
            CAssetFlow flow
            , DateTime date
            , bool isCurrent
            , int datasetId
            , int valuationCurrencyId
            , CMarketData md
            , COperationLogSimple opl)
        {
            CForwardPrice prc = GetForwardPrice(flow, date, isCurrent, datasetId, valuationCurrencyId, md, opl);
            // For a flow that is not forward this key is null, and GetRate receives it as it is.
            CMarketObjectKey moKey = GetNeededPercent(flow, date, isCurrent, datasetId);

            Raldevel.Curves.IRate r = GetRate(moKey, md);

            // The rate object is cast to IFactor, so GetRate must return a type implementing both
            // interfaces, as CRate does.
            double fv = Calculate(flow, date, isCurrent, prc, (Raldevel.Curves.IFactor)r, opl);

            int currencyFromId = flow.Asset.CurrencyPricingId;
            // The value comes out in the asset's pricing currency; ConvertIfNeeded is given that
            // currency and the valuation currency.
            fv = ConvertIfNeeded(fv, currencyFromId, date, isCurrent, datasetId, valuationCurrencyId, md, opl);
            
            return fv;
        }

        private CForwardPrice GetForwardPrice(
            CAssetFlow flow
            , DateTime date
            , bool isCurrent
            , int datasetId
            , int valuationCurrencyId
            , CMarketData md
            , COperationLogSimple opl)
        {
            CAsset asset = flow.Asset;

            opl.Add("Backward price calculations is turned {0}.", CalculateBackwardPrices ? "on" : "off");

            // With backward pricing off, the spot date equals the valuation date; with it on and
            // DaysToSpot 2, a Monday date becomes Wednesday.
            int daysToSpot = 0;
            DateTime dateSpot = date;
            if (CalculateBackwardPrices)
            {
                daysToSpot = asset.DaysToSpot;
                dateSpot = date.AddDays((double)daysToSpot);

                opl.Add("Days to Spot = {0}, Spot Date = {1}", daysToSpot, dateSpot);
            }

            // The market price is looked up at date, not at the shifted spot date.
            CMarketObjectKey prcKey = GetNeededPrice(flow, date, isCurrent, datasetId);
            
            double prcMiddle = md.GetMarketObject(prcKey).Middle;


            if (asset is CBond)
            {
                opl.Add("Dirty prices calculation is turned {0}.", CalculateDirtyPrices ? "on" : "off");

                if (CalculateDirtyPrices)
                {
                    CBond bond = asset as CBond;

                    // Accrued interest is divided by face value before being added: accrued 1.5 on
                    // face 100 adds 0.015 to the price.
                    double bondAccruedInterest = CCalculationsBonds.Instance.AccruedInterest(bond, dateSpot) / bond.FaceValue;
                    opl.Add("Bond Accrued Interest on {0} = {1}", dateSpot, bondAccruedInterest);

                    prcMiddle += bondAccruedInterest;
                }

                opl.Add("Bond {0} Price = {1}", (CalculateDirtyPrices ? "Dirty" : "Clean"), prcMiddle);
            }

            opl.Add("Price that will be used for flow MV calculations is {0} with date {1}.", prcMiddle, dateSpot);
            CForwardPrice o = new CForwardPrice(dateSpot, prcMiddle);
            return o;


       }

        public CMarketObjectKey GetNeededPrice(CAssetFlow flow, DateTime date, bool isCurrent, int datasetId)
        {
            CAsset asset = flow.Asset;
            int assetId = asset.Id;
            int currencyPricingId = asset.CurrencyPricingId;

            CMarketObjectKey o = CMarketObjectKey.Factory.CreatePriceKey(assetId, currencyPricingId, date, isCurrent, datasetId);

            return o;
        }

        public CMarketObjectKey GetNeededPercent(CAssetFlow flow, DateTime date, bool isCurrent, int datasetId)
        {
            CMarketObjectKey o = null;

            if (IsForwardFlow(date, isCurrent, flow))
            {
                CAsset asset = flow.Asset;
                int assetId = asset.Id;
                int currencyPricingId = asset.CurrencyPricingId;

                o = CMarketObjectKey.Factory.CreatePercentKey(currencyPricingId, date, isCurrent, datasetId);
            }
            
            return o;
        }


        public CMarketDataKeys GetMarketDataNeeded(
            CMarketDataKeys keys, CAssetFlow flow, DateTime date, bool isCurrent, int datasetId, int valuationCurrencyId)
        {
            // A null keys argument starts a new set; otherwise the keys are added to the caller's
            // object, which is returned.
            if (keys == null)
                keys = new CMarketDataKeys();

            keys.Add(GetNeededPrice(flow, date, isCurrent, datasetId));
            keys.Add(GetNeededPercent(flow, date, isCurrent, datasetId));

			// An FX key is added only when the valuation currency differs from the asset's pricing
			// currency.
			if (valuationCurrencyId != flow.Asset.CurrencyPricingId)
				keys.Add(CMarketObjectKey.Factory.CreateFxRateKey(valuationCurrencyId, flow.Asset.CurrencyPricingId, date, isCurrent, datasetId));

            return keys;
        }
    }
}
