/*
 * Values single flows by dispatching on their kind. GetFlowType sorts a flow into currency,
 * security or option, and each public calculation routes the flow to a lazily created calculator
 * for that kind, casting it to CAssetFlow or COptionFlow. One valuation overload takes an explicit
 * price, rate and volatility, and the other reads from a market data set. GetMarketDataNeeded
 * collects the market data keys that the second overload requires. Flows of unknown kind raise the
 * ArgumentException built by InvalidFlowException.
 */
namespace Raldevel {
    using System;
    using DbObjects;
    using Raldevel.Curves;

    public class CCalculationsFlows {
        // Singleton.
        static CCalculationsFlows Instance_ = null;

        // Calculation objects.
        CSecurityFlowMv SecurityFlowMv_;
        CCurrencyFlowMv CurrencyFlowMv_;
        COptionFlowMv OptionFlowMv_;

        // Initialization.
        public CCalculationsFlows() {
        }

        // Singleton.
        public static CCalculationsFlows Instance {
            // The shared instance is created on first read, but the public constructor still
            // allows separate instances, each with its own calculators.
            get {
                if (Instance_ == null) Instance_ = new CCalculationsFlows();
                return Instance_;
            }
        }

        // Calculation objects.
        public CSecurityFlowMv SecurityFlowMv {
            // Each calculator is built on first use and then kept for the life of this object.
            get {
                if (SecurityFlowMv_ == null) SecurityFlowMv_ = new CSecurityFlowMv();
                return SecurityFlowMv_;
            }
        }
        public CCurrencyFlowMv CurrencyFlowMv {
            get {
                if (CurrencyFlowMv_ == null) CurrencyFlowMv_ = new CCurrencyFlowMv();
                return CurrencyFlowMv_;
            }
        }
        public COptionFlowMv OptionFlowMv {
            get {
                if (OptionFlowMv_ == null) OptionFlowMv_ = new COptionFlowMv();
                return OptionFlowMv_;
            }
            // The setter lets another option calculator be substituted; a null value makes the
            // next read create a new default one.
            set { OptionFlowMv_ = value; }
        }
        public bool UseSimpleOptionFlowMvCalculation {
            // Forwards to the option calculator, creating it if needed. The flag therefore lives
            // on that calculator and does not carry over if OptionFlowMv is replaced.
            get { return OptionFlowMv.UseSimpleSecurityOptionFlowMvCalculation; }
            set { OptionFlowMv.UseSimpleSecurityOptionFlowMvCalculation = value; }
        }

        public enum enmFlowType {
            Security,
            Currency,
            Option,
            Unknown
        }

        /// <summary>
        /// opl is used without a null check, so callers need a non-null log. For option flows only
        /// price.Price is used, as the spot price, together with the given volatility and a CRate
        /// of 0 as a second rate. Currency flows never read price.
        /// </summary>
        public double CalculateFlowMv(CFlow flow, DateTime dateCurrent, bool isCurrent, CForwardPrice price, IRate rate, double volatility, Log.COperationLogSimple opl) {
            double flowMv = 0d;
            enmFlowType flowType = GetFlowType(flow);
            if (flowType == enmFlowType.Currency) {
                opl.Add("This is a cash (currency) flow.");
                flowMv = CurrencyFlowMv.Calculate((CAssetFlow)flow, dateCurrent, rate, opl);
            }
            else if (flowType == enmFlowType.Security) {
                opl.Add("This is a security flow, not a cash (currency) flow.");
                flowMv = SecurityFlowMv.Calculate((CAssetFlow)flow, dateCurrent, isCurrent, price, rate, opl);
            }
            else if (flowType == enmFlowType.Option) {
                opl.Add("This is an option flow.");
                double spotPrice = price.Price;
                flowMv = OptionFlowMv.Calculate((COptionFlow)flow, dateCurrent, spotPrice, volatility, rate, new CRate(0), opl);
            }
            else
                throw InvalidFlowException;
            return flowMv;
        }
        public double CalculateFlowMv(CFlow flow, DateTime date, bool isCurrent, int datasetId, int valuationCurrencyId, CMarketData md, Log.COperationLogSimple opl) {
            double flowMv;
            // GetFlowType is evaluated again in each branch and gives the same result for the same
            // flow.
            if (GetFlowType(flow) == enmFlowType.Currency)
                flowMv = CurrencyFlowMv.Calculate((CAssetFlow)flow, date, isCurrent, datasetId, valuationCurrencyId, md, opl);
            else if (GetFlowType(flow) == enmFlowType.Security)
                flowMv = SecurityFlowMv.Calculate((CAssetFlow)flow, date, isCurrent, datasetId, valuationCurrencyId, md, opl);
            else if (GetFlowType(flow) == enmFlowType.Option)
                flowMv = OptionFlowMv.Calculate((COptionFlow)flow, date, isCurrent, datasetId, valuationCurrencyId, md, opl);
            else
                throw InvalidFlowException;
            return flowMv;
        }
        public CMarketDataKeys GetMarketDataNeeded(CMarketDataKeys keys, CFlow flow, DateTime date, bool isCurrent, int datasetId, int valuationCurrencyId) {
            // A null keys argument starts a new set. The calculator's return value replaces keys,
            // so callers should use the returned set.
            if (keys == null) keys = new CMarketDataKeys();
            if (GetFlowType(flow) == enmFlowType.Currency)
                keys = CurrencyFlowMv.GetMarketDataNeeded(keys, (CAssetFlow)flow, date, isCurrent, datasetId, valuationCurrencyId);
            else if (GetFlowType(flow) == enmFlowType.Security)
                keys = SecurityFlowMv.GetMarketDataNeeded(keys, (CAssetFlow)flow, date, isCurrent, datasetId, valuationCurrencyId);
            else if (GetFlowType(flow) == enmFlowType.Option)
                keys = OptionFlowMv.GetMarketDataNeeded(keys, (COptionFlow)flow, date, isCurrent, datasetId, valuationCurrencyId);
            else
                throw InvalidFlowException;
            return keys;
        }

        public DateTime GetDateExpiryFlow(CFlow flow) {
            DateTime dateExpiry = flow.Date;
            return dateExpiry;
        }
        public DateTime GetDateExpiryTrade(Raldevel.Trades.CTrade trade) {
            DateTime dateExpiry = trade.DateClose;
            return dateExpiry;
        }

        /// <summary>
        /// Builds a new exception on each read, and the callers throw it.
        /// </summary>
        public Exception InvalidFlowException {
            get {
                return new ArgumentException("Incorrect flow type. It is neither CAssetFlow nor COptionFlow.", "flow");
            }
        }
        public enmFlowType GetFlowType(CFlow flow) {
            enmFlowType flowType = enmFlowType.Unknown;
            CAssetFlow assetFlow = flow as CAssetFlow;
            COptionFlow optionFlow = flow as COptionFlow;
            // The CAssetFlow test comes first, and any asset other than CCurrency counts as a
            // security. A null flow, or a flow of neither type, stays Unknown, which every
            // dispatch method turns into the exception.
            if (assetFlow != null) {
                if (assetFlow.Asset is CCurrency)
                    flowType = enmFlowType.Currency;
                else
                    flowType = enmFlowType.Security;
            }
            else if (optionFlow != null)
                flowType = enmFlowType.Option;
            return flowType;
        }
    }
}
