/*
 * Values option flows by routing each flow to either an FX-option or a security-option calculator
 * held by this object. Both calculators derive from this class and are created on first use, and
 * the security calculator defaults to the simple variant. The non-virtual Calculate holds the
 * pricing rule shared by the subclasses: intrinsic payoff on the expiry date, a premium before
 * expiry, and zero otherwise. Subclasses call it after gathering price, volatility and rates.
 */
using System;
using DbObjects;
using DbCollection;

namespace Raldevel
{
    public class COptionFlowMv : CFlowMv
    {
        private CSecurityOptionFlowMv SecurityOptionFlowMv_;
        private CFxOptionFlowMv FxOptionFlowMv_;

        public COptionFlowMv()
        { }

        public CSecurityOptionFlowMv SecurityOptionFlowMv
        {
            get
            {
                // Created on first read as the simple variant unless a calculator was assigned
                // before.
                if (SecurityOptionFlowMv_ == null)
                    SecurityOptionFlowMv_ = new CSecurityOptionFlowMvSimple();
                return SecurityOptionFlowMv_;
            }
            set { SecurityOptionFlowMv_ = value; }
        }

        public bool UseSimpleSecurityOptionFlowMvCalculation
        {
            // Reports the simple variant by a type check; the setter always replaces the current
            // calculator with a new instance, for true and for false.
            get { return SecurityOptionFlowMv is CSecurityOptionFlowMvSimple; }
            set
            {
                if (value)
                    SecurityOptionFlowMv = new CSecurityOptionFlowMvSimple();
                else
                    SecurityOptionFlowMv = new CSecurityOptionFlowMv();
            }
        }

        public CFxOptionFlowMv FxOptionFlowMv
        {
            get
            {
                // Created on first read; there is no setter, so this calculator cannot be
                // replaced.
                if (FxOptionFlowMv_ == null)
                    FxOptionFlowMv_ = new CFxOptionFlowMv();
                return FxOptionFlowMv_;
            }
        }

        protected COptionFlowMv GetOptionFlowMv(COptionFlow optionFlow)
        {
            COptionFlowMv flowMv;
            // Currency and currency-pair underlyings go to the FX calculator, and every other
            // asset goes to the security calculator.
            if (optionFlow.Asset is CCurrency || optionFlow.Asset is CCurrencyPair)
                flowMv = FxOptionFlowMv;
            else
                flowMv = SecurityOptionFlowMv;
            return flowMv;
        }

        public double Calculate(COptionFlow optionFlow, DateTime dateCurrent, double price, double volatility,
            Raldevel.Curves.IRate rate, Raldevel.Curves.IRate rateDealing, Log.COperationLogSimple opl)
        {
            double value = 0;

            // Intrinsic value applies only when the setting is on and the valuation date equals
            // the expiry date, compared as dates without their time part.
            if (App.ApplicationSettings.CalculationSettings.ReturnIntrinsicOptionValueWhenZeroTimeToExpiry &&
                dateCurrent.Date == optionFlow.DateExpiry.Date)
            {
                opl.Add("The option has been expired today.");
                value = CCalculations.Instance.CalculationsOptions.Payoff(optionFlow.IsCall, optionFlow.Strike, price);
                opl.Add("Option value = {0}", value);
                // The per-unit value is scaled by the flow quantity: a payoff of 5 with quantity
                // 10 gives 50.
                value *= optionFlow.Quantity;
                opl.Add("x Quantity = x {0} = {1}", optionFlow.Quantity, value);
            }
            else if (dateCurrent < optionFlow.DateExpiry)
            {
                opl.Add("The option has not expired yet.");
                // Reached when dateCurrent is before DateExpiry as a full DateTime; both rates are
                // taken over the span from valuation date to expiry and passed to Premium.
                double r = rate.Rate(dateCurrent, optionFlow.DateExpiry);
                double rd = rateDealing.Rate(dateCurrent, optionFlow.DateExpiry);
                value = CCalculations.Instance.CalculationsOptions.Premium(optionFlow.Asset, optionFlow.IsCall,
                    optionFlow.IsEuropean, optionFlow.Strike, dateCurrent, optionFlow.DateExpiry, volatility, price, r, rd, opl);
                opl.Add("Option value = {0}", value);
                value *= optionFlow.Quantity;
                opl.Add("x Quantity = x {0} = {1}", optionFlow.Quantity, value);
            }
            else
                opl.Add("The option has expired on {0} and its value is 0.", optionFlow.DateExpiry);
            // Stays 0 when neither branch applies, for example after expiry.
            return value;
        }

        public virtual double Calculate(COptionFlow optionFlow, DateTime date, bool isCurrent, int datasetId, int valuationCurrencyId, CMarketData md, Log.COperationLogSimple opl)
        {
            // Dispatches to the calculator chosen by GetOptionFlowMv and returns its value
            // unchanged.
            COptionFlowMv flowMv = GetOptionFlowMv(optionFlow);
            double mv = flowMv.Calculate(optionFlow, date, isCurrent, datasetId, valuationCurrencyId, md, opl);
            return mv;
        }

        public virtual CMarketDataKeys GetMarketDataNeeded(CMarketDataKeys keys, COptionFlow optionFlow, DateTime date,
            bool isCurrent, int datasetId, int valuationCurrencyId)
        {
            // Same dispatch, collecting the market data keys that the chosen calculator needs.
            COptionFlowMv flow = GetOptionFlowMv(optionFlow);
            CMarketDataKeys surfaceDataKeys = flow.GetMarketDataNeeded(keys, optionFlow, date, isCurrent, datasetId, valuationCurrencyId);
            return surfaceDataKeys;
        }
    }
}
