using System;
using System.Collections.Generic;
using Charting3D;
using CovariancesCalculation.TimeSeries;
using DraroVel.Validation;
using Log;
using Raldevel.Curves;
using Raldevel.MarketData;
using StructuredProducts;
using Xunit;

namespace Raldevel.Tests
{
    [Collection("Store")]
    public class StructuredProductsTests
    {
        private static readonly DateTime Today = DateTime.Today;
        private const double BlackScholesCall = 10.4506; // S=100, K=100, r=5%, sigma=20%, T=1

        [Fact]
        public void VanillaAndBinaryPayoffsAreValuedWithTheirSign()
        {
            CCalculationsStructuredProducts sp = CCalculationsStructuredProducts.Instance;
            CVanillaOptionPayoff twoCalls = new CVanillaOptionPayoff(true, 100, 2);
            CVanillaOptionPayoff soldPut = new CVanillaOptionPayoff(false, 100) { IsBuy = false };
            CBinaryOptionPayoff binary = new CBinaryOptionPayoff(true, 100) { Payment = 10 };
            Assert.Equal(2 * BlackScholesCall, sp.CalculateVanillaOrBinaryOptionValue(twoCalls, 100, 0.2, 0.05, 1, new COperationLogSimple()), 1e-3);
            Assert.Equal(-5.5735, sp.CalculateVanillaOrBinaryOptionValue(soldPut, 100, 0.2, 0.05, 1, new COperationLogSimple()), 1e-3);
            // cash or nothing: Payment x exp(-rT) x N(d2), d2 = 0.15
            Assert.Equal(10 * Math.Exp(-0.05) * 0.5596177, sp.CalculateVanillaOrBinaryOptionValue(binary, 100, 0.2, 0.05, 1, new COperationLogSimple()), 1e-4);
            binary.IsCall = false;
            Assert.Equal(10 * Math.Exp(-0.05) * (1 - 0.5596177), sp.CalculateBinaryOptionValue(binary, 100, 0.2, 0.05, 1), 1e-4);
            Assert.Throws<ArgumentException>(() => sp.CalculateVanillaOrBinaryOptionValue(new CCirclePayoff(), 100, 0.2, 0.05, 1, new COperationLogSimple()));
        }

        [Fact]
        public void StrategyFromPointsReplicatesTheirPayoff()
        {
            CStrategyPoints points = new CStrategyPoints();
            points.Add(80, 0);
            points.Add(100, 0);
            points.Add(120, 20);
            points.Add(120, 30);   // a jump of 10 at 120
            points.Add(140, 30);
            COptionsStrategy strategy = COptionsStrategyManager.Instance.CreateOptionsStrategy(points);
            foreach (double[] p in new[] { new[] { 50, 0.0 }, new[] { 100, 0.0 }, new[] { 110, 10.0 }, new[] { 119, 19.0 }, new[] { 121, 30.0 }, new[] { 300, 30.0 } })
                Assert.Equal(p[1], strategy.GetPayoff(p[0]), 1e-9);

            double value = 0;
            foreach (CDerivativePayoff leg in strategy.DerivativesPayoffs)
                value += CCalculationsStructuredProducts.Instance.CalculateVanillaOrBinaryOptionValue(leg, 110, 0.2, 0.05, 0.5, new COperationLogSimple());
            Assert.Equal(value, strategy.GetValue(110, 0.2, 0.05, 0.5), 1e-9);
            Assert.Equal(strategy.GetPayoff(110), strategy.GetValue(110, 0.2, 0.05, 0, true));

            CStrategyPoints unsorted = new CStrategyPoints();
            unsorted.Add(120, 20);
            unsorted.Add(100, 0);
            Assert.Throws<ArgumentException>(() => COptionsStrategyManager.Instance.CreateOptionsStrategy(unsorted));
            // with a minimum distance the points are sorted first (on a copy), and near points become a jump
            unsorted.Add(120.2, 25);
            COptionsStrategy snapped = COptionsStrategyManager.Instance.CreateOptionsStrategy(unsorted, 0.5);
            Assert.Equal(120, unsorted.Points[0].X);
            Assert.Equal(25, snapped.GetPayoff(120.1), 1e-9);
            Assert.Equal(10, snapped.GetPayoff(110), 1e-9);
        }

        [Fact]
        public void CirclePayoffIsApproximatedByAStrategy()
        {
            CCirclePayoff circle = new CCirclePayoff(100, 150, 1);
            COptionsStrategy strategy = COptionsStrategyManager.Instance.CreateOptionsStrategy(circle);
            foreach (double price in new[] { 90, 110, 125, 140, 160.0 })
                Assert.Equal(circle.GetPayoff(price), strategy.GetPayoff(price), 0.02);
            double value = COptionsStrategyManager.Instance.CalculatePayoffValueUsingOptionsStrategyApproximation(circle, 100, 125, 0.2, 0.05, 0.25, true, new COperationLogSimple());
            Assert.InRange(value, 0.3, 1);
            Assert.Equal(strategy.GetPayoff(125), COptionsStrategyManager.Instance.CalculatePayoffValueUsingOptionsStrategyApproximation(circle, 100, 125, 0.2, 0.05, 0, true, new COperationLogSimple()), 1e-9);
        }

        [Fact]
        public void MonteCarloValuesAVanillaWithinItsStandardError()
        {
            CCalculationsStructuredProducts sp = CCalculationsStructuredProducts.Instance;
            // standard deviation of the discounted payoff is about 14.7: 4 standard errors of 200000 paths = 0.13
            Assert.Equal(BlackScholesCall, sp.CalculateVanillaOptionValueMonteCarlo(true, 100, 100, 0.2, 1, 0.05, 200000), 0.13);
            Assert.Equal(0.6368, sp.CalculateVanillaOptionDeltaMonteCarlo(true, 100, 100, 0.2, 1, 0.05, 200000), 0.01);
        }

        [Fact]
        public void PathDependentEngineValuesAVanillaAndUsesRealizedPrices()
        {
            DateTime expiry = Today.AddDays(365);
            // an Asian option averaging the expiry price alone is a vanilla option
            CAsianOptionPayoff vanilla = new CAsianOptionPayoff(true, 100, true, expiry, new[] { expiry });
            CMonteCarloPddValuationEngine engine = new CMonteCarloPddValuationEngine();
            Assert.Equal(BlackScholesCall, engine.CalculatePathDependentDerivativeValue(vanilla, Today, 0.05, 100, 0.2, 40000, new CTimeSeries()), 0.3);
            Assert.Equal(0.6368, engine.CalculatePathDependentDerivativeDelta(vanilla, Today, 0.05, 100, 0.2, 20000, new CTimeSeries()), 0.03);

            // a lookback whose past fixing was 200 pays at least 100
            CLookbackOptionPayoff lookback = new CLookbackOptionPayoff(true, 100, true, expiry, new[] { Today.AddDays(-10), expiry });
            CTimeSeries realized = new CTimeSeries();
            realized.Add(Today.AddDays(-10), 200);
            Assert.InRange(engine.CalculatePathDependentDerivativeValue(lookback, Today, 0.05, 100, 0.2, 2000, realized), 100 * Math.Exp(-0.05), 200);
            realized.Add(Today, 100);
            Assert.Throws<ApplicationException>(() => engine.CalculatePathDependentDerivativeValue(lookback, Today, 0.05, 100, 0.2, 10, realized));

            // the geometric average of 200 daily prices of 100 is 100
            DateTime[] days = new DateTime[200];
            CTimeSeries daily = new CTimeSeries();
            for (int i = 0; i < days.Length; i++)
                daily.Add(days[i] = Today.AddDays(i), 100);
            CAsianOptionPayoff geometric = new CAsianOptionPayoff(true, 90, true, days[199], days);
            geometric.IsArithmeticAverage = false;
            Assert.Equal(10, geometric.GetPayoff(daily), 9);
        }

        [Fact]
        public void TimeSeriesKeepsTheFirstValueOfADateUnlessReplaced()
        {
            CTimeSeries series = new CTimeSeries();
            series.Add(Today.AddDays(2), 3);
            series.Add(Today, 1);
            series.Add(Today, 5);
            Assert.Equal(1, series.GetValueAtDate(Today));
            series.Add(Today, 5, true);
            Assert.Equal(5, series.GetValueAtDate(Today));
            Assert.Equal(Today, series.DateMinimum);
            Assert.Equal(Today.AddDays(2), series.DateMaximum);
            series.Multiply(2);
            Assert.Equal(6, series.GetValueAtDate(Today.AddDays(2)));
            Assert.Throws<UserException>(() => series.GetValueAtDate(Today.AddDays(1)));
            Assert.True(double.IsNaN(series.GetValueAtDate(Today.AddDays(1), false)));
        }

        [Fact]
        public void VolatilitySurfaceInterpolatesByDaysAndMoneyness()
        {
            // a plane in days and % strike, which both the linear and the bicubic algorithm reproduce
            Func<double, double, double> plane = (days, m) => 0.2 + 0.0001 * days + 0.1 * (m - 1);
            List<CSurfacePoint> points = new List<CSurfacePoint>();
            foreach (double days in new[] { 365.0, 30, 90, 180 })
                foreach (double m in new[] { 0.8, 0.9, 1.0, 1.1, 1.2 })
                    points.Add(new CSurfacePoint(days, m, plane(days, m)));
            CSurfaceGridData grid = new CSurfaceGridData();
            grid.SetSurfacePoints(points.ToArray());
            CVolatilitySurface surface = new CVolatilitySurface(grid);

            CInterpolationCalculation algorithm = CInterpolationCalculation.Instance;
            try
            {
                Assert.Equal(1.1, surface.CalculateMoneyness(100, 110, new COperationLogSimple()), 1e-12);
                CMoneynessCalculation.MethodToUseEnum = CMoneynessCalculation.enmMoneynessMethod.Moneyness;
                Assert.Equal(0.1, surface.CalculateMoneyness(100, 110, new COperationLogSimple()), 1e-12);
                CMoneynessCalculation.MethodToUseEnum = CMoneynessCalculation.enmMoneynessMethod.PercentStrike;

                CInterpolationCalculation.InterpolationAlgorithm = enmInterpolationAlgorithm.LinearAlgorithm;
                Assert.Equal(plane(135, 1.05), surface.GetInterpolatedVolatility(Today, Today.AddDays(135), 100, 105, new COperationLogSimple()), 1e-9);
                CInterpolationCalculation.InterpolationAlgorithm = enmInterpolationAlgorithm.WebCabAlgorithm;
                Assert.Equal(plane(135, 1.05), surface.GetInterpolatedVolatility(Today, Today.AddDays(135), 100, 105, new COperationLogSimple()), 1e-9);

                // a curved surface: bilinear between the knots
                CSurfaceGridData curved = new CSurfaceGridData(new[] { 30.0, 90 }, new[] { 0.9, 1.1 });
                curved[0, 0] = 0.30; curved[1, 0] = 0.20; curved[0, 1] = 0.10; curved[1, 1] = 0.40;
                CInterpolationCalculation.InterpolationAlgorithm = enmInterpolationAlgorithm.LinearAlgorithm;
                Assert.Equal(0.225, new CVolatilitySurface(curved).GetInterpolatedVolatility(Today, Today.AddDays(45), 100, 100, new COperationLogSimple()), 1e-9);
                // a negative extrapolation falls back to the average of the surface
                Assert.Equal(0.25, new CVolatilitySurface(curved).GetInterpolatedVolatility(Today, Today.AddDays(2), 100, 140, new COperationLogSimple()), 1e-9);
            }
            finally
            {
                CInterpolationCalculation.Instance = algorithm;
            }
        }

        [Fact]
        public void StrategyLegsReadVolatilityAndRateFromTheMarketObjects()
        {
            CSurfaceGridData grid = new CSurfaceGridData();
            grid.SetSurfacePoints(new CSurfacePoint[] { new CSurfacePoint(30, 0.9, 0.25), new CSurfacePoint(30, 1.1, 0.22),
                new CSurfacePoint(365, 0.9, 0.30), new CSurfacePoint(365, 1.1, 0.27) });
            CVolatility surface = new CVolatility(new CVolatilitySurface(grid), -1);
            CYieldCurve curve = new CYieldCurve(true);
            curve.Points.Clear();
            curve.Points.Add(new CYieldCurvePoint(30, 0.03));
            curve.Points.Add(new CYieldCurvePoint(365, 0.06));
            CPercent rate = new CPercent(curve, -1, CMarketObjectKeyFactory.Instance.CreatePercentKey(), 0.01, 0.01);

            // A call and a binary call, each valued on the surface and the curve by date and strike.
            CVanillaOptionPayoff call = new CVanillaOptionPayoff(true, 100);
            CBinaryOptionPayoff binary = new CBinaryOptionPayoff(true, 105) { Payment = 10 };
            COptionsStrategy strategy = new COptionsStrategy();
            strategy.DerivativesPayoffs.Add(call);
            strategy.DerivativesPayoffs.Add(binary);
            CCalculationsStructuredProducts sp = CCalculationsStructuredProducts.Instance;
            double expected = sp.CalculateVanillaOptionValue(call, 100, surface, rate, 0.5, new COperationLogSimple())
                + sp.CalculateBinaryOptionValue(binary, 100, surface, rate, 0.5);
            Assert.Equal(expected, strategy.GetValue(100, surface, rate, 0.5, new COperationLogSimple()), 1e-9);
        }
    }
}
