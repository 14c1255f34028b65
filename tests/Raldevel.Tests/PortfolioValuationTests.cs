using System;
using System.Collections.Generic;
using DbObjects;
using Log;
using Raldevel.MarketData;
using Raldevel.Trades;
using Xunit;

namespace Raldevel.Tests
{
    [Collection("Store")]
    public class PortfolioValuationTests
    {
        static readonly DateTime Day = new DateTime(2024, 6, 3);

        [Fact]
        public void PortfolioOfTradesAndPositionsIsValuedInItsCurrency()
        {
            CCurrency usd = TestData.Currency("USD");
            CCurrency eur = TestData.Currency("EUR");
            CStock stock = new CStock(); stock.Name = "STOCK-T"; stock.CurrencyPricing = usd; stock.Save();
            CDataset dataset = new CDataset(); dataset.Name = "Dataset-T"; dataset.Save();
            App.Db.LoadCaches(new OperationProgress.COperationProgress());

            // Market data in the store: the stock in USD, both rates, and 1 EUR = 1.1 USD.
            CMarketData md = new CMarketData();
            md.Add(new CMarketObject(new CMarketObjectKey(enmMarketObjectType.Price, stock.Id, usd.Id, Day, false, dataset.Id), 100.0));
            md.Add(new CPercent(new CMarketObjectKey(enmMarketObjectType.Percent, usd.Id, 0, Day, false, dataset.Id), 0.05));
            md.Add(new CPercent(new CMarketObjectKey(enmMarketObjectType.Percent, eur.Id, 0, Day, false, dataset.Id), 0.03));
            md.Add(new CVolatility(new CMarketObjectKey(enmMarketObjectType.Volatility, stock.Id, usd.Id, Day, false, dataset.Id), 0.2));
            md.Add(new CMarketObject(new CMarketObjectKey(enmMarketObjectType.FxRate, eur.Id, usd.Id, Day, false, dataset.Id), 1.1));
            App.Db.MarketService.Add(md);

            // Two bought calls at 100 USD for a year, and ten shares bought forward at 95 USD.
            CTradeOption option = (CTradeOption)CTradeOptionTypeInfo.Instance.CreateTrade();
            option.Asset = stock; option.Quantity = 2; option.StrikeContract = 100; option.CurrencyStrike = usd;
            option.DateTrade = Day.AddDays(-5); option.DatePremium = Day.AddDays(2); option.DateExpiry = Day.AddDays(365);
            CTradeForward forward = (CTradeForward)CTradeForwardTypeInfo.Instance.CreateTrade();
            forward.Asset = stock; forward.Quantity = 10; forward.PriceContract = 95; forward.CurrencyPrice = usd;
            forward.DateTrade = Day.AddDays(-5); forward.DateValue = forward.DateDelivery = Day.AddDays(182);
            CPortfolioAssetTrades portfolio = new CPortfolioAssetTrades(stock.Id);
            portfolio.Trades.Add(option);
            portfolio.Trades.Add(forward);

            // Valued in EUR through CCalculationsPortfolio: per trade and in total.
            CCalculationsPortfolio calc = CCalculations.Instance.CalculationsPortfolio;
            CMarketData stored = App.Db.MarketService.GetMarketData(calc.GetMarketDataNeeded(null, portfolio, Day, false, dataset.Id, eur.Id));
            double optionMv = calc.CalculateTradeMv(option, Day, false, dataset.Id, eur.Id, stored, COperationLogSimple.Empty);
            double forwardMv = calc.CalculateTradeMv(forward, Day, false, dataset.Id, eur.Id, stored, COperationLogSimple.Empty);
            double total = calc.CalculatePortfolioMv(portfolio, Day, false, dataset.Id, eur.Id, stored, COperationLogSimple.Empty);

            double t = CCalculationsDateTime.Instance.GetYearsPeriod(Day, option.DateExpiry);
            double d1 = (0.05 + 0.02) * t / (0.2 * Math.Sqrt(t));
            double bs = 100 * TestData.NormalCdf(d1) - 100 * Math.Exp(-0.05 * t) * TestData.NormalCdf(d1 - 0.2 * Math.Sqrt(t));
            Assert.Equal(2 * bs / 1.1, optionMv, 3);
            // The forward: ten shares less the payment discounted at 5 % compounded yearly.
            Assert.Equal((1000 - 950 * Math.Pow(1.05, -CCalculationsDateTime.Instance.GetYearsPeriod(Day, forward.DateValue))) / 1.1, forwardMv, 6);
            Assert.Equal(optionMv + forwardMv, total, 8);
            double delta = CCalculations.Instance.CalculationsGreeks.CalculatePortfolioGreek(enmGreeks.Delta, portfolio, Day, false, dataset.Id, eur.Id, stored, COperationLogSimple.Empty);
            Assert.Equal((2 * TestData.NormalCdf(d1) + 10) / 1.1, delta, 2);
            // The rho of the forward's payment of 950 USD per point of the USD rate.
            CGreekVariable usdRate = CCalculations.Instance.CalculationsGreeks.CreateGreekVariable(enmGreeks.Rho, stock, Day, false, dataset.Id, usd.Id);
            CFlow usdPayment = null;
            foreach (CFlow flow in forward.Flows(Day))
                if (((CAssetFlow)flow).Asset == usd)
                    usdPayment = flow;
            double years = usdPayment.GetYearsToExpiry(Day);
            Assert.Equal(950 * years * Math.Exp(-0.05 * years) / 100, CCalculations.Instance.CalculationsGreeks.CalculateFlowGreek(usdRate, usdPayment, Day, false, dataset.Id, usd.Id, stored, COperationLogSimple.Empty), 6);

            // The same trades as positions, with 1000 USD cash beside them.
            CMarketArgumentsValues args = new CMarketArgumentsValues(Day, false, dataset, eur, null, COperationLogSimple.Empty);
            CPortfolioPositions positions = new CPortfolioPositions();
            positions.AddTrades(portfolio.TradesList, args);
            positions.AddAndAggregatePosition(new CPositionCurrency(usd, 600));
            positions.AddAndAggregatePosition(new CPositionCurrency(usd, 400));
            args.MarketData = App.Db.MarketService.GetMarketData(CPortfolioPositionsMvCalculator.Instance.GetMarketDataNeeded(positions, args, null));
            foreach (CPosition position in positions.Positions)
            {
                double expected = position is CPositionVanillaOption ? optionMv : position is CPositionForward ? forwardMv : 1000 / 1.1;
                Assert.Equal(expected, (double)CPositionMvCalculator.Instance.Calculate(position, args), 6);
            }
            Assert.Equal(3, new List<CPosition>(positions.Positions).Count);
            Assert.Equal(total + 1000 / 1.1, (double)CPortfolioPositionsMvCalculator.Instance.Calculate(positions, args), 6);
            args.GreekVariable = CCalculations.Instance.CalculationsGreeks.CreateGreekVariable(enmGreeks.Delta, stock, Day, false, dataset.Id, eur.Id);
            Assert.Equal(delta, (double)CPortfolioPositionsGreeksCalculator.Instance.Calculate(positions, args), 6);

            // Missing market data is reported: no rates are stored for the next day.
            CMarketArgumentsValues nextDay = new CMarketArgumentsValues(Day.AddDays(1), false, dataset, eur, new CMarketData(), COperationLogSimple.Empty);
            Assert.Throws<CMarketDataMissingException>(() => CPortfolioPositionsMvCalculator.Instance.Calculate(positions, nextDay));
        }

        [Fact]
        public void OptionPremiumFlowIsInItsCurrencyAndCreditExposureTakesTheSidesLegs()
        {
            CCurrency usd = TestData.Currency("USD");
            CCurrency eur = TestData.Currency("EUR");
            CStock stock = new CStock(); stock.Name = "STOCK-C"; stock.CurrencyPricing = usd; stock.Save();
            App.Db.LoadCaches(new OperationProgress.COperationProgress());

            // A call struck in USD whose premium of 10 is paid in EUR.
            CTradeOption option = (CTradeOption)CTradeOptionTypeInfo.Instance.CreateTrade();
            option.Asset = stock; option.Quantity = 1; option.StrikeContract = 100; option.CurrencyStrike = usd;
            option.CurrencyPremium = eur; option.PremiumTotal = 10;
            option.DateTrade = Day.AddDays(-5); option.DatePremium = Day.AddDays(2); option.DateExpiry = Day.AddDays(365);
            CAssetFlow premium = null;
            foreach (CFlow flow in option.Flows(Day))
                if (flow is CAssetFlow) premium = (CAssetFlow)flow;
            Assert.Equal("EUR", premium.Asset.Name);

            // Ten shares at 100 bought forward at 95 for 180 days, paid on an ACT/360 curve at 5 %:
            // the bank is owed the shares, the counterparty the payment.
            CTradeForward forward = (CTradeForward)CTradeForwardTypeInfo.Instance.CreateTrade();
            forward.Asset = stock; forward.Quantity = 10; forward.PriceContract = 95; forward.CurrencyPrice = usd;
            forward.DateTrade = Day.AddDays(-5); forward.DateValue = forward.DateDelivery = Day.AddDays(180);
            Curves.CYieldCurve curve = new Curves.CYieldCurve(true); curve.Basis = Curves.enmBases.ACT360;
            curve.Points.Clear(); curve.Points.Add(new Curves.CYieldCurvePoint(30, 0.05)); curve.Points.Add(new Curves.CYieldCurvePoint(720, 0.05));
            double payment = -950 / Math.Sqrt(1.05);
            Assert.Equal(1000, forward.CreditMtm(enmCreditMtmType.Bank, Day, 100, curve, 0, null, 0, null, 0, false), 6);
            Assert.Equal(payment, forward.CreditMtm(enmCreditMtmType.Ctpt, Day, 100, curve, 0, null, 0, null, 0, false), 6);
            Assert.Equal(1000 + payment, forward.CreditMtm(enmCreditMtmType.Both, Day, 100, curve, 0, null, 0, null, 0, false), 6);
            // The same curve as discount factors discounts the payment alike.
            Curves.CYieldCurve factors = new Curves.CYieldCurve(false); factors.Basis = Curves.enmBases.ACT360;
            factors.Points.Clear(); factors.Points.Add(new Curves.CYieldCurvePoint(180, 1 / Math.Sqrt(1.05))); factors.Points.Add(new Curves.CYieldCurvePoint(720, 1 / 1.05 / 1.05));
            Assert.Equal(payment, forward.CreditMtm(enmCreditMtmType.Ctpt, Day, 100, factors, 0, null, 0, null, 0, false), 6);
            // Open and settled in cash, the forward still has its two flows.
            forward.IsOpenForward = true; forward.IsCsTrade = true;
            Assert.Equal(2, forward.Flows(Day).Count);

            // An ACT/ACT rate counts a year's length: 5 % over 360 days as on ACT/365.
            Assert.Equal(Math.Pow(1.05, 360 / 365.0), new Curves.CRate(0.05, Curves.enmBases.ACTACT).Factor(360), 12);
        }
    }
}
