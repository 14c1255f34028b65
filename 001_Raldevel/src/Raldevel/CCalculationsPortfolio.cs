/*
 * Values a portfolio of asset trades, or a single trade, at a date. It packs dataset, valuation
 * currency, market data and log into a CMarketArgumentsValues bundle and passes it to
 * CPortfolioMvCalculator or CTradeMvCalculator. Custom values first build a temporary portfolio
 * holding only a filtered subset of the original's flows, then value it with MvFull. Other methods
 * value a portfolio from plain numbers (price, two rates, volatility) or dispatch to greeks, sum
 * inflow/outflow values over a date window, and count cash, forward and option positions from
 * trades and flows without market data. The class keeps no state apart from a lazily created
 * shared instance.
 */
using System;
using System.Collections.Generic;
using Raldevel.Trades;
using DbObjects;
using Log;

namespace Raldevel
{
  public class CCalculationsPortfolio
  {
    #region constructor
    /// <summary>
    /// Backing field for Instance. The constructor is public and the class has no other fields, so
    /// any instance behaves the same as the shared one.
    /// </summary>
    private static CCalculationsPortfolio Instance_;
    public CCalculationsPortfolio() { }
    #endregion

    #region instance
    public static CCalculationsPortfolio Instance
    {
      // Created on the first read and reused afterwards.
      get { if (Instance_ == null) Instance_ = new CCalculationsPortfolio(); return Instance_; }
    }
    #endregion

    /// <summary>
    /// Adds to keys the market data keys needed to value the portfolio, creating the collection
    /// when null, and returns it so calls can be chained. The arguments carry no market data or
    /// log, because only keys are gathered through the same calculator that later values the
    /// portfolio.
    /// </summary>
    public CMarketDataKeys GetMarketDataNeeded(CMarketDataKeys keys, CPortfolioAssetTrades portfolio, DateTime date,
                                               bool isCurrent, int datasetId, int valuationCurrencyId)
    {
      if (keys == null) keys = new CMarketDataKeys();

      CDataset dataset = App.Db.Datasets[datasetId];
      CCurrency valuationCurrency = App.Db.Caches.GetCurrency(valuationCurrencyId);

      CMarketArgumentsValues args = new CMarketArgumentsValues
        (date, isCurrent, dataset, valuationCurrency);

      CPortfolioMvCalculator.Instance.GetMarketDataNeeded(portfolio, keys, args);

      return keys;
    }

    /// <summary>
    /// Unpacks args and delegates. Any MvType already set in args is not passed on, because the
    /// structure overload computes every elementary component itself.
    /// </summary>
    public CMvStructure CalculatePortfolioMvStructure(CPortfolioAssetTrades portfolio, CMarketArgumentsValues args)
    {
      CMvStructure mvStructure = CalculatePortfolioMvStructure
        (portfolio, args.Date, args.IsCurrent, args.Dataset, args.Currency, args.MarketData, args.OperationLogSimple);

      return mvStructure;
    }

    /// <summary>
    /// Values the whole portfolio once per elementary component, each time with a CMvType for that
    /// component, and stores each result in the structure. With N components the calculator runs N
    /// times. dataset and valuationCurrency must be non-null because their Ids are read here; the
    /// called overload then looks them up again by id.
    /// </summary>
    public CMvStructure CalculatePortfolioMvStructure(CPortfolioAssetTrades portfolio, DateTime date, bool isCurrent,
                                                      CDataset dataset, CCurrency valuationCurrency, CMarketData md,
                                                      COperationLogSimple opl)
    {
      CMvStructure structure = new CMvStructure();

      CMvType mvType;
      double operationResult;
      foreach (enmMvComponents mvComponent in CMvComponentsLogic.Instance.ElementaryMvComponents)
      {
        mvType = new CMvType(mvComponent);
        operationResult = CalculatePortfolioMv(portfolio, date, isCurrent, dataset.Id, valuationCurrency.Id, md, mvType, opl);
        structure.SetMvComponentValue(mvComponent, operationResult);
      }

      return structure;
    }
    /// <summary>
    /// Convenience overload for the default mv type.
    /// </summary>
    public double CalculatePortfolioMv(CPortfolioAssetTrades portfolio, DateTime date, bool isCurrent,
                                       int datasetId, int valuationCurrencyId, CMarketData md, COperationLogSimple opl)
    {
      double operationResult = CalculatePortfolioMv(portfolio, date, isCurrent, datasetId, valuationCurrencyId, md, CMvType.MvDefault, opl);
      return operationResult;
    }
    /// <summary>
    /// Core portfolio path that the other portfolio overloads end in. opl is dereferenced for the
    /// start and result messages, so callers without a log pass COperationLogSimple.Empty rather
    /// than null.
    /// </summary>
    public double CalculatePortfolioMv(CPortfolioAssetTrades portfolio, DateTime date, bool isCurrent,
                                       int datasetId, int valuationCurrencyId, CMarketData md, CMvType mvType, COperationLogSimple opl)
    {
      opl.Add("Starting Portfolio Calculation.");

      CDataset dataset = App.Db.Datasets[datasetId];
      CCurrency valuationCurrency = App.Db.Caches.GetCurrency(valuationCurrencyId);

      CMarketArgumentsValues args = new CMarketArgumentsValues(date, isCurrent, dataset, valuationCurrency, md, opl);
      // The constructor used here takes no mv type, so the requested component is set afterwards;
      // the calculator reads it from args.
      args.MvType = mvType;

      // The calculator's result is cast to double before it is logged and returned.
      double operationResult = (double)CPortfolioMvCalculator.Instance.Calculate(portfolio, args);

      opl.Add("Portfolio Value is {0}.", operationResult);
      return operationResult;
    }

    /// <summary>
    /// Supplies CMvType.MvDefault and an empty log, so the logging in the core overload still has
    /// an object to write to.
    /// </summary>
    public double CalculatePortfolioMv(CPortfolioAssetTrades portfolio, DateTime date, bool isCurrent, int datasetId, int valuationCurrencyId, CMarketData md)
    {
      return CalculatePortfolioMv(portfolio, date, isCurrent, datasetId, valuationCurrencyId, md, CMvType.MvDefault, COperationLogSimple.Empty);
    }

    #region trade values
    /// <summary>
    /// Forward and option trades are valued in the pricing currency of their own asset, with an
    /// empty log.
    /// </summary>
    public double CalculateTradeForwardMv(CTradeForward t, DateTime date, bool isCurrent, int datasetId, CMarketData md)
    {
      double operationResult = CalculateTradeMv(t, date, isCurrent, datasetId, t.Asset.CurrencyPricingId, md, COperationLogSimple.Empty);
      return operationResult;
    }
    public double CalculateTradeOptionMv(CTradeOption t, DateTime date, bool isCurrent, int datasetId, CMarketData md)
    {
      double operationResult = CalculateTradeMv(t, date, isCurrent, datasetId, t.Asset.CurrencyPricingId, md, COperationLogSimple.Empty);
      return operationResult;
    }
    /// <summary>
    /// Single-trade counterpart of the core portfolio path. No mv type is set and nothing is logged
    /// here.
    /// </summary>
    public double CalculateTradeMv(CTrade trade, DateTime date, bool isCurrent, int datasetId, int valuationCurrencyId, CMarketData md, COperationLogSimple opl)
    {
      CDataset dataset = App.Db.Datasets[datasetId];
      CCurrency valuationCurrency = App.Db.Caches.GetCurrency(valuationCurrencyId);

      CMarketArgumentsValues args = new CMarketArgumentsValues(date, isCurrent, dataset, valuationCurrency, md, opl);

      double operationResult = (double)CTradeMvCalculator.Instance.Calculate(trade, args);
      return operationResult;
    }
    #endregion

    #region custom portfolio values
    /// <summary>
    /// Spot cash value: values the non-forward security flows (and, for a currency pair, its
    /// dealing-currency flows) with MvFull.
    /// </summary>
    public double CalculatePortfolioCashPositionMv(CPortfolioAssetTrades portfolio, DateTime date, bool isCurrent,
                                                   int datasetId, int valuationCurrencyId, CMarketData md, COperationLogSimple opl)
    {
      CPortfolioAssetTrades portCash = CreatePortfolioForCashPositionMv(portfolio, date, isCurrent);
      double operationResult = CalculatePortfolioMv(portCash, date, isCurrent, datasetId, valuationCurrencyId, md, CMvType.MvFull, opl);
      return operationResult;
    }
    private CPortfolioAssetTrades CreatePortfolioForCashPositionMv(CPortfolioAssetTrades portfolio, DateTime date, bool isCurrent)
    {
      // The new portfolio shares the asset id but starts without flows. Only selected flow
      // references are added, so the original portfolio's flow list is left as it was.
      CPortfolioAssetTrades p = new CPortfolioAssetTrades(portfolio.AssetId);
      CFlows flows = portfolio.GetFlowsNotAggregated(date);
      CCalculationsFlows.enmFlowType flowType;
      foreach (CFlow flow in flows)
      {
        // A flow is kept when it is a Security flow. For a currency-pair portfolio, a Currency
        // flow is also kept when its asset is the same object as the pair's dealing currency; the
        // object casts make this a reference comparison. Options, custom flows and other currency
        // flows are dropped.
        flowType = CCalculationsFlows.Instance.GetFlowType(flow);
        // Without Forward Flows
        if (flowType == CCalculationsFlows.enmFlowType.Security ||
            (portfolio.Asset is CCurrencyPair && flowType == CCalculationsFlows.enmFlowType.Currency && (object)(flow as CAssetFlow).Asset == (object)(portfolio.Asset as CCurrencyPair).CurrencyDealing))
        {
          // Flows that IsForwardFlow reports as forward for this date and isCurrent are dropped.
          // CreatePortfolioForForwardFlowsMv selects exactly these instead.
          bool isForward = CCalculations.Instance.IsForwardFlow(date, isCurrent, flow);
          if (!isForward) p.Flows.Add(flow);
        }
      }
      return p;
    }

    /// <summary>
    /// Values only the option flows, with MvFull.
    /// </summary>
    public double CalculatePortfolioOptionMv(CPortfolioAssetTrades portfolio, DateTime date, bool isCurrent,
                                             int datasetId, int valuationCurrencyId, CMarketData md, COperationLogSimple opl)
    {
      CPortfolioAssetTrades p = CreatePortfolioForOptionMv(portfolio, date, isCurrent);
      double operationResult = CalculatePortfolioMv(p, date, isCurrent, datasetId, valuationCurrencyId, md, CMvType.MvFull, opl);
      return operationResult;
    }
    private CPortfolioAssetTrades CreatePortfolioForOptionMv(CPortfolioAssetTrades portfolio, DateTime date, bool isCurrent)
    {
      // No forward test is applied, so every option flow returned for the date is kept whatever
      // its timing.
      CPortfolioAssetTrades p = new CPortfolioAssetTrades(portfolio.AssetId);
      CFlows flows = portfolio.GetFlowsNotAggregated(date);
      CCalculationsFlows.enmFlowType flowType;
      foreach (CFlow flow in flows)
      {
        flowType = CCalculationsFlows.Instance.GetFlowType(flow);
        if (flowType == CCalculationsFlows.enmFlowType.Option) p.Flows.Add(flow);
      }
      return p;
    }

    /// <summary>
    /// Values the security and currency flows that are forward at the date, with MvFull.
    /// </summary>
    public double CalculatePortfolioForwardFlowsMv(CPortfolioAssetTrades portfolio, DateTime date, bool isCurrent,
                                                   int datasetId, int valuationCurrencyId, CMarketData md, COperationLogSimple opl)
    {
      CPortfolioAssetTrades p = CreatePortfolioForForwardFlowsMv(portfolio, date, isCurrent);
      double operationResult = CalculatePortfolioMv(p, date, isCurrent, datasetId, valuationCurrencyId, md, CMvType.MvFull, opl);
      return operationResult;
    }
    private CPortfolioAssetTrades CreatePortfolioForForwardFlowsMv(CPortfolioAssetTrades portfolio, DateTime date, bool isCurrent)
    {
      CPortfolioAssetTrades p = new CPortfolioAssetTrades(portfolio.AssetId);
      CFlows flows = portfolio.GetFlowsNotAggregated(date);
      CCalculationsFlows.enmFlowType flowType;
      foreach (CFlow flow in flows)
      {
        // Unlike the cash filter, every Currency flow qualifies here, not only the dealing
        // currency of a currency pair.
        flowType = CCalculationsFlows.Instance.GetFlowType(flow);
        // Without Custom Flows
        if (flowType == CCalculationsFlows.enmFlowType.Security || flowType == CCalculationsFlows.enmFlowType.Currency)
        {
          bool isForward = CCalculations.Instance.IsForwardFlow(date, isCurrent, flow);
          if (isForward) p.Flows.Add(flow);
        }
      }
      return p;
    }
    /// <summary>
    /// Values the currency flows that IsFlowBetweenDates accepts for the window. Flows are read as
    /// of dateTill and valued at dateTill.
    /// </summary>
    public double CalculateCashFlowsMvBetweenDates(CPortfolioAssetTrades portfolio, DateTime dateFrom, DateTime dateTill, bool dateTillIsCurrent,
                                                   int datasetId, int valuationCurrencyId, CMarketData md, COperationLogSimple opl)
    {
      CPortfolioAssetTrades p = CreatePortfolioForCashFlowsMvBetweenDates(portfolio, dateFrom, dateTill, dateTillIsCurrent);
      double operationResult = CalculatePortfolioMv(p, dateTill, dateTillIsCurrent, datasetId, valuationCurrencyId, md, CMvType.MvFull, opl);
      return operationResult;
    }
    private CPortfolioAssetTrades CreatePortfolioForCashFlowsMvBetweenDates(CPortfolioAssetTrades portfolio, DateTime dateFrom, DateTime dateTill, bool dateTillIsCurrent)
    {
      CPortfolioAssetTrades result = new CPortfolioAssetTrades(portfolio.AssetId);
      // Flows are loaded as of dateTill, so flows dated after dateTill are not considered before
      // the window test runs.
      CFlows flows = portfolio.GetFlowsNotAggregated(dateTill);
      CCalculationsFlows.enmFlowType flowType;
      foreach (CFlow flow in flows)
      {
        flowType = CCalculationsFlows.Instance.GetFlowType(flow);
        if (flowType == CCalculationsFlows.enmFlowType.Currency &&
            CCalculations.Instance.IsFlowBetweenDates(flow, dateFrom, dateTill, dateTillIsCurrent))
        {
          result.Flows.Add(flow);
        }
      }
      return result;
    }

    /// <summary>
    /// Chooses the flow set by one date and values it at another. The selection uses
    /// dateCashFlowsEnd with isCurrent fixed to false, while valuation uses dateValuation and its
    /// own current flag.
    /// </summary>
    public double CalculateOldCashFlowsMv(CPortfolioAssetTrades portfolio, DateTime dateCashFlowsEnd, DateTime dateValuation, bool dateValuationIsCurrent,
                                          int datasetId, int valuationCurrencyId, CMarketData md, COperationLogSimple opl)
    {
      CPortfolioAssetTrades p = CreatePortfolioForOldCashFlowsMv(portfolio, dateCashFlowsEnd, false);
      double operationResult = CalculatePortfolioMv(p, dateValuation, dateValuationIsCurrent, datasetId, valuationCurrencyId, md, CMvType.MvFull, opl);
      return operationResult;
    }
    private CPortfolioAssetTrades CreatePortfolioForOldCashFlowsMv(CPortfolioAssetTrades portfolio, DateTime date, bool isCurrent)
    {
      CPortfolioAssetTrades p = new CPortfolioAssetTrades(portfolio.AssetId);
      CFlows flows = portfolio.GetFlowsNotAggregated(date);
      CCalculationsFlows.enmFlowType flowType;
      foreach (CFlow flow in flows)
      {
        flowType = CCalculationsFlows.Instance.GetFlowType(flow);
        // Only Currency flows that are not forward at the selection date are kept.
        if (flowType == CCalculationsFlows.enmFlowType.Currency)
        {
          bool isForward = CCalculations.Instance.IsForwardFlow(date, isCurrent, flow);
          if (!isForward) p.Flows.Add(flow);
        }
      }
      return p;
    }

    /// <summary>
    /// Values the same set of currency flows, those present by dateFrom, at dateFrom and at
    /// dateTill, and returns the difference. For example, flows worth 1000 at dateFrom and 1030 at
    /// dateTill give 30. Both valuations share md and opl, so md must hold data for both dates.
    /// </summary>
    public double CalculateFxRevaluation(CPortfolioAssetTrades portfolio, DateTime dateFrom, DateTime dateTill, bool dateTillIsCurrent,
                                         int datasetId, int valuationCurrencyId, CMarketData md, COperationLogSimple opl)
    {
      double operationFrom = CalculateOldCashFlowsMv(portfolio, dateFrom, dateFrom, false,
                                                     datasetId, valuationCurrencyId, md, opl);
      double operationTill = CalculateOldCashFlowsMv(portfolio, dateFrom, dateTill, dateTillIsCurrent,
                                                     datasetId, valuationCurrencyId, md, opl);
      double operationResult = operationTill - operationFrom;
      return operationResult;
    }
    #endregion

    #region MvOrGreek: MvEx and GreekEx
    /// <summary>
    /// Values a portfolio from plain numbers. isCurrent false and dataset 0 are used both to build
    /// the market data keys and for the valuation, so the keys the calculator looks up match the
    /// ones created. The valuation currency is the asset's pricing currency.
    /// </summary>
    public double CalculatePortfolioMv(CPortfolioAssetTrades portfolio, double price, double ratePricing, double rateDealing, double volatility,
                                       CMarketData marketDataAdditionalForMv, DateTime date, CMvType mvType)
    {
      const bool isCurrent = false;
      const int datasetId = 0;

      CMarketData md = this.CreateMarketDataFromDoubleVariablesValues(portfolio, price, ratePricing, rateDealing, volatility,
                                                                      date, isCurrent, datasetId);
      // Extra market data, when given, is merged into the synthesised set before valuation.
      if (marketDataAdditionalForMv != null) md.Add(marketDataAdditionalForMv);

      int valuationCurrencyId = portfolio.Asset.CurrencyPricingId;

      return CalculatePortfolioMv(portfolio, date, isCurrent, datasetId, valuationCurrencyId, md, mvType, COperationLogSimple.Empty);
    }
    /// <summary>
    /// Builds market data from the four numbers. Price and volatility are keyed on the asset and
    /// its pricing currency, and the pricing rate on the pricing currency. The dealing rate is
    /// added only for a currency pair; otherwise rateDealing is ignored, and its key, built with
    /// currency id 0, is never used.
    /// </summary>
    public CMarketData CreateMarketDataFromDoubleVariablesValues(CPortfolioAssetTrades portfolio,
                                                                 double price, double ratePricing, double rateDealing, double volatility,
                                                                 DateTime date, bool isCurrent, int datasetId)
    {
      CMarketData md = new CMarketData();
      CAsset basicAsset = portfolio.Asset;
      int basicAssetId = basicAsset.Id;
      int pricingCurrencyId = basicAsset.CurrencyPricingId;
      int dealingCurrencyId = 0;
      bool isCross = basicAsset is CCurrencyPair;
      if (isCross)
      {
        CCurrencyPair ccc = (CCurrencyPair)basicAsset;
        dealingCurrencyId = ccc.CurrencyDealingId;
      }

      CMarketObjectKey keyPrice = CMarketObjectKeyFactory.Instance.CreatePriceKey(basicAssetId, pricingCurrencyId, date, isCurrent, datasetId);
      CMarketObjectKey keyRatePricing = CMarketObjectKeyFactory.Instance.CreatePercentKey(pricingCurrencyId, date, isCurrent, datasetId);
      CMarketObjectKey keyRateDealing = CMarketObjectKeyFactory.Instance.CreatePercentKey(dealingCurrencyId, date, isCurrent, datasetId);
      CMarketObjectKey keyVolatility = CMarketObjectKeyFactory.Instance.CreateVolatilityKey(basicAssetId, pricingCurrencyId, date, isCurrent, datasetId);
      md.Add(keyPrice, price);
      md.Add(keyRatePricing, ratePricing);
      if (isCross) md.Add(keyRateDealing, rateDealing);
      md.Add(keyVolatility, volatility);
      return md;
    }
    /// <summary>
    /// MV functions are mapped to an mv type and valued here. Every other function is mapped to a
    /// greek and computed by CalculationsGreeks with the same inputs.
    /// </summary>
    public double CalculatePortfolioMvOrGreek(CCalculationsOptions.enmFunctions function, CPortfolioAssetTrades portfolio,
                                              double price, double ratePricing, double rateDealing, double volatility,
                                              CMarketData marketDataAdditionalForMv, DateTime date)
    {
      double result;
      if (CCalculationsOptions.IsMvFunction(function))
      {
        result = CalculatePortfolioMv(portfolio, price, ratePricing, rateDealing, volatility,
                                      marketDataAdditionalForMv, date, CMvType.GetMvType(function));
      }
      else
      {
        enmGreeks greek = CGreekVariable.FromFunctionToGreek(function);
        result = CCalculations.Instance.CalculationsGreeks.CalculatePortfolioGreek(
          greek, portfolio, date, price, ratePricing, rateDealing, volatility, marketDataAdditionalForMv);
      }
      return result;
    }
    /// <summary>
    /// Overload without additional market data; null is passed on.
    /// </summary>
    public double CalculatePortfolioMvOrGreek(CCalculationsOptions.enmFunctions function, CPortfolioAssetTrades portfolio,
                                              double price, double ratePricing, double rateDealing, double volatility,
                                              DateTime date)
    {
      return CalculatePortfolioMvOrGreek(function, portfolio, price, ratePricing, rateDealing, volatility,
                                         null, date);
    }
    #endregion

    #region creation of additional market data
    /// <summary>
    /// Returns the keys a number-based valuation needs beyond the four it synthesises itself. It
    /// builds the fixed set with placeholder values (only their keys matter), gathers every needed
    /// key with the same date, isCurrent false and dataset 0, then removes the fixed keys.
    /// </summary>
    public CMarketDataKeys GetMarketDataNeededAdditional(CPortfolioAssetTrades portfolio, DateTime date)
    {
      bool isCurrent = false;
      int datasetId = 0;
      int valuationCurrencyId = portfolio.Asset.CurrencyPricingId;

      // creating market data based on fixed variables values
      CMarketData mdFixed = CreateMarketDataFromDoubleVariablesValues(portfolio, 100, 0, 0, 0.5,
                                                                      date, isCurrent, datasetId);
      // looking for market data not from fixed variables values
      CMarketDataKeys keys = GetMarketDataNeeded(null, portfolio, date, isCurrent, datasetId, valuationCurrencyId);
      // The removal matches because both key sets were built with the same date, isCurrent and
      // dataset.
      foreach (CMarketObject item in mdFixed) keys.Remove(item.Key);

      return keys;
    }

    /// <summary>
    /// For each needed key, finds an item in marketDataFixed whose key matches under the looser
    /// comparison in GetMarketObjectIgnoreDate. It copies that item under the exact needed key, so
    /// a later lookup with that key's date succeeds. Keys with no match are skipped, so the result
    /// may hold fewer entries than requested.
    /// </summary>
    public CMarketData CreateMarketDataAdditionalForMv(CMarketData marketDataFixed, CMarketDataKeys marketDataNeededAdditional)
    {
      CMarketData md = new CMarketData();
      CMarketObject itemFound;
      foreach (CMarketObjectKey key in marketDataNeededAdditional.Collection)
      {
        itemFound = GetMarketObjectIgnoreDate(marketDataFixed, key);
        if (itemFound != null)
        {
          // Cloning before changing Key leaves the item in marketDataFixed unchanged.
          itemFound = (CMarketObject)itemFound.Clone();
          itemFound.Key = key;
          md.Add(itemFound);
        }
      }
      return md;
    }

    /// <summary>
    /// Scans every item without stopping early and keeps the last one whose key satisfies
    /// Equals(key, true). With several matches the last wins; with none, null is returned.
    /// </summary>
    public CMarketObject GetMarketObjectIgnoreDate(CMarketData md, CMarketObjectKey key)
    {
      CMarketObject result = null;
      foreach (CMarketObject item in md)
      {
        if (item.Key.Equals(key, true)) result = item;
      }
      return result;
    }
    #endregion

    #region net asset flow (aka 'profit')
    /// <summary>
    /// Sums the value of each asset inflow/outflow dated within dateFrom..dateTill, both ends
    /// inclusive. Each item is valued at its own date.
    /// </summary>
    public double CalculateNetAssetFlowBetweenDates(CPortfolioAssetTrades portfolio,
                                                    DateTime dateFrom, DateTime dateTill, bool dateTillIsCurrent,
                                                    int datasetId, int valuationCurrencyId, CMarketData md, COperationLogSimple opl)
    {
      double operationResult = 0;

      foreach (CAssetInflowOutflow item in portfolio.AssetInflowOutflows)
        if (dateFrom <= item.Date && item.Date <= dateTill)
        {
          // An item counts as current only when dateTillIsCurrent is set and it falls on the same
          // calendar day as dateTill. An item on the day before dateTill is valued as non-current.
          bool isCurrent = dateTillIsCurrent && item.Date.Date == dateTill.Date;
          double mv = CCalculationsFlows.Instance.CalculateFlowMv((CFlow)item.Flow, item.Date, isCurrent,
                                                                  datasetId, valuationCurrencyId, md, opl);
          operationResult += mv;
        }
      return operationResult;
    }
    /// <summary>
    /// Repeats the window filter and isCurrent rule of CalculateNetAssetFlowBetweenDates, so the
    /// gathered keys match the lookups made there. The two methods must change together.
    /// </summary>
    public CMarketDataKeys GetMarketDataNeededForNetAssetFlow(CMarketDataKeys keys,
                                                              CPortfolioAssetTrades portfolio, DateTime dateFrom, DateTime dateTill, bool dateTillIsCurrent,
                                                              int datasetId, int valuationCurrencyId)
    {
      if (keys == null) keys = new CMarketDataKeys();

      bool isCurrent;
      foreach (CAssetInflowOutflow item in portfolio.AssetInflowOutflows)
        if (dateFrom <= item.Date && item.Date <= dateTill)
        {
          isCurrent = dateTillIsCurrent && item.Date.Date == dateTill.Date;
          keys = CCalculationsFlows.Instance.GetMarketDataNeeded(keys, item.Flow, item.Date, isCurrent,
                                                                 datasetId, valuationCurrencyId);
        }
      return keys;
    }
    #endregion

    #region positions
    /// <summary>
    /// Position from trades and flows delivered on or before the date.
    /// </summary>
    public double CalculatePositionCash(CPortfolioAssetTrades portfolio, DateTime date)
    {
      double operationResult = CalculatePositionCash(portfolio, date, true);
      return operationResult;
    }
    /// <summary>
    /// Position from trades and flows delivered after the date, using the same routine with the
    /// date test reversed.
    /// </summary>
    public double CalculatePositionForward(CPortfolioAssetTrades portfolio, DateTime date)
    {
      double operationResult = CalculatePositionCash(portfolio, date, false);
      return operationResult;
    }
    /// <summary>
    /// Adds QuantitySign of each concluded forward trade (the is-test also admits subclasses) and
    /// Quantity of each asset flow in the portfolio's own asset. Delivery or flow date on or before
    /// date counts toward cash; a later date counts toward forward. Example: a +100 forward
    /// delivering tomorrow and a -20 flow today give cash -20 and forward +100.
    /// </summary>
    protected double CalculatePositionCash(CPortfolioAssetTrades portfolio, DateTime date, bool isCashPosition)
    {
      double posCash = 0;
      bool dateIsCorrect;
      foreach (CTrade trade in portfolio.Trades)
      {
        // The two branches split at date with no overlap, so each item falls into exactly one of
        // the two positions.
        dateIsCorrect = isCashPosition ? (trade.DateDelivery <= date) : (trade.DateDelivery > date);
        if (trade is CTradeForward && trade.IsConcluded(date) && dateIsCorrect) posCash = posCash + trade.QuantitySign;
      }

      CAsset basicAsset = portfolio.Asset;
      CAssetFlow flow;
      foreach (CFlow f in portfolio.Flows)
      {
        flow = f as CAssetFlow;
        if (flow != null)
        {
          dateIsCorrect = isCashPosition ? (flow.Date <= date) : (flow.Date > date);
          if (dateIsCorrect && flow.Asset.Equals(basicAsset))
          {
            posCash = posCash + flow.Quantity;
          }
        }
      }
      return posCash;
    }
    /// <summary>
    /// Counts concluded trades whose type is exactly CTradeOption; the GetType check excludes
    /// subclasses. Exercised or expired options are skipped, and the rest add their
    /// QuantityForwardSign. Option flows count only while date is strictly before expiry, with a
    /// sign from GetQuantityForwardSign using the call flag and whether the quantity is positive.
    /// </summary>
    public double CalculatePositionOption(CPortfolioAssetTrades portfolio, DateTime date)
    {
      double posOption = 0;
      CTradeOption tradeOption;
      double quantity;
      foreach (CTrade trade in portfolio.Trades)
      {
        if (trade.IsConcluded(date))
        {
          tradeOption = trade as CTradeOption;
          if (tradeOption != null &&
              trade.GetType() == typeof(CTradeOption))
          {
            if (!tradeOption.IsExercisedOrExpired(date))
            {
              quantity = tradeOption.QuantityForwardSign;
              posOption += quantity;
            }
          }
        }
      }

      COptionFlow optFlow;
      foreach (CFlow f in portfolio.Flows)
      {
        optFlow = f as COptionFlow;
        if (optFlow != null)
        {
          if (date < optFlow.DateExpiry)
          {
            quantity = CCalculationsOptions.Instance.GetQuantityForwardSign(
              optFlow.IsCall, optFlow.Quantity > 0, optFlow.Quantity);
            posOption += quantity;
          }
        }
      }
      return posOption;
    }

    #endregion
  }
}
