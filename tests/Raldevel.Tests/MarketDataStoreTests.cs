using System;
using System.Collections.Generic;
using Charting3D;
using Raldevel.Curves;
using Raldevel.MarketData;
using Raldevel.MarketData.XPO;
using Xunit;

namespace Raldevel.Tests
{
    /// <summary>Reads the stored curve and surface in a new application domain, through App.Db.MarketService.</summary>
    public class CurveAndSurfaceReader : MarshalByRefObject
    {
        public string Read(DateTime day, int datasetId)
        {
            return MarketDataStoreTests.CurveAndSurface(day, datasetId);
        }
    }

    [Collection("Store")]
    public class MarketDataStoreTests
    {
        static readonly DateTime Day = new DateTime(2024, 3, 15);

        static CMarketObjectKey Key(enmMarketObjectType type, int assetId, int currencyId, DateTime date, int datasetId)
        {
            return new CMarketObjectKey(type, assetId, currencyId, date, false, datasetId);
        }

        /// <summary>
        /// The points of the yield curves and volatility surfaces that a query on the date and dataset finds.
        /// </summary>
        internal static string CurveAndSurface(DateTime day, int datasetId)
        {
            List<string> found = new List<string>();
            foreach (enmMarketObjectType type in new[] { enmMarketObjectType.Percent, enmMarketObjectType.Volatility })
            {
                CMarketObjectQuery q = App.Db.MarketService.CreateQuery(type);
                q.Dataset.Values = new int[] { datasetId };
                q.Date.DateFrom = q.Date.DateTill = day;
                foreach (CMarketObject mo in App.Db.MarketService.GetMarketData(q))
                {
                    CPercent percent = mo as CPercent;
                    CVolatility vol = mo as CVolatility;
                    if (percent != null && percent.HasCurve)
                        foreach (CYieldCurvePoint p in percent.Curve.Points)
                            found.Add(p.Days + ":" + p.Rate);
                    if (vol != null && vol.HasSurface)
                        foreach (CSurfacePoint p in vol.Surface.SurfaceGridData.GetSurfacePoints())
                            found.Add(p.X + "/" + p.Y + ":" + p.Z);
                }
            }
            return string.Join(",", found);
        }

        [Fact]
        public void MarketObjectsAreSavedAndReadBack()
        {
            CMarketData md = new CMarketData();
            CMarketObjectKey priceKey = Key(enmMarketObjectType.Price, 9101, 9201, Day, 7);
            CMarketObjectKey fxKey = Key(enmMarketObjectType.FxRate, 9201, 9202, Day, 7);
            CMarketObjectKey percentKey = Key(enmMarketObjectType.Percent, 9201, 0, Day, 7);
            CMarketObjectKey curveKey = Key(enmMarketObjectType.Percent, 9202, 0, Day, 7);
            CMarketObjectKey volKey = Key(enmMarketObjectType.Volatility, 9101, 9201, Day, 7);
            md.Add(new CMarketObject(priceKey, 99.5, 100.5));
            md.Add(new CMarketObject(fxKey, 1.1, 1.1));
            md.Add(new CPercent(percentKey, 0.05));
            CYieldCurve curve = new CYieldCurve(true);
            curve.Points.Clear();
            curve.Points.Add(new CYieldCurvePoint(30, 0.03));
            curve.Points.Add(new CYieldCurvePoint(365, 0.04));
            curve.Name = "Test curve";
            CPercent percentCurve = new CPercent(curve, -1, curveKey, 0.035, 0.035);
            md.Add(percentCurve);
            md.Add(new CVolatility(volKey, 0.2));
            CSurfaceGridData grid = new CSurfaceGridData();
            grid.SetSurfacePoints(new CSurfacePoint[] { new CSurfacePoint(30, 0.9, 0.25), new CSurfacePoint(30, 1.1, 0.22),
                new CSurfacePoint(365, 0.9, 0.27), new CSurfacePoint(365, 1.1, 0.24) });
            CVolatility surface = new CVolatility(new CVolatilitySurface(grid), -1, 0.23, 0.23);
            surface.Key = Key(enmMarketObjectType.Volatility, 9102, 9201, Day, 7);
            md.Add(surface);

            App.Db.MarketService.Add(md);

            CMarketDataKeys keys = new CMarketDataKeys(new CMarketObjectKey[] { priceKey, fxKey, percentKey, curveKey, volKey });
            CMarketData back = App.Db.MarketService.GetMarketData(keys);
            Assert.Equal(100.0, back.GetMarketObject(priceKey).Middle, 10);
            Assert.Equal(1.1, back.GetMarketObject(fxKey).Middle, 10);
            Assert.Equal(0.05, back.GetMarketObject(percentKey).Middle, 10);
            Assert.Equal(0.2, back.GetMarketObject(volKey).Middle, 10);
            CPercent curveBack = (CPercent)back.GetMarketObject(curveKey);
            Assert.True(curveBack.HasCurve);
            Assert.Equal(2, curveBack.Curve.Points.Count);

            // A new service on the same store (a new session) sees the same objects.
            CMarketServiceXPO other = new CMarketServiceXPO(App.Config.XpoConnectionString);
            CMarketData back2 = other.GetMarketData(keys);
            Assert.Equal(100.0, back2.GetMarketObject(priceKey).Middle, 10);
            Assert.Equal(1.1, back2.GetMarketObject(fxKey).Middle, 10);

            // Looked up by date and dataset through a query.
            CMarketObjectQuery q = App.Db.MarketService.CreateQuery(enmMarketObjectType.Price);
            q.Dataset.Values = new int[] { 7 };
            q.Date.DateFrom = Day.AddDays(-1);
            q.Date.DateTill = Day.AddDays(1);
            CMarketData byQuery = App.Db.MarketService.GetMarketData(q);
            Assert.NotNull(byQuery.GetMarketObjectOrNull(priceKey));

            // The curve and the surface, found by date and dataset, here and after the store is reopened from its file.
            string expected = "30:0.03,365:0.04,30/0.9:0.25,30/1.1:0.22,365/0.9:0.27,365/1.1:0.24";
            Assert.Equal(expected, CurveAndSurface(Day, 7));
            Assert.Equal(expected, ReopenedStore.Run<CurveAndSurfaceReader>(r => r.Read(Day, 7)));
            Assert.Equal("", CurveAndSurface(Day, 8));
            Assert.Equal("", CurveAndSurface(Day.AddDays(1), 7));
        }

        [Fact]
        public void QueryFindsEverySelectionAndRatesConvertOnTheirOwnDate()
        {
            // EUR/USD at 1.10 and 1.50 on two days in dataset 17, GBP/CHF at 1.20 in dataset 18.
            CMarketData md = new CMarketData();
            md.Add(new CMarketObject(Key(enmMarketObjectType.FxRate, 9301, 9302, Day, 17), 1.1, 1.1));
            md.Add(new CMarketObject(Key(enmMarketObjectType.FxRate, 9301, 9302, Day.AddDays(1), 17), 1.5, 1.5));
            md.Add(new CMarketObject(Key(enmMarketObjectType.FxRate, 9303, 9304, Day, 18), 1.2, 1.2));
            App.Db.MarketService.Add(md);

            CMarketObjectQuery q = App.Db.MarketService.CreateQuery(enmMarketObjectType.FxRate);
            q.Asset.Values = new int[] { 9301, 9303 };
            q.PriceCurrency.Values = new int[] { 9302, 9304 };
            q.Dataset.Values = new int[] { 17, 18 };
            q.Date.DateFrom = Day;
            q.Date.DateTill = Day.AddDays(1);
            CMarketData found = App.Db.MarketService.GetMarketData(q);
            Assert.Equal(3, found.Dictionary.Count);
            Assert.Equal(1.1, CFxRatesCalculations.Instance.Convert(9301, 9302, Day, false, 17, found), 10);
            Assert.Equal(1.5, CFxRatesCalculations.Instance.Convert(9301, 9302, Day.AddDays(1), false, 17, found), 10);
        }

        [Fact]
        public void MissingMarketObjectIsReported()
        {
            CMarketObjectKey missing = Key(enmMarketObjectType.Price, 9999, 9201, Day, 7);
            Assert.Throws<CMarketDataMissingException>(() => App.Db.MarketService.GetMarketObject(missing));
        }
    }
}
