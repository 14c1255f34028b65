using System;
using DbObjects;
using DraroVel.Validation;
using Log;
using Raldevel;
using Xunit;

namespace Raldevel.Tests
{
    public class WebCabTests
    {
        private static readonly DateTime Today = new DateTime(2024, 3, 1);
        private static readonly DateTime InOneYear = Today.AddDays(365);
        private static readonly double[] NoFlows = new double[0];
        private static readonly DateTime[] NoDates = new DateTime[0];
        private readonly CCalculationsOptionsWebCab Options = new CCalculationsOptionsWebCab();

        private double Premium(enmAssetTypes type, bool isCall, bool isEuropean, double s = 100, double sigma = 0.2, double r = 0.05,
            double rf = 0, DateTime? expiry = null, double[] flows = null, DateTime[] dates = null)
        {
            return Options.Premium(type, isCall, isEuropean, 100, Today, expiry ?? InOneYear, sigma, s, r, rf,
                flows ?? NoFlows, dates ?? NoDates, new COperationLogSimple());
        }

        [Fact]
        public void CurrencyOptionsAreGarmanKohlhagenWithTheDealingRateAsForeignRate()
        {
            double call = Premium(enmAssetTypes.CurrencyPair, true, true, rf: 0.03);
            double put = Premium(enmAssetTypes.Currency, false, true, rf: 0.03);
            // parity with the foreign rate as a continuous yield
            Assert.Equal(100 * Math.Exp(-0.03) - 100 * Math.Exp(-0.05), call - put, 1e-10);
            Assert.True(call < Premium(enmAssetTypes.Stock, true, true));
        }

        [Fact]
        public void ImpliedVolatilityOfAPremiumGivesSigmaBack()
        {
            double call = Premium(enmAssetTypes.Stock, true, true, sigma: 0.27);
            Assert.Equal(0.27, Options.ImpliedVolatility(enmAssetTypes.Stock, true, true, 100, Today, InOneYear, call, 100, 0.05, 0,
                NoFlows, NoDates, new COperationLogSimple()), 1e-5);
            double fxPut = Premium(enmAssetTypes.CurrencyPair, false, true, sigma: 0.13, rf: 0.08);
            Assert.Equal(0.13, Options.ImpliedVolatility(enmAssetTypes.CurrencyPair, false, true, 100, Today, InOneYear, fxPut, 100, 0.05, 0.08,
                NoFlows, NoDates, new COperationLogSimple()), 1e-5);
        }

        [Fact]
        public void AmericanOptionsByFiniteDifferences()
        {
            double europeanPut = Premium(enmAssetTypes.Stock, false, true);
            double americanPut = Premium(enmAssetTypes.Stock, false, false);
            // the American put of these inputs is worth about 6.09 (binomial trees)
            Assert.True(americanPut >= europeanPut);
            Assert.InRange(americanPut, 6.0, 6.2);
            // without dividends an American call is never exercised early
            double europeanCall = Premium(enmAssetTypes.Stock, true, true);
            Assert.InRange(Premium(enmAssetTypes.Stock, true, false), europeanCall - 0.05, europeanCall + 0.05);
            // so is one far out of the money, whose grid must reach past the strike
            double outCall = Premium(enmAssetTypes.Stock, true, true, s: 80, sigma: 0.3, expiry: Today.AddDays(91));
            Assert.InRange(Premium(enmAssetTypes.Stock, true, false, s: 80, sigma: 0.3, expiry: Today.AddDays(91)), outCall - 0.05, outCall + 0.05);
            // a currency call with a high foreign rate is worth more than its European value
            Assert.True(Premium(enmAssetTypes.CurrencyPair, true, false, rf: 0.10) > Premium(enmAssetTypes.CurrencyPair, true, true, rf: 0.10));
        }

        [Fact]
        public void DividendsLowerTheStockByTheirPresentValue()
        {
            DateTime payment = Today.AddDays(182.5);
            double withDividend = Premium(enmAssetTypes.Stock, true, true, flows: new[] { 5.0 }, dates: new[] { payment });
            double shifted = Premium(enmAssetTypes.Stock, true, true, s: 100 - 5 * Math.Exp(-0.05 * 0.5));
            Assert.Equal(shifted, withDividend, 1e-8);
            // an American option with dividends and an option on a bond take the same formula
            Assert.Equal(withDividend, Premium(enmAssetTypes.Stock, true, false, flows: new[] { 5.0 }, dates: new[] { payment }), 1e-10);
            Assert.Equal(withDividend, Premium(enmAssetTypes.Bond, true, false, flows: new[] { 5.0 }, dates: new[] { payment }), 1e-10);
        }

        [Theory]
        [InlineData(enmAssetTypes.Stock, true)]
        [InlineData(enmAssetTypes.Stock, false)]
        [InlineData(enmAssetTypes.CurrencyPair, true)]
        public void GreeksAreTheSlopesOfThePremiumPerUnitPerCentAndPerDay(enmAssetTypes type, bool isCall)
        {
            double rf = type == enmAssetTypes.Stock ? 0 : 0.03;
            Func<string, double> greek = name =>
            {
                var f = (Func<enmAssetTypes, bool, bool, double, DateTime, DateTime, double, double, double, double, double[], DateTime[], COperationLogSimple, double>)
                    Delegate.CreateDelegate(typeof(Func<enmAssetTypes, bool, bool, double, DateTime, DateTime, double, double, double, double, double[], DateTime[], COperationLogSimple, double>), Options, name);
                return f(type, isCall, true, 100, Today, InOneYear, 0.2, 100, 0.05, rf, NoFlows, NoDates, new COperationLogSimple());
            };
            const double h = 1e-3;
            Assert.Equal((Premium(type, isCall, true, s: 100 + h, rf: rf) - Premium(type, isCall, true, s: 100 - h, rf: rf)) / (2 * h), greek("Delta"), 1e-5);
            Assert.Equal((Premium(type, isCall, true, s: 101, rf: rf) - 2 * Premium(type, isCall, true, rf: rf) + Premium(type, isCall, true, s: 99, rf: rf)), greek("Gamma"), 1e-4);
            Assert.Equal((Premium(type, isCall, true, sigma: 0.2 + h, rf: rf) - Premium(type, isCall, true, sigma: 0.2 - h, rf: rf)) / (2 * h) / 100, greek("Vega"), 1e-5);
            Assert.Equal(Premium(type, isCall, true, rf: rf, expiry: InOneYear.AddDays(-1)) - Premium(type, isCall, true, rf: rf), greek("Theta"), 1e-4);
            if (type == enmAssetTypes.Stock)
                Assert.Equal((Premium(type, isCall, true, r: 0.05 + h) - Premium(type, isCall, true, r: 0.05 - h)) / (2 * h) / 100, greek("Rho"), 1e-5);
        }
    }
}
