/*
 * Adapts trade calculators so they can be applied to positions that wrap a trade. For a
 * CPositionTrade, the base class rebuilds the market arguments without the money-cash MV
 * component. It then asks the position for its trade under those arguments and passes both to the
 * wrapped trade calculator, for valuation and for the list of needed market data. Two subclasses
 * bind the base to the market-value and greeks trade calculators, each exposed as a lazily created
 * single instance.
 */
namespace Raldevel {
    #region CPositionTradeCalculatorBase

    //-----------------------------------------------------//
    public class CPositionTradeCalculatorBase : CPositionCalculatorBase
    //-----------------------------------------------------//
    {
        #region Private's

        /// <summary>
        /// Trade calculator that every valuation and market-data request is delegated to. The
        /// constructor sets it and the property can replace it.
        /// </summary>
        CTradeCalculatorBase TradeCalculator_;
        #endregion
        public CPositionTradeCalculatorBase(CTradeCalculatorBase tradeCalculator)
        {
            TradeCalculator = tradeCalculator;
        }

        #region Properties

        public CTradeCalculatorBase TradeCalculator
        {
            get { return TradeCalculator_; }
            set { TradeCalculator_ = value; }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Only CPositionTrade positions are accepted. For any other position, Calculate returns
        /// null and GetMarketDataNeeded returns the keys unchanged.
        /// </summary>
        public override bool CanUse(CPosition position, CMarketArgumentsValues args) { return position is CPositionTrade; }
        /// <summary>
        /// MONEY-AMOUNTS -> must not be included in the trade Present Value, because they are included in the position Present Value only
        /// </summary>
        public override object Calculate(CPosition position, CMarketArgumentsValues args)
        {
            object val = null;
            if (CanUse(position, args))
            {
                CPositionTrade positionTrade = position as CPositionTrade;
                // The reduced arguments are used both to obtain the trade and to value it, so the
                // trade is built and priced under the same MV type.
                CMarketArgumentsValues argsWithoutMoney = ChangeArgs(args);
                Raldevel.Trades.CTrade trade = positionTrade.GetTrade(argsWithoutMoney);
                val = TradeCalculator.Calculate(trade, argsWithoutMoney);
            }
            return val;
        }
        public override CMarketDataKeys GetMarketDataNeeded(CPosition position, CMarketArgumentsValues args, CMarketDataKeys keys)
        {
            // A null key set is replaced by an empty one, so the trade calculator always receives
            // a collection to add to.
            if (keys == null) keys = new CMarketDataKeys();
            if (CanUse(position, args))
            {
                CPositionTrade positionTrade = position as CPositionTrade;
                CMarketArgumentsValues argsWithoutMoney = ChangeArgs(args);
                Raldevel.Trades.CTrade trade = positionTrade.GetTrade(argsWithoutMoney);
                keys = TradeCalculator.GetMarketDataNeeded(trade, keys, argsWithoutMoney);
            }
            return keys;
        }

        #endregion

        #region Privates
        private CMarketArgumentsValues ChangeArgs(CMarketArgumentsValues args)
        {
            // Cloning leaves the caller's arguments and their MvType untouched. The new type
            // copies the current components and then drops MoneyCashPositionMv; an MV type named
            // Full yields one named "Full without MoneyCash".
            CMarketArgumentsValues argsWithoutMoney = args.Clone();
            CMvType mvTypeWithoutMoney = new CMvType(argsWithoutMoney.MvType.Name + " without MoneyCash", argsWithoutMoney.MvType.MvComponentsToUse.ToArray());
            mvTypeWithoutMoney.RemoveMvComponents(enmMvComponents.MoneyCashPositionMv);
            argsWithoutMoney.MvType = mvTypeWithoutMoney;
            return argsWithoutMoney;
        }
        #endregion
    }

    #endregion

    #region CPositionTradeMvCalculator

    //--------------------------------//
    public class CPositionTradeMvCalculator : CPositionTradeCalculatorBase
    //--------------------------------//
    {
        #region Private

        private static CPositionTradeMvCalculator Instance_ = null;
        /// <summary>
        /// Binds the base to the shared market-value trade calculator; Instance creates this object
        /// on first access and reuses it afterwards.
        /// </summary>
        private CPositionTradeMvCalculator() : base(CTradeMvCalculator.Instance) { }

        #endregion
        #region Static

        public static CPositionTradeMvCalculator Instance
        {
            get
            {
                if (Instance_ == null) Instance_ = new CPositionTradeMvCalculator ();
                return Instance_;
            }
        }

        #endregion

    }

    #endregion

    #region CPositionTradeGreeksCalculator

    //--------------------------------//
    public class CPositionTradeGreeksCalculator : CPositionTradeCalculatorBase
    //--------------------------------//
    {
        #region Private

        private static CPositionTradeGreeksCalculator Instance_ = null;
        /// <summary>
        /// Binds the base to the shared greeks trade calculator, created lazily in the same way.
        /// </summary>
        private CPositionTradeGreeksCalculator() : base(CTradeGreeksCalculator.Instance) { }

        #endregion

        #region Static

        public static CPositionTradeGreeksCalculator Instance
        {
            get
            {
                if (Instance_ == null) Instance_ = new CPositionTradeGreeksCalculator();
                return Instance_;
            }
        }

        #endregion

    }

    #endregion

}
