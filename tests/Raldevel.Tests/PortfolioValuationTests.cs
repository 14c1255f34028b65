using System;
using DbObjects;
using Log;
using Raldevel.MarketData;
using Xunit;

namespace Raldevel.Tests
{
    [Collection("Store")]
    public class PortfolioValuationTests
    {
        static readonly DateTime Day = new DateTime(2024, 6, 3);

        static double NormalCdf(double x)
        {
            // Abramowitz-Stegun 7.1.26 for erf(x / sqrt 2).
            double z = Math.Abs(x) / Math.Sqrt(2);
            double t = 1 / (1 + 0.3275911 * z);
            double erf = 1 - (((((1.061405429 * t - 1.453152027) * t) + 1.421413741) * t - 0.284496736) * t + 0.254829592) * t * Math.Exp(-z * z);
            return x >= 0 ? 0.5 * (1 + erf) : 0.5 * (1 - erf);
        }

        /// <summary>
        /// The currency of that name in the store, saved there first when it is missing.
        /// </summary>
        static CCurrency Currency(string name)
        {
            App.Db.LoadCaches(new OperationProgress.COperationProgress());
            foreach (CCurrency c in App.Db.Assets.Currencies)
                if (c.Name == name)
                    return c;
            CCurrency currency = new CCurrency();
            currency.Name = name;
            currency.Save();
            return currency;
        }

        [Fact]
        public void PortfolioIsValuedFromStoredMarketData()
        {
            CCurrency usd = Currency("USD");
            CCurrency eur = Currency("EUR");
            CStock stock = new CStock(); stock.Name = "STOCK-T"; stock.CurrencyPricing = usd; stock.Save();
            CDataset dataset = new CDataset(); dataset.Name = "Dataset-T"; dataset.Save();
            App.Db.LoadCaches(new OperationProgress.COperationProgress());

            // Market data in the store.
            CMarketData md = new CMarketData();
            md.Add(new CMarketObject(new CMarketObjectKey(enmMarketObjectType.Price, stock.Id, usd.Id, Day, false, dataset.Id), 100.0));
            md.Add(new CPercent(new CMarketObjectKey(enmMarketObjectType.Percent, usd.Id, 0, Day, false, dataset.Id), 0.05));
            md.Add(new CPercent(new CMarketObjectKey(enmMarketObjectType.Percent, eur.Id, 0, Day, false, dataset.Id), 0.03));
            md.Add(new CVolatility(new CMarketObjectKey(enmMarketObjectType.Volatility, stock.Id, usd.Id, Day, false, dataset.Id), 0.2));
            md.Add(new CMarketObject(new CMarketObjectKey(enmMarketObjectType.FxRate, eur.Id, usd.Id, Day, false, dataset.Id), 1.1));
            App.Db.MarketService.Add(md);

            // Option and forward as flows of a single-asset portfolio.
            DateTime expiry = Day.AddDays(365);
            CPortfolioAssetTrades portfolio = new CPortfolioAssetTrades(stock.Id);
            portfolio.Flows.Add(new COptionFlow(1, expiry, 100, true, true, stock, usd));
            CMarketDataKeys keys = CCalculations.Instance.CalculationsPortfolio.GetMarketDataNeeded(null, portfolio, Day, false, dataset.Id, usd.Id);
            CMarketData stored = App.Db.MarketService.GetMarketData(keys);
            double optionMv = CCalculations.Instance.CalculationsPortfolio.CalculatePortfolioMv(portfolio, Day, false, dataset.Id, usd.Id, stored, COperationLogSimple.Empty);

            double t = CCalculationsDateTime.Instance.GetYearsPeriod(Day, expiry);
            double r = 0.05;
            double d1 = (Math.Log(1) + (r + 0.02) * t) / (0.2 * Math.Sqrt(t));
            double bs = 100 * NormalCdf(d1) - 100 * Math.Exp(-r * t) * NormalCdf(d1 - 0.2 * Math.Sqrt(t));
            Assert.Equal(bs, optionMv, 3);
            CGreekVariable delta = CCalculations.Instance.CalculationsGreeks.CreateGreekVariable(enmGreeks.Delta, stock, Day, false, dataset.Id, usd.Id);
            keys = CCalculations.Instance.CalculationsPortfolio.GetMarketDataNeeded(null, portfolio, Day, false, dataset.Id, usd.Id);
            double optionDelta = CCalculations.Instance.CalculationsGreeks.CalculatePortfolioGreek(delta, portfolio, Day, false, dataset.Id, usd.Id, App.Db.MarketService.GetMarketData(keys), COperationLogSimple.Empty);
            Assert.Equal(NormalCdf(d1), optionDelta, 2);

            // Positions: a currency position valued in USD through the FX rate, and stock.
            CPortfolioPositions positions = new CPortfolioPositions();
            positions.AddAndAggregatePosition(new CPositionCurrency(eur, 600));
            positions.AddAndAggregatePosition(new CPositionCurrency(eur, 400));
            positions.AddAndAggregatePosition(new CPositionSecurity(stock, 10));
            Assert.Equal(1000, positions.GetPositionCurrency(eur).Quantity);
            CMarketArgumentsValues args = new CMarketArgumentsValues(Day, false, dataset, usd, stored, COperationLogSimple.Empty);
            CMarketDataKeys posKeys = CPortfolioPositionsMvCalculator.Instance.GetMarketDataNeeded(positions, args, null);
            args.MarketData = App.Db.MarketService.GetMarketData(posKeys);
            double positionsMv = (double)CPortfolioPositionsMvCalculator.Instance.Calculate(positions, args);
            Assert.Equal(1000 * 1.1 + 10 * 100.0, positionsMv, 6);

            // Missing market data is reported.
            CPortfolioAssetTrades empty = new CPortfolioAssetTrades(stock.Id);
            empty.Flows.Add(new COptionFlow(1, expiry, 100, true, true, stock, usd));
            Assert.Throws<CMarketDataMissingException>(() =>
                CCalculations.Instance.CalculationsPortfolio.CalculatePortfolioMv(empty, Day.AddDays(1), false, dataset.Id, usd.Id, new CMarketData(), COperationLogSimple.Empty));
        }
    }
}
