/*
 * Computes forward prices from an initial price and curve factors. The main entry point uses the
 * currency formula for currencies and currency pairs. For any other asset it fetches the asset's
 * cash flows from CCalculations.Instance and uses the security formula, which subtracts or adds
 * their present value. Each calculation writes its steps to an operation log, and the overloads
 * without a log pass COperationLogSimple.Empty.
 */
namespace Raldevel {
    using System;
    using System.Collections;

    public class CCalculationsForwards {
        // Singleton.
        static CCalculationsForwards Instance_=null;

        // Initialization.
        public CCalculationsForwards() {
        }

        // Singleton.
        public static CCalculationsForwards Instance {
            get {
                if (Instance_==null) Instance_ = new CCalculationsForwards();
                return Instance_;
            }
        }

        public CForwardPrice CalculateForwardPrice(DateTime dateCurrent, CForwardPrice priceInitial, DateTime dateValue, DateTime dateDelivery, DbObjects.CAsset asset, Raldevel.Curves.IFactor factorPricing, Raldevel.Curves.IFactor factorDealing, Log.COperationLogSimple opl) {
            opl.Add("Calculating forward price.");
            CForwardPrice forwardPrice;
            // Currency assets use both factors, while securities use only factorPricing and ignore
            // factorDealing.
            if (asset is DbObjects.CCurrency || asset is DbObjects.CCurrencyPair) {
                opl.Add("Asset is a currency.");
                forwardPrice = CalculateForwardPriceCurrency(dateCurrent, priceInitial, dateValue, dateDelivery, factorPricing, factorDealing, opl);
            }
            else {
                opl.Add("Asset is a security (stock or bond).");
                ICollection cashFlows = CCalculations.Instance.GetCashFlows(asset);
                forwardPrice = CalculateForwardPriceSecurity(dateCurrent, priceInitial, dateValue, dateDelivery, cashFlows, factorPricing, opl);
            }
            opl.Add("Forward price = {0}", forwardPrice.Price);
            return forwardPrice;
        }

        public CForwardPrice CalculateForwardPriceSecurity(DateTime dateCurrent, CForwardPrice priceInitial, DateTime dateValue, DateTime dateDelivery, ICollection cashFlowsCollection, Raldevel.Curves.IFactor factor, Log.COperationLogSimple opl) {
            opl.Add("Calculating security (stock or bond) forward price.");
            string priceS = "Spot price";
            string priceF = "Forward price";
            string dateS = priceS + " value date";
            string dateF = priceF + " value date";
            string cfPV = "Cash flows PV";
            string df = "Discount factor";
            // The price of 1.0 is a placeholder that both branches below overwrite.
            CForwardPrice forwardPrice = new CForwardPrice(dateValue, dateDelivery, 1.0d);
            // Passes the initial value date and the target value date, then the initial value date
            // again as the third date. The result is what the log reports as the cash flows PV on
            // the spot value date.
            double cashFlows = CCalculations.Instance.DiscountedCashFlows(cashFlowsCollection, priceInitial.DateValue, dateValue, priceInitial.DateValue, factor);
            opl.Add(cfPV + " (on " + dateS + " {0}) = {1}", priceInitial.DateValue, cashFlows);
            double discountFactor = factor.Factor(dateCurrent, priceInitial.DateValue, dateValue);
            string logDateInequalitySign = priceInitial.DateValue < dateValue ? "<" : ">=";
            opl.Add(dateS + " ({0}) " + logDateInequalitySign + " " + dateF + " ({1})", priceInitial.DateValue, dateValue);
            opl.Add(df + " from " + dateS + " to " + dateF + " = {0}", discountFactor);
            // When the initial value date is earlier, the cash flows PV is subtracted before the
            // factor is applied; otherwise it is added. For example, spot 100, PV 2 and factor
            // 1.01 give (100 - 2) x 1.01 = 98.98, or (100 + 2) x 1.01 = 103.02 with the dates
            // reversed.
            if (priceInitial.DateValue < dateValue) {
                forwardPrice.Price = (priceInitial.Price - cashFlows) * discountFactor;
                opl.Add(priceF + " = (" + priceS + " - " + cashFlows + " ) x " + df + " = ({0} - {1}) x {2} = {3}", priceInitial.Price, cashFlows, discountFactor, forwardPrice.Price);
            }
            else {
                forwardPrice.Price = (priceInitial.Price + cashFlows) * discountFactor;
                opl.Add("{0} = ({1} + {2}) x {3} = ({4} + {5}) x {6} = {7}", priceF, priceS, cfPV, df, priceInitial.Price, cashFlows, discountFactor, forwardPrice.Price);
            }
            return forwardPrice;
        }

        // Pricing.
        public CForwardPrice CalculateForwardPriceCurrency(DateTime dateCurrent, CForwardPrice priceInitial, DateTime dateValue, DateTime dateDelivery,
                                                           Raldevel.Curves.IFactor factorPricing, Raldevel.Curves.IFactor factorDealing, Log.COperationLogSimple opl) {
            // To create a forward price with the price calculated from exchange rate
            // curve valued on "dateValue" and expiry "dateDelivery".

            // To create the forward price with the resulting price.
            CForwardPrice forwardPrice = new CForwardPrice(dateValue, dateDelivery, 0);
            // Scales the initial price by the pricing factor from the initial value date to
            // dateValue, then divides by the dealing factor from the initial delivery date to
            // dateDelivery. For example, 1.2 x 1.02 / 1.01 gives about 1.2119. A dealing factor of
            // 0 yields infinity or NaN in double arithmetic rather than throwing.
            forwardPrice.Price = priceInitial.Price * factorPricing.Factor(dateCurrent, priceInitial.DateValue, dateValue)
                                 / factorDealing.Factor(dateCurrent, priceInitial.DateDelivery, dateDelivery);
            return forwardPrice;
        }

        public CForwardPrice CalculateForwardPrice(DateTime dateCurrent, CForwardPrice priceInitial, DateTime dateValue, DateTime dateDelivery,
                                                   DbObjects.CAsset asset,
                                                   Raldevel.Curves.IFactor factorPricing, Raldevel.Curves.IFactor factorDealing) {
            // Passing the empty log lets the shared implementation call opl.Add unconditionally.
            return CalculateForwardPrice(dateCurrent, priceInitial, dateValue, dateDelivery, asset, factorPricing, factorDealing, Log.COperationLogSimple.Empty);
        }

        public CForwardPrice CalculateForwardPriceSecurity(DateTime dateCurrent, CForwardPrice priceInitial, DateTime dateValue, DateTime dateDelivery,
                                                           ICollection cashFlowsCollection,
                                                           Raldevel.Curves.IFactor factor) {
            return CalculateForwardPriceSecurity(dateCurrent, priceInitial, dateValue, dateDelivery, cashFlowsCollection, factor, Log.COperationLogSimple.Empty);
        }

        public CForwardPrice CalculateForwardPriceCurrency(DateTime dateCurrent, CForwardPrice priceInitial, DateTime dateValue, DateTime dateDelivery,
                                                           Raldevel.Curves.IFactor factorPricing, Raldevel.Curves.IFactor factorDealing) {
            // To create a forward price with the price calculated from exchange rate
            // curve valued on "dateValue" and expiry "dateDelivery".

            return CalculateForwardPriceCurrency(dateCurrent, priceInitial, dateValue, dateDelivery, factorPricing, factorDealing, Log.COperationLogSimple.Empty);
        }
    }
}
