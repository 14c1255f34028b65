/*
 * Values binary cash-or-nothing options, computes their greeks and splits them into positions. The
 * market-value calculator prices an open trade from price, volatility and rate, with payment,
 * strike and price converted to the requested currency. An expired trade takes its settlement
 * payment, sales flip the sign, and the premium flow is added when the MV type asks for money
 * cash. The greeks calculator gathers the same inputs for one greek and reuses the market-value
 * key list. The positions creator yields cash positions for premium and settlement, plus an option
 * position while open.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Raldevel;
using Raldevel.MarketData;
using Raldevel.Trades;
using Log;
using static Raldevel.App;

namespace Trades
{
    #region CTradeBinaryOptionMvCalculator

    [Serializable()]
    //-------------------------------------//
    public class CTradeBinaryOptionMvCalculator : CTradeCalculatorBase
    //-------------------------------------//
    {
        #region Private
        static private CTradeBinaryOptionMvCalculator Instance_ = null;
        /// <summary>
        /// The constructor is protected, so other code goes through Instance, while subclasses can
        /// still construct their own objects.
        /// </summary>
        protected CTradeBinaryOptionMvCalculator() { }
        #endregion
        #region Static
        static public CTradeBinaryOptionMvCalculator Instance
        {
            get
            {
                if (Instance_ == null) Instance_ = new CTradeBinaryOptionMvCalculator();
                return Instance_;
            }
        }
        #endregion
        #region IMarketDataCalculator Members

        /// <summary>
        /// Accepts CTradeBinaryOption and any subclass of it, unlike the positions creator below,
        /// which requires the exact type.
        /// </summary>
        override public bool CanUse(CTrade trade, CMarketArgumentsValues args) { return trade is CTradeBinaryOption; }

        override public object Calculate(CTrade trade, CMarketArgumentsValues args)
        {
            // NaN is returned for trades this calculator cannot use.
            double mv = double.NaN;
            if (CanUse(trade, args))
            {
                DateTime date = args.Date;
                bool isCurrent = args.IsCurrent;
                DbObjects.CDataset cDataset = args.Dataset;
                CDateDataset cDateDataset = args.DateDataset;
                DbObjects.CCurrency currency = args.Currency;
                CMarketData marketData = args.MarketData;
                {
                    CMvType mvType = args.MvType;
                    {
                        Log.COperationLogSimple operationLogSimple = args.OperationLogSimple;

                        CTradeBinaryOption trade_binaryOption = trade as CTradeBinaryOption;
                        {
                            // Once expired, the value is the stored settlement payment CsPayment,
                            // with no currency conversion or discounting.
                            if(trade_binaryOption.IsExpired(date))
                            {
                                mv = trade_binaryOption.CsPayment;
                            }
                            else
                            {
                                bool isCall = trade_binaryOption.IsCall;
                                double cashFlow = trade_binaryOption.CashFlow;
                                double time = trade_binaryOption.TimeToExpiry(date);
                                double strike = trade_binaryOption.Strike;
                                // Volatility is looked up with the price and strike in their own
                                // currencies, before the conversions below; the pricing formula
                                // receives the converted values.
                                double price = TradePrice(trade_binaryOption, cDateDataset, marketData);
                                CMarketObject marketObjectVol = TradeVolatility(trade_binaryOption, cDateDataset, marketData);
                                double volatility = CCalculations.Instance.GetVolatility(marketObjectVol, date, trade_binaryOption.DateExpiry, price, strike, operationLogSimple);
                                CMarketObject marketObjectPercent = TradePercent(trade_binaryOption, cDateDataset, marketData);
                                double percent = CCalculations.Instance.GetRate(marketObjectPercent, date, trade_binaryOption.DateExpiry);
                                // Cash flow, strike and price are each converted from their own
                                // currency into the requested one, so the formula works in a
                                // single currency.
                                cashFlow = CFxRatesCalculations.Instance.Convert(cashFlow, trade_binaryOption.CurrencyPayment , currency, marketData, cDateDataset);
                                strike = CFxRatesCalculations.Instance.Convert(strike, trade_binaryOption.CurrencyStrike , currency, marketData, cDateDataset);
                                price = CFxRatesCalculations.Instance.Convert(price, trade_binaryOption.Asset.CurrencyPricing, currency, marketData, cDateDataset);
                                mv = CCalculationsBinaryOption.CashOrNothingValue(isCall, cashFlow, time, strike, price, volatility, percent);
                            }
                            // A sold trade takes the negated value, both for the expired payment
                            // and for the model value.
                            if(trade_binaryOption.IsSell) mv = -mv;

                            // The premium flow's value is added only when the trade is concluded
                            // on the date and the MV type includes MoneyCashPositionMv. The
                            // position-level calculator strips that component, so a trade valued
                            // through its position never includes the premium here.
                            if(trade_binaryOption.IsConcluded(date) && mvType.ContainsMvComponent(enmMvComponents.MoneyCashPositionMv))
                            {
                                double premium = Raldevel.App.Calculations.CalculationsFlows.CalculateFlowMv(trade_binaryOption.PremiumFlow, date, isCurrent, cDataset.Id, currency.Id, marketData, operationLogSimple);
                                mv += premium;
                            }
                        }
                    }
                }
            }
            return mv;
        }
        /// <summary>
        /// Null keys are replaced by an empty set; trades this calculator cannot use leave the set
        /// as it is.
        /// </summary>
        override public CMarketDataKeys GetMarketDataNeeded(CTrade trade, CMarketDataKeys keys, CMarketArgumentsValues args)
        {
            if(keys == null) keys = new CMarketDataKeys();
            if (CanUse(trade, args))
            {
                CTradeBinaryOption trade_binaryOption = trade as CTradeBinaryOption;
                keys = GetBaseMarketDataNeededForExoticOption(trade_binaryOption, keys, args);
            }
            return keys;
        }
        /// <summary>
        /// For an open trade, this adds the asset price, volatility and rate keys, plus FX rates
        /// for the pricing, payment and strike currencies through AddFxRateIfNeeded. Premium-flow
        /// keys are added whenever the trade is concluded, whatever the MV type, so the request can
        /// cover more than Calculate then uses.
        /// </summary>
        public CMarketDataKeys GetBaseMarketDataNeededForExoticOption(CTradeOption trade, CMarketDataKeys keys, CMarketArgumentsValues args)
        {
            DateTime date = args.Date;
            bool isCurrent = args.IsCurrent;
            DbObjects.CDataset cDataset = args.Dataset;
            CDateDataset cDateDataset = args.DateDataset;
            DbObjects.CCurrency currency = args.Currency;
            if (!trade.IsExpired(date))
            {
                keys.Add(TradePriceKey(trade, cDateDataset));
                keys.Add(TradeVolatilityKey(trade as CTradeOption, cDateDataset));
                keys.Add(TradePercentKey(trade, cDateDataset));
                CFxRatesCalculations.Instance.AddFxRateIfNeeded(keys, trade.Asset.CurrencyPricing, currency, cDateDataset);
                CFxRatesCalculations.Instance.AddFxRateIfNeeded(keys, trade.CurrencyPayment, currency, cDateDataset);
                CFxRatesCalculations.Instance.AddFxRateIfNeeded(keys, trade.CurrencyStrike, currency, cDateDataset);
            }
            if (trade.IsConcluded(date))
                keys = Raldevel.App.Calculations.CalculationsFlows.GetMarketDataNeeded(keys, trade.PremiumFlow, date, isCurrent, cDataset.Id, currency.Id);
            return keys;
        }
        #endregion

    }
    #endregion

    #region CTradeBinaryOptionGreeksCalculator

    [Serializable()]
    public class CTradeBinaryOptionGreeksCalculator : CTradeCalculatorBase
    {
        #region Private
        static CTradeBinaryOptionGreeksCalculator Instance_ = null;
        protected CTradeBinaryOptionGreeksCalculator() { }

        #endregion

        #region Static
        static public CTradeBinaryOptionGreeksCalculator Instance
        {
            get
            {
                if (Instance_ == null) Instance_ = new CTradeBinaryOptionGreeksCalculator();
                return Instance_;
            }
        }
        #endregion

        #region CTradeCalculatorBase Members

        public override bool CanUse(CTrade trade, CMarketArgumentsValues args) { return trade is CTradeBinaryOption; }
        public override object Calculate(CTrade trade, CMarketArgumentsValues args)
        {
            // NaN marks a trade this calculator cannot use. A usable trade starts at 0 and keeps
            // it if the greek does not depend on the asset, no time is left, or the greek is not
            // one of the five below.
            double val = double.NaN;
            if (CanUse(trade, args))
            {

                CTradeBinaryOption trade_binaryOption = trade as CTradeBinaryOption;

                CGreekVariable greekVariable = args.GreekVariable;
                DateTime date = args.Date;
                CDateDataset dateDataset = args.DateDataset;
                DbObjects.CCurrency currency = args.Currency;
                CMarketData marketData = args.MarketData;
                {
                    double time = trade_binaryOption.TimeToExpiry(date);
                    val = 0;
                    if (CCalculationsGreeks.Instance.GreekVariableDependOnAsset(greekVariable, trade.Asset) && time > 0)
                    {
                        bool isCall = trade_binaryOption.IsCall;
                        double cashFlow = trade_binaryOption.CashFlow;
                        double strike = trade_binaryOption.Strike;
                        double price = TradePrice(trade_binaryOption, dateDataset, marketData);
                        double volatility = CCalculations.Instance.GetVolatility(TradeVolatility(trade_binaryOption, dateDataset, marketData), date, trade_binaryOption.DateExpiry, price, strike, args.OperationLogSimple);
                        double percent = CCalculations.Instance.GetRate(TradePercent(trade_binaryOption, dateDataset, marketData), date, trade_binaryOption.DateExpiry);
                        cashFlow = CFxRatesCalculations.Instance.Convert(cashFlow, trade_binaryOption.CurrencyPayment , currency, marketData, dateDataset);
                        strike = CFxRatesCalculations.Instance.Convert(strike, trade_binaryOption.CurrencyStrike , currency, marketData, dateDataset);
                        price = CFxRatesCalculations.Instance.Convert(price, trade_binaryOption.Asset.CurrencyPricing, currency, marketData, dateDataset);
                        switch (greekVariable.Greek)
                        {
                            case enmGreeks.Delta: val = CCalculationsBinaryOption.CashOrNothingDelta(isCall, cashFlow, time, strike, price, volatility, percent); break;
                            case enmGreeks.Gamma: val = CCalculationsBinaryOption.CashOrNothingGamma(isCall, cashFlow, time, strike, price, volatility, percent); break;
                            case enmGreeks.Vega: val = CCalculationsBinaryOption.CashOrNothingVega(isCall, cashFlow, time, strike, price, volatility, percent); break;
                            case enmGreeks.Theta: val = CCalculationsBinaryOption.CashOrNothingTheta(isCall, cashFlow, time, strike, price, volatility, percent); break;
                            case enmGreeks.Rho: val = CCalculationsBinaryOption.CashOrNothingRho(isCall, cashFlow, time, strike, price, volatility, percent); break;
                        }
                        // Sells negate the greek, matching the sign rule of the market-value
                        // calculator.
                        if(trade_binaryOption.IsSell) val = - val;
                    }
                }
            }
            return val;
        }
        public override CMarketDataKeys GetMarketDataNeeded(CTrade trade, CMarketDataKeys keys, CMarketArgumentsValues args)
        {
            // Greeks need the same inputs as valuation, so the market-value calculator's key list
            // is reused, premium-flow keys included.
            keys = CTradeBinaryOptionMvCalculator.Instance.GetMarketDataNeeded(trade, keys, args);
            return keys;
        }
        #endregion

    }

    #endregion

    #region CTradeBinaryOptionPositionsCreator
    [Serializable()]
    //-------------------------------------//
    public class CTradeBinaryOptionPositionsCreator : CTradePositionsCreatorBase
    //-------------------------------------//
    {
        #region Private
        static private CTradeBinaryOptionPositionsCreator Instance_ = null;
        private CTradeBinaryOptionPositionsCreator() { }
        #endregion    
        #region Static
        static public CTradeBinaryOptionPositionsCreator Instance
        {
            get
            {
                if (Instance_ == null) Instance_ = new CTradeBinaryOptionPositionsCreator();
                return Instance_;
            }
        }
        #endregion
        #region ITradePositionCreator Members
        /// <summary>
        /// Exact type check: a subclass of CTradeBinaryOption is not handled by this creator.
        /// </summary>
        public override bool CanUse(CTrade trade, CMarketArgumentsValues args) { return trade.GetType() == typeof(CTradeBinaryOption); }

	    override public List<CPosition> CreatePositions(CTrade trade, CMarketArgumentsValues args)
	    {
            List<CPosition> positions = new List<CPosition>();
            DateTime date = args.Date;
            CTradeBinaryOption tradeBinaryOption = trade as CTradeBinaryOption;
            {
            CPositionCurrency positionCurrency;
            // Before the trade date no positions are created and the list stays empty.
            if(tradeBinaryOption.DateTrade <= date)
            {
                // Money must be included in any case!
                if (date >= tradeBinaryOption.DatePremium)
                {
                    // The premium appears as cash in the premium currency with the opposite sign
                    // to the trade. For example, with Sign 1 and PremiumTotal 500, the cash
                    // position is -500.
                    positionCurrency = new CPositionCurrency(tradeBinaryOption.CurrencyPremium, tradeBinaryOption.PremiumTotal * tradeBinaryOption.Sign * -1);
                    positions.Add(positionCurrency);
                }

                if(tradeBinaryOption.IsExpired(date))
                {
                    // After expiry the option is replaced by a cash position of the settlement
                    // payment in the payment currency, signed by the trade's direction.
                    positionCurrency = new CPositionCurrency(tradeBinaryOption.CurrencyPayment, tradeBinaryOption.CsPayment*tradeBinaryOption.Sign);
                    positions.Add(positionCurrency);                
                }
                else
                {
                    CPositionBinaryOption positionBinaryOption = new CPositionBinaryOption(tradeBinaryOption);
                    // Once the premium is held as a cash position above, the option position's
                    // PremiumRelative is set to 0.
                    if(date >= tradeBinaryOption.DatePremium) positionBinaryOption.PremiumRelative = 0;
                    positions.Add(positionBinaryOption);
                }
            }
            }
            return positions;
	    }

        #endregion
    }
    #endregion


}
