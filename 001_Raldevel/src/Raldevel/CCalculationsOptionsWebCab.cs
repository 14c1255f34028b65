/*
 * Prices options and computes their sensitivities with the WebCab finance library. Premium chooses
 * a method from the underlying asset type and exercise style. It uses closed-form European
 * formulas with or without discrete dividends, or a finite-difference solution of the pricing
 * equation for American options without dividends. Delta, Gamma, Vega, Theta and Rho use European
 * formulas whatever the exercise style, and Vega, Theta and Rho rescale their results before
 * returning. Every method turns the two dates into years with the inherited GetTimeToExpiry, and
 * dividend dates become months in GetPaymentDatesInMonths.
 */
using System;
using DbObjects;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using WebCab.Libraries;
using WebCab.Libraries.Global;
using WebCab.Libraries.Finance.Options;
using WebCab.Libraries.Finance.Options.Exotic;
using Log;
using Settings;
using Raldevel;
using Raldevel.Curves;

namespace Raldevel
{
    public class CCalculationsOptionsWebCab: CCalculationsOptions
    {
        //properties
        private EuropeanEvaluation   EuropeanEvaluation_          = null;
        private EuropeanDelta        EuropeanDelta_               = null;
        private EuropeanGamma        EuropeanGamma_               = null;
        private EuropeanVega         EuropeanVega_                = null;
        private EuropeanTheta        EuropeanTheta_               = null;
        private EuropeanRho          EuropeanRho_                 = null;
        private ImpliedVolatility    ImpliedVolatilityObject_             = null;

       //implementation
        public CCalculationsOptionsWebCab()
		{
            // Sets the inherited Name that labels this calculator.
            Name = "WebCab Library";               
        }
        /// <summary>
        /// Returns the option premium and writes each decision and input to opl, ending with the
        /// premium. Stock and index options use a European closed form or, for American options
        /// without dividends, the PDE solver. Currency options bring in rateDealing. Bond options
        /// always use the dividend formula with the bond's cash flows. An asset type outside these
        /// branches leaves the result at 0.
        /// </summary>
        public override double Premium(
            enmAssetTypes baseAssetType,
             bool isCall,
             bool isEuropean,
             double strike,
             DateTime dateCurrent,
             DateTime dateExpiry,
             double volatility,
             double currentPrice,
             double ratePricing,
             double rateDealing,
             double[] cashFlows,
             DateTime[] dates,
             COperationLogSimple opl)
        {

            // Checks strike, volatility and price before anything is logged or computed.
            ValidateParameters(strike, volatility, currentPrice);

            opl.Add("Calculating premium using one of the WebCab functions.");
            double _result = 0;
            // Gives the years between the two dates; every library call below takes time in years.
            double timeToExpiry = GetTimeToExpiry(dateCurrent, dateExpiry);
            
            // Logs only the count of cash flows, not the flows themselves. A null cashFlows array
            // throws NullReferenceException here, because its Length is read.
            LogOptionParameters(opl,
                isEuropean,
                isCall,
                strike,
                dateCurrent,
                dateExpiry,
                timeToExpiry,
                volatility,
                currentPrice,
                ratePricing,
                rateDealing,
                cashFlows.Length);


            // Grid settings for the finite-difference solver: 100 time steps and, below, 50
            // asset-price steps with a tolerance of 0.000001. Only the American branches read
            // them.
            int timeSteps = Convert.ToInt32(100);
            if (timeSteps == 0) timeSteps = 1;
            // Upper edge of the asset-price grid, three "volatility x years" above the larger of
            // spot and strike. For example, price 100, strike up to 100, volatility 0.2 and 0.5
            // years give 100 x (1 + 3 x 0.2 x 0.5) = 130. A zero volatility or zero time to
            // expiry puts the edge at the larger of spot and strike.
            double maximumAssetPrice = Math.Max(currentPrice, strike) * (1 + 3 * volatility * timeToExpiry);
            double tolerance = (double)0.000001;
            int assetPriceSteps = Convert.ToInt32(50);
            double[] paymentDates;
            BlackScholes model;
            SimplePayoff payoff;
            SimpleBoundaries boundaryConditions;
            FiniteDifference fd;
            double dividendYield;



            // Stocks and indexes share one pricing path.
            if ((baseAssetType == enmAssetTypes.Stock) || (baseAssetType == enmAssetTypes.Index))
            {
                opl.Add("The option base asset is a stock.");

                if (isEuropean)
                {
                    opl.Add("The option is European. Using standard Black-Scholes model.");
                    // An empty cashFlows selects the plain Black-Scholes formulas. Otherwise the
                    // flows are passed together with their dates, converted to months.
                    if (cashFlows.Length == 0)
                    {
                        opl.Add("The stock pays no dividends during the option life.");
                        if (isCall)
                            _result = EuropeanEvaluation.Call(currentPrice, strike, ratePricing, volatility, timeToExpiry);
                        else
                            _result = EuropeanEvaluation.Put(currentPrice, strike, ratePricing, volatility, timeToExpiry);
                    }
                    else
                    {
                        // Months from dateCurrent to each dividend date, in the same order as
                        // dates.
                        paymentDates = GetPaymentDatesInMonths(dateCurrent, dateExpiry, dates);
                        opl.Add("The stock pays {0} dividend(s) during the option life.", paymentDates.Length);
                        if (isCall)
                            _result = EuropeanEvaluation.CallWithDividends(currentPrice, strike, ratePricing, volatility, timeToExpiry, cashFlows, paymentDates);
                        else
                            _result = EuropeanEvaluation.PutWithDividends(currentPrice, strike, ratePricing, volatility, timeToExpiry, cashFlows,paymentDates);
                    }
                }
                else
                {
                    opl.Add("The option is American.");
                    if (cashFlows.Length == 0)
                    {
                        // A new model, payoff, boundary set and solver are built on each call, and
                        // none of them is cached.
                        opl.Add("Using Finite Differencing PDE pricing technique.");
                        model = new BlackScholes();
                        if (isCall)
                        {
                            // The call and put set-ups differ only in the first flag of
                            // SimplePayoff and the second flag of SimpleBoundaries. Strike, grid
                            // top, pricing rate and a zero dividend yield are the same in both.
                            payoff = new SimplePayoff(0, 0, strike);
                            boundaryConditions = new SimpleBoundaries(1, 0, 0, strike, maximumAssetPrice, ratePricing, 0);

                            fd = new FiniteDifference(payoff, boundaryConditions);

                            LogPdeParameters(opl, timeSteps, assetPriceSteps, maximumAssetPrice, tolerance);
                            // The solver starts from currentPrice with a zero yield, since this
                            // branch has no dividends.
                            _result = fd.FiniteDifferencing(8, 1, timeToExpiry, currentPrice, 0, ratePricing, volatility, maximumAssetPrice, timeSteps, assetPriceSteps, tolerance);
                        }
                        else
                        {
                            payoff = new SimplePayoff(1, 0, strike);
                            boundaryConditions = new SimpleBoundaries(1, 1, 0, strike, maximumAssetPrice, ratePricing, 0);

                            fd = new FiniteDifference(payoff, boundaryConditions);
                            LogPdeParameters(opl, timeSteps, assetPriceSteps, maximumAssetPrice, tolerance);
                            _result = fd.FiniteDifferencing(8, 1, timeToExpiry, currentPrice, 0, ratePricing, volatility, maximumAssetPrice, timeSteps, assetPriceSteps, tolerance);
                        }
                    }
                    else
                    {
                        // American options on dividend-paying stocks are priced with the European
                        // dividend formulas, so no early-exercise value enters the result.
                        opl.Add("The stock has dividends. For American options on stocks with dividends, the correct algorithm is not realized. We are using standard Black-Scholes model.");
                        paymentDates = GetPaymentDatesInMonths(dateCurrent, dateExpiry, dates);
                        if (isCall)
                            _result = EuropeanEvaluation.CallWithDividends(currentPrice, strike, ratePricing, volatility, timeToExpiry, cashFlows, paymentDates);
                        else
                            _result = EuropeanEvaluation.PutWithDividends(currentPrice, strike, ratePricing, volatility, timeToExpiry, cashFlows, paymentDates);
                    }
                }

            }
            else if ((baseAssetType == enmAssetTypes.Currency) || (baseAssetType == enmAssetTypes.CurrencyPair))
            {
                // Currency and currency-pair options bring in rateDealing as a second rate.
                opl.Add("The option base asset is a currency pair.");
                if (isEuropean)
                {
                    opl.Add("The option is European.");
                    if (isCall)
                        _result = EuropeanEvaluation.CallOnCurrency(rateDealing, currentPrice, strike, ratePricing, volatility, timeToExpiry);
                    else
                        _result = EuropeanEvaluation.PutOnCurrency(rateDealing, currentPrice, strike, ratePricing, volatility, timeToExpiry);
                }
                else
                {
                    // For American currency options, the dealing rate is the dividend yield passed
                    // to both the boundary conditions and the solver.
                    dividendYield = rateDealing;
                    opl.Add("The currency option is American. Using Finite Differencing PDE pricing technique.");
                    if (isCall)
                    {
                        payoff = new SimplePayoff(0, 0, strike);
                        boundaryConditions = new SimpleBoundaries(1, 0, 0, strike, maximumAssetPrice, ratePricing, dividendYield);

                        fd = new FiniteDifference(payoff, boundaryConditions);

                        LogPdeParameters(opl, timeSteps, assetPriceSteps, maximumAssetPrice, tolerance);
                        _result = fd.FiniteDifferencing(8, 1, timeToExpiry, currentPrice, dividendYield, ratePricing, volatility, maximumAssetPrice, timeSteps, assetPriceSteps, tolerance);

                    }
                    else
                    {
                        payoff = new SimplePayoff(1, 0, strike);
                        boundaryConditions = new SimpleBoundaries(1, 1, 0, strike, maximumAssetPrice, ratePricing, dividendYield);

                        fd = new FiniteDifference(payoff, boundaryConditions);

                        LogPdeParameters(opl, timeSteps, assetPriceSteps, maximumAssetPrice, tolerance);
                        _result = fd.FiniteDifferencing(8, 1, timeToExpiry, currentPrice, dividendYield, ratePricing, volatility, maximumAssetPrice, timeSteps, assetPriceSteps, tolerance);
                    }
                }
            }
            else if (baseAssetType == enmAssetTypes.Bond)
            {
                // Bond options always take the dividend formulas, with the bond's cash flows as
                // dividends, whatever isEuropean says.
                opl.Add("The option base asset is a bond." +
                    " We are considering the bond as a stock paying dividends." +
                    " Since the algorithm for stocks with  dividends is not realized, we are using standard Black-Scholes model to price options on bonds.");

                // With no dates this yields an empty array, and the dividend formula is still the
                // one called.
                paymentDates = GetPaymentDatesInMonths(dateCurrent, dateExpiry, dates);
                if (isCall)
                    _result = EuropeanEvaluation.CallWithDividends(currentPrice, strike, ratePricing, volatility, timeToExpiry, cashFlows, paymentDates);
                else
                    _result = EuropeanEvaluation.PutWithDividends(currentPrice, strike, ratePricing, volatility, timeToExpiry, cashFlows, paymentDates);

            }

            // Logs the premium last, so the log ends with the result.
            opl.Add("Option premium = {0}", _result);
            return _result;
        }

        /// <summary>
        /// Writes the grid settings to the log in one line before each PDE run, including how the
        /// grid top was derived.
        /// </summary>
        private void LogPdeParameters(COperationLogSimple opl, int timeSteps, int assetPriceSteps, double maximumAssetPrice, double tolerance)
        {
            opl.Add("The following parameters will be used in the PDE pricing technique: Time Steps = {0}, Asset Price Steps = {1}, Maximum Asset Price = Max(Current Price, Strike) x (1 + 3 x Volatility x Years to Expiry) = {2}, Tolerance = {3}",
                    timeSteps,
                    assetPriceSteps,
                    maximumAssetPrice,
                    tolerance);
        }

        /// <summary>
        /// Finds the volatility at which the library's European formula reproduces the given
        /// premium. Stock, bond and index use the plain formulas. Every other asset type, currency
        /// included, uses the currency formulas with rateDealing. isEuropean, cashFlows, dates and
        /// opl are not read, so dividends do not enter the result.
        /// </summary>
        public override double ImpliedVolatility(
            enmAssetTypes baseAssetType,
             bool isCall,
             bool isEuropean,
             double strike,
             DateTime dateCurrent,
             DateTime dateExpiry,
             double premium,
             double currentPrice,
             double ratePricing,
             double rateDealing,
             double[] cashFlows,
             DateTime[] dates, COperationLogSimple opl)
        {
            double _result = 0;
            double timeToExpiry = GetTimeToExpiry(dateCurrent, dateExpiry);
           
            
            switch (baseAssetType)
            {
                case enmAssetTypes.Stock:
                case enmAssetTypes.Bond:
                case enmAssetTypes.Index:

                    if (isCall)
                        _result = ImpliedVolatilityObject.CallVolatility(currentPrice, strike, ratePricing, timeToExpiry, premium);
                    else
                        _result = ImpliedVolatilityObject.PutVolatility(currentPrice, strike, ratePricing, timeToExpiry, premium);
                    break;                 
                // Catches Currency, CurrencyPair and any asset type not listed above.
                default:                    
                    if (isCall)
                        _result = ImpliedVolatilityObject.CallOnCurrencyVolatility(rateDealing, currentPrice, strike, ratePricing, timeToExpiry, premium);
                    else
                        _result = ImpliedVolatilityObject.PutOnCurrencyVolatility(rateDealing, currentPrice, strike, ratePricing, timeToExpiry, premium);
                    break;
            }               

            return _result;
        }

        /// <summary>
        /// Returns the library's European delta. Asset types not listed in the switch return 0, and
        /// neither dividends nor exercise style are used.
        /// </summary>
        public override double Delta(
            enmAssetTypes baseAssetType,
             bool isCall,
             bool isEuropean,
             double strike,
             DateTime dateCurrent,
             DateTime dateExpiry,
             double volatility,
             double currentPrice,
             double ratePricing,
             double rateDealing,
             double[] cashFlows,
             DateTime[] dates, COperationLogSimple opl)
        {
            opl.Add("Calculating Delta using WebCab library.");
            // Creates a new library object on each call.
            EuropeanDelta delta = new EuropeanDelta();
            double _result = 0;
            double timeToExpiry = GetTimeToExpiry(dateCurrent, dateExpiry);
            switch (baseAssetType)
            {
                case enmAssetTypes.Stock:
                case enmAssetTypes.Bond:
                case enmAssetTypes.Index:

                    if (isCall)
                        _result = delta.CallDelta(currentPrice, strike, ratePricing, volatility, timeToExpiry);
                    else
                        _result = delta.PutDelta(currentPrice, strike, ratePricing, volatility, timeToExpiry);
                    break;                    
                // The currency deltas also take the dealing rate.
                case enmAssetTypes.Currency:
                case enmAssetTypes.CurrencyPair:
                    if (isCall)
                        _result = delta.CallDeltaOnCurrency(rateDealing, currentPrice, strike, ratePricing, volatility, timeToExpiry);
                    else
                        _result = delta.PutDeltaOnCurrency(rateDealing, currentPrice, strike, ratePricing, volatility, timeToExpiry);
                    break;
                
            }
                       

            return _result;
        }

        /// <summary>
        /// Returns the same gamma for calls and puts, so isCall is not read. Asset types outside
        /// the switch return 0.
        /// </summary>
        public override double Gamma(
            enmAssetTypes baseAssetType,
             bool isCall,
             bool isEuropean,
             double strike,
             DateTime dateCurrent,
             DateTime dateExpiry,
             double volatility,
             double currentPrice,
             double ratePricing,
             double rateDealing,
             double[] cashFlows,
             DateTime[] dates, COperationLogSimple opl)
        {
            EuropeanGamma gamma = new EuropeanGamma();
            double _result = 0;
            double timeToExpiry = GetTimeToExpiry(dateCurrent, dateExpiry);
            switch (baseAssetType)
            {
                case enmAssetTypes.Stock:
                case enmAssetTypes.Bond:
                case enmAssetTypes.Index:
                    _result = gamma.OptionGamma(currentPrice, strike, ratePricing, volatility, timeToExpiry);
                    break;                    
                case enmAssetTypes.Currency:
                case enmAssetTypes.CurrencyPair:
                    _result = gamma.OptionGammaOnCurrency(rateDealing, currentPrice, strike, ratePricing, volatility, timeToExpiry);
                    break;
               
            }
            
            

            return _result;
        }

        /// <summary>
        /// Vega for the same inputs as Gamma, rescaled below.
        /// </summary>
        public override double Vega(
            enmAssetTypes baseAssetType,
             bool isCall,
             bool isEuropean,
             double strike,
             DateTime dateCurrent,
             DateTime dateExpiry,
             double volatility,
             double currentPrice,
             double ratePricing,
             double rateDealing,
             double[] cashFlows,
             DateTime[] dates, COperationLogSimple opl)
        {
            EuropeanVega vega = new EuropeanVega();
            double _result = 0;
            double timeToExpiry = GetTimeToExpiry(dateCurrent, dateExpiry);
            switch (baseAssetType)
            {
                case enmAssetTypes.Stock:
                case enmAssetTypes.Bond:
                case enmAssetTypes.Index:
                    _result = vega.OptionVega(currentPrice, strike, ratePricing, volatility, timeToExpiry);
                    break;

                case enmAssetTypes.Currency:
                case enmAssetTypes.CurrencyPair:
                    _result = vega.OptionVegaOnCurrency(rateDealing, currentPrice, strike, ratePricing, volatility, timeToExpiry);
                    break;
            }
            // Divides by 100 to give vega per one volatility percentage point. A library value of
            // 25 becomes 0.25.
            _result /= 100;

            return _result;
        }

        /// <summary>
        /// Takes theta per year from the library and rescales it below to a per-day figure.
        /// </summary>
        public override double Theta(
            enmAssetTypes baseAssetType,
             bool isCall,
             bool isEuropean,
             double strike,
             DateTime dateCurrent,
             DateTime dateExpiry,
             double volatility,
             double currentPrice,
             double ratePricing,
             double rateDealing,
             double[] cashFlows,
             DateTime[] dates, COperationLogSimple opl)
        {
            EuropeanTheta theta = new EuropeanTheta();
            double _result = 0;
            double timeToExpiry = GetTimeToExpiry(dateCurrent, dateExpiry);
            switch (baseAssetType)
            {
                case enmAssetTypes.Stock:
                case enmAssetTypes.Bond:
                case enmAssetTypes.Index:

                    if (isCall)
                        _result = theta.CallTheta(currentPrice, strike, ratePricing, volatility, timeToExpiry);
                    else
                        _result = theta.PutTheta(currentPrice, strike, ratePricing, volatility, timeToExpiry);
                    break;
                case enmAssetTypes.Currency:
                case enmAssetTypes.CurrencyPair:
                    if (isCall)
                        _result = theta.CallThetaOnCurrency(rateDealing, currentPrice, strike, ratePricing, volatility, timeToExpiry);
                    else
                        _result = theta.PutThetaOnCurrency(rateDealing, currentPrice, strike, ratePricing, volatility, timeToExpiry);
                    break;
            }
            // Divides by the day count of the shared date settings. With 365 days, an annual theta
            // of -3.65 becomes -0.01 per day.
            _result /= CCalculationsDateTime.Instance.DaysInYear;

            return _result;
        }

        /// <summary>
        /// Currency options use the base-currency rho, which does not take the dealing rate.
        /// </summary>
        public override double Rho(
            enmAssetTypes baseAssetType,
             bool isCall,
             bool isEuropean,
             double strike,
             DateTime dateCurrent,
             DateTime dateExpiry,
             double volatility,
             double currentPrice,
             double ratePricing,
             double rateDealing,
             double[] cashFlows,
             DateTime[] dates, COperationLogSimple opl)
        {
            EuropeanRho rho = new EuropeanRho();
            double _result = 0;
            double timeToExpiry = GetTimeToExpiry(dateCurrent, dateExpiry);
            switch (baseAssetType)
            {
                case enmAssetTypes.Stock:
                case enmAssetTypes.Bond:
                case enmAssetTypes.Index:

                    if (isCall)
                        _result = rho.CallRho(currentPrice, strike, ratePricing, volatility, timeToExpiry);
                    else
                        _result = rho.PutRho(currentPrice, strike, ratePricing, volatility, timeToExpiry);
                    break;                    
                case enmAssetTypes.Currency:
                case enmAssetTypes.CurrencyPair:
                    if (isCall)
                        _result = rho.CallRhoOnBaseCurrency(currentPrice, strike, ratePricing, volatility, timeToExpiry);
                    else
                        _result = rho.PutRhoOnBaseCurrency(currentPrice, strike, ratePricing, volatility, timeToExpiry);
                    break;                    
            }
            // Divides by 100 to give rho per one percentage point of rate. A library value of 40
            // becomes 0.4.
            _result /= 100;

            return _result;
        }

        /// <summary>
        /// Created on first use and reused afterwards; Premium reaches every European formula
        /// through this property.
        /// </summary>
        private EuropeanEvaluation EuropeanEvaluation
        {
            get
            {
                if (EuropeanEvaluation_ == null)
                    EuropeanEvaluation_ = new EuropeanEvaluation();
                return EuropeanEvaluation_;
            }
        }

        /// <summary>
        /// Created on first use; ImpliedVolatility uses this single instance on every call.
        /// </summary>
        private ImpliedVolatility ImpliedVolatilityObject
        {
            get
            {
                if (ImpliedVolatilityObject_ == null)
                    ImpliedVolatilityObject_ = new ImpliedVolatility();
                return ImpliedVolatilityObject_;
            }
        }

        /// <summary>
        /// Follows the same lazy pattern as the properties above.
        /// </summary>
        private EuropeanDelta EuropeanDelta
        {
            get
            {
                if (EuropeanDelta_ == null)
                    EuropeanDelta_ = new EuropeanDelta();
                return EuropeanDelta_;
            }
        }

        private EuropeanGamma EuropeanGamma
        {
            get
            {
                if (EuropeanGamma_ == null)
                    EuropeanGamma_ = new EuropeanGamma();
                return EuropeanGamma_;
            }
        }

        private EuropeanVega EuropeanVega
        {
            get
            {
                if (EuropeanVega_ == null)
                    EuropeanVega_ = new EuropeanVega();
                return EuropeanVega_;
            }
        }

        private EuropeanTheta EuropeanTheta
        {
            get
            {
                if (EuropeanTheta_ == null)
                    EuropeanTheta_ = new EuropeanTheta();
                return EuropeanTheta_;
            }
        }

        private EuropeanRho EuropeanRho
        {
            get
            {
                if (EuropeanRho_ == null)
                    EuropeanRho_ = new EuropeanRho();
                return EuropeanRho_;
            }
        }

        /// <summary>
        /// Turns each date into months after dateCurrent by multiplying the year fraction from
        /// GetTimeToExpiry by 12. A date a quarter year ahead gives 3. The result keeps the length
        /// and order of dates.
        /// </summary>
        private double[] GetPaymentDatesInMonths(DateTime dateCurrent, DateTime dateExpiry, DateTime[] dates)
        {
            // For a one-dimensional array, GetLength(0) equals Length. An empty dates array gives
            // an empty result.
            int dCount = dates.GetLength(0);
            double[] _result = new double[dCount];
            for (int index = 0; index < dCount; index++)
            {
                DateTime d = dates[index];
                double months = GetTimeToExpiry(dateCurrent, d) * 12;
                _result[index] = months;
            }
            return _result;
        }
        
    }
}
