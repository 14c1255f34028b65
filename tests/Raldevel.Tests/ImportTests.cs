using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using DbObjects;
using ImportMarketData.Parsers;
using ImportMarketData.Support;
using ImportMarketData.WebQueries;
using MarketDataServer;
using Raldevel.MarketData;
using Xunit;

namespace Raldevel.Tests
{
    /// <summary>
    /// Market data import from the Finam, Yahoo, RTS and RBC links through
    /// CMarketDataImportManager, against the stand-in server of stubs/MarketDataServer, which the
    /// proxy setting points at: nothing goes out of 127.0.0.1. The imports run under the machine's
    /// culture: each feed is read in its own format whatever the culture.
    /// </summary>
    [Collection("Store")]
    public class ImportTests : IDisposable
    {
        static readonly DateTime From = new DateTime(2009, 6, 1);
        static readonly DateTime Till = new DateTime(2009, 6, 5);

        readonly CMarketDataServer Server;
        readonly enmProxyServerType ProxyServerType;
        readonly string ProxyAddress;

        public ImportTests()
        {
            Server = new CMarketDataServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "quotes.csv"));
            Server.Start(0);
            ProxyServerType = App.ApplicationSettings.MiscSettings.ProxyServerType;
            ProxyAddress = App.ApplicationSettings.MiscSettings.ProxyAddress;
            App.ApplicationSettings.MiscSettings.ProxyServerType = enmProxyServerType.User;
            App.ApplicationSettings.MiscSettings.ProxyAddress = Server.ProxyAddress;
            // Dropped, so the manager builds it again from the settings.
            CMarketDataImportManager.Instance.WebProxy = null;
        }

        public void Dispose()
        {
            CMarketDataImportManager.Instance.WebProxy = null;
            App.ApplicationSettings.MiscSettings.ProxyServerType = ProxyServerType;
            App.ApplicationSettings.MiscSettings.ProxyAddress = ProxyAddress;
            Server.Stop();
        }

        static CMarketObjectKey StockKey(string name, string currency, CDataset dataset)
        {
            CStock stock = new CStock(); stock.Name = name; stock.CurrencyPricing = TestData.Currency(currency); stock.Save();
            App.Db.LoadCaches(new OperationProgress.COperationProgress());
            return new CMarketObjectKey(enmMarketObjectType.Price, stock.Id, stock.CurrencyPricingId, From, false, dataset.Id);
        }

        static CDataset Dataset(string name)
        {
            CDataset dataset = new CDataset(); dataset.Name = name; dataset.Save();
            return dataset;
        }

        /// <summary>
        /// The link, saved, imports the days From to Till into the store and, paired with a market
        /// object by the manager, gives that object its price; the closes must be these.
        /// </summary>
        static void ImportAndCheck(CMarketDataImportLink link, CDataset dataset, double[] closes)
        {
            link.Save();
            CMarketDataImportBlock block = new CMarketDataImportBlock();
            block.Name = link.Name + " block";
            block.Links.Add(link);
            block.Save();

            // Yahoo gives the newest day first.
            List<CMarketObject> imported = block.Import(From, Till, dataset).OrderBy(mo => mo.Key.Date).ToList();
            Assert.Equal(closes.Length, imported.Count);
            CMarketData md = new CMarketData();
            foreach (CMarketObject mo in imported)
                md.Add(mo);
            App.Db.MarketService.Add(md);

            for (int i = 0; i < closes.Length; i++)
            {
                CMarketObjectKey key = imported[i].Key;
                Assert.Equal(From.AddDays(i), key.Date);
                Assert.Equal(closes[i], App.Db.MarketService.GetMarketObject(key).Middle, 6);
            }

            CMarketData one = new CMarketData();
            CMarketObject target = CMarketDataManager.Instance.GetTypeInfo(imported[2].Key.MarketObjectType).CreateMarketObject(imported[2].Key, 0);
            one.Add(target);
            ICollection pairs = CMarketDataImportManager.Instance.GetMarketObjectImportLinks(one);
            CMarketObjectImportLink pair = pairs.Cast<CMarketObjectImportLink>().Single();
            Assert.Same(link, pair.ImportLink);
            pair.ImportLink.Import(pair.MarketObject);
            Assert.Equal(closes[2], target.Middle, 6);
        }

        [Fact]
        public void FinamLinkImportsPrices()
        {
            CDataset dataset = Dataset("Finam-T");
            CMarketDataImportFinamLink link = new CMarketDataImportFinamLink();
            link.MarketUniversalKey = new CMarketUniversalKey(StockKey("SBER-T", "RUB", dataset));
            link.MarketSection = "1";
            link.Contract = "SBER";
            ImportAndCheck(link, dataset, new double[] { 52.16, 51.80, 52.09, 51.42, 51.66 });

            // A query built from section, contract, periodicity and dates asks for the link's rows.
            CWebQuery own = link.GetQuery(From, Till);
            CFinamWebQuery query = new CFinamWebQuery("1", "SBER", "Day", From, Till);
            own.Proxy = query.Proxy = CMarketDataImportManager.Instance.WebProxy;
            Assert.Equal(own.Download(), query.Download());
        }

        [Fact]
        public void YahooLinkImportsPrices()
        {
            CDataset dataset = Dataset("Yahoo-T");
            CMarketDataImportYahooLink link = new CMarketDataImportYahooLink();
            link.MarketUniversalKey = new CMarketUniversalKey(StockKey("MSFT", "USD", dataset));
            Assert.Equal("MSFT", link.Quote);
            ImportAndCheck(link, dataset, new double[] { 23.47, 22.84, 22.82, 22.77, 23.04 });
        }

        [Fact]
        public void RtsLinkImportsFuturesPrices()
        {
            CDataset dataset = Dataset("Rts-T");
            CFuturesContract contract = new CFuturesContract();
            contract.LongExchangeCode = "LKOH-12.09";
            contract.BaseAsset = TestData.Currency("RUB");
            contract.SettlementCurrency = TestData.Currency("RUB");
            contract.Save();
            App.Db.LoadCaches(new OperationProgress.COperationProgress());
            CMarketDataImportRtsLink link = new CMarketDataImportRtsLink();
            CMarketUniversalKey key = new CMarketUniversalKey();
            key.MarketObjectType = enmMarketObjectType.FuturesPrice;
            key.FirstKey = contract;
            key.Date = From;
            key.Dataset = dataset;
            link.MarketUniversalKey = key;
            Assert.Equal("LKOH-12.09", link.Ticker);
            Assert.Same(contract, ((CFuturesPriceKey)link.MarketUniversalKey.MarketObjectKey).FuturesContract);
            ImportAndCheck(link, dataset, new double[] { 1599.16, 1636.52, 1654.88, 1638.55, 1629.45 });

            // The index page of the day shows the close "1654.88".
            CCustomQuery page = new CCustomQuery("http://www.rts.ru/ru/index/LKOH-12.09.html?date=20090603");
            page.Proxy = CMarketDataImportManager.Instance.WebProxy;
            Assert.Equal(1654.88, new CRtsIndexPageParser().Parse(page.Download()));
        }

        [Fact]
        public void RbcLinkImportsPricesOfATickerFromItsList()
        {
            CDataset dataset = Dataset("Rbc-T");
            CMarketDataImportRbcLink link = new CMarketDataImportRbcLink();
            Assert.Equal("forex.9", link.SourceValue);
            List<CDropDownListItem> tickers = CRbcWebSupport.GetTickers(link.Source, link.Proxy);
            link.MarketUniversalKey = new CMarketUniversalKey(StockKey("GAZP-T", "RUB", dataset));
            link.Ticker = tickers.Single(t => t.Value == "GAZP");
            ImportAndCheck(link, dataset, new double[] { 183.12, 180.72, 178.56, 180.76, 184.67 });
        }

        /// <summary>
        /// An RBC link without a ticker and a block without a name are refused with their rule's
        /// message; with them given, both pass.
        /// </summary>
        [Fact]
        public void LinkWithoutTickerAndBlockWithoutNameAreRefused()
        {
            CMarketDataImportRbcLink link = new CMarketDataImportRbcLink();
            Assert.True(link.IsValid);
            link.Ticker = new CDropDownListItem("", "");
            DraroVel.Validation.CValidationResult refused = link.Validate().InvalidResults.Cast<DraroVel.Validation.CValidationResult>().Single();
            Assert.Equal("TickerValue != ", refused.Сonstraint.Description);

            CMarketDataImportBlock block = new CMarketDataImportBlock();
            refused = block.Validate().InvalidResults.Cast<DraroVel.Validation.CValidationResult>().Single();
            Assert.Equal("Name != ", refused.Сonstraint.Description);
            block.Name = "RBC block";
            Assert.True(block.IsValid);
        }

        /// <summary>
        /// A ticker the server doesn't know: the import fails with the site's 404 and stores
        /// nothing; the RBC ticker list of an unknown source shows the code's own message.
        /// </summary>
        [Fact]
        public void UnknownTickerEndsInTheErrorMessage()
        {
            CDataset dataset = Dataset("Unknown-T");
            CMarketDataImportYahooLink link = new CMarketDataImportYahooLink();
            link.MarketUniversalKey = new CMarketUniversalKey(StockKey("NOSUCH", "USD", dataset));
            WebException x = Assert.Throws<WebException>(() => link.Import(From, Till, dataset));
            Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)x.Response).StatusCode);

            string shown = null;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    timer.Stop();
                    shown = AllText(f);
                    f.Close();
                }
            };
            timer.Start();
            List<CDropDownListItem> none = CRbcWebSupport.GetTickers(new CDropDownListItem("No such source", "nosuch.0"), CMarketDataImportManager.Instance.WebProxy);
            timer.Dispose();
            Assert.Empty(none);
            Assert.Contains(CRbcWebSupport.ErrorMessage, shown);
        }

        static string AllText(Control c)
        {
            string s = c.Text;
            foreach (Control child in c.Controls)
                s += "\n" + AllText(child);
            return s;
        }
    }
}
