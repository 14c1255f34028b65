using System;
using System.Collections;
using Calculators;
using DbObjects;
using Raldevel.MarketData;
using Xunit;

namespace Raldevel.Tests
{
    [Collection("Store")]
    public class UseAssetsTests
    {
        [Fact]
        public void AssetChosenInTheCalculatorTakesItsStoredMarketData()
        {
            CCurrency currency = new CCurrency();
            currency.Name = "UAT";
            currency.Save();
            CStock stock = new CStock();
            stock.Name = "UseAssetsStock";
            stock.CurrencyPricing = currency;
            stock.Save();
            int dataset = CDefaultValues.Instance.DefaultDataset.Id;
            CMarketData md = new CMarketData();
            md.Add(new CMarketObject(CMarketObjectKeyFactory.Instance.CreatePriceKey(stock.Id, currency.Id, DateTime.Today, true, dataset), 42.5, 42.5));
            md.Add(new CPercent(CMarketObjectKeyFactory.Instance.CreatePercentKey(currency.Id, DateTime.Today, true, dataset), 0.035));
            md.Add(new CVolatility(CMarketObjectKeyFactory.Instance.CreateVolatilityKey(stock.Id, currency.Id, DateTime.Today, true, dataset), 0.27));
            App.Db.MarketService.Add(md);
            // As the program does at its start.
            App.Db.LoadCaches(new OperationProgress.COperationProgress());

            CCalculatorVanillaOption c = new CCalculatorVanillaOption();
            c.Settings.UseAssets = true;
            ICollection assets = ((Settings.CPropertyInfo)c.PropertiesInfo["Asset"]).PossibleValues.Collection;
            CStock listed = null;
            foreach (object o in assets)
                if (o is CStock && ((CStock)o).Id == stock.Id) listed = (CStock)o;
            Assert.NotNull(listed);

            c.Asset = listed;
            Assert.Equal(42.5, c.Price, 10);
            Assert.Equal(0.035, c.Rate, 10);
            Assert.Equal(0.27, c.Volatility, 10);
            Assert.Equal(42.5, c.Strike, 10);
        }
    }
}
