using System;
using System.Collections;
using System.Collections.Generic;
using DbCollection;
using DbObjects;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Xunit;

namespace Raldevel.Tests
{
    /// <summary>
    /// Runs a reader in a new application domain: the XPO stand-in keeps one store per file per
    /// domain, so the new domain opens the store again from its file.
    /// </summary>
    public static class ReopenedStore
    {
        public static string Run<T>(Func<T, string> read) where T : MarshalByRefObject
        {
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            setup.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            AppDomain domain = AppDomain.CreateDomain("Reopened store", null, setup);
            try
            {
                T reader = (T)domain.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName);
                return read(reader);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }
    }

    /// <summary>Reads a stock and a dictionary cluster in a new session, through the project's collections.</summary>
    public class StockReader : MarshalByRefObject
    {
        public string Read(int stockId, string stockName, string cluster)
        {
            Session session = CDatabaseXpo.Instance.NewSession;
            CDataCollectionXpo stocks = new CDataCollectionXpo(typeof(CStock), session);
            CStock byKey = (CStock)stocks.GetObject(stockId);
            IList byCriteria = stocks.GetList(new GroupOperator(GroupOperatorType.And, new BinaryOperator("Name", stockName), new BinaryOperator("ObjectId", stockId)));
            List<string> dividends = new List<string>();
            foreach (CDividend d in byKey.Dividends)
                dividends.Add(d.Date.ToString("yyyy-MM-dd") + "=" + d.Quantity + (d.Stock == byKey ? "" : "(no owner)"));
            dividends.Sort();
            CDataCollectionXpo allDividends = new CDataCollectionXpo(typeof(CDividend), session);
            int stored = allDividends.GetList(new BinaryOperator("PersistentStock", byKey)).Count;
            List<string> values = new List<string>();
            foreach (KeyValuePair<string, string> p in CDataDictionaryXpo.Instance.LoadCluster(cluster))
                values.Add(p.Key + "=" + p.Value);
            values.Sort();
            return byKey.Name + "|" + (byKey.Session == session) + "|" + byCriteria.Count + "|" + string.Join(",", dividends) + "|" + stored
                + "|" + string.Join(",", values);
        }
    }

    /// <summary>Saved by the data dictionary: a list left null by the constructor.</summary>
    public class StoredList : IPersistentInfo
    {
        public ArrayList Items { get; set; }
        public string[] PropertiesToSave { get { return new[] { "Items" }; } }
    }

    public class StoredValue<T> : IPersistentInfo
    {
        public T Value { get; set; }
        public string[] PropertiesToSave { get { return new[] { "Value" }; } }
    }

    [Collection("Store")]
    public class StoreTests
    {
        [Fact]
        public void StockAndDictionaryClusterAreReadBackInNewSessionAndAfterReopen()
        {
            string name = "Store stock " + Guid.NewGuid().ToString("N").Substring(0, 8);
            CDataCollectionXpo stocks = new CDataCollectionXpo(typeof(CStock));
            CStock stock = new CStock();
            stock.Name = name;
            stock.AddDividend(new CDividend(new DateTime(2024, 6, 1), 1.5));
            stock.AddDividend(new CDividend(new DateTime(2024, 12, 2), 2.25));
            stocks.Add(stock);
            Assert.NotEqual(0, stock.ObjectId);

            Dictionary<string, string> values = new Dictionary<string, string>();
            values["Colour"] = "Blue";
            values["Size"] = "3";
            CDataDictionaryXpo.Instance.SaveCluster(name, values);

            string expected = name + "|True|1|2024-06-01=1.5,2024-12-02=2.25|2|Colour=Blue,Size=3";
            Assert.Equal(expected, new StockReader().Read(stock.ObjectId, name, name));
            Assert.Equal(expected, ReopenedStore.Run<StockReader>(r => r.Read(stock.ObjectId, name, name)));

            // An object's list that is null until it is loaded gets its stored elements back, generic ones too.
            CDataDictionaryXpo.Instance.SaveObject(new StoredList { Items = new ArrayList { new StoredValue<int> { Value = 5 } } });
            StoredList loaded = new StoredList();
            CDataDictionaryXpo.Instance.LoadObject(loaded);
            Assert.Equal(5, ((StoredValue<int>)Assert.Single(loaded.Items)).Value);
        }

        [Fact]
        public void RemovedDividendAndDroppedClusterValueAreDeletedFromTheStore()
        {
            string name = "Store stock " + Guid.NewGuid().ToString("N").Substring(0, 8);
            CDataCollectionXpo stocks = new CDataCollectionXpo(typeof(CStock));
            CStock stock = new CStock();
            stock.Name = name;
            CDividend first = new CDividend(new DateTime(2024, 6, 1), 1.5);
            stock.AddDividend(first);
            stock.AddDividend(new CDividend(new DateTime(2024, 12, 2), 2.25));
            stocks.Add(stock);

            // A dividend removed from its stock is deleted when the stock is saved.
            stock.RemoveDividend(first);
            stocks.Update(stock);

            Dictionary<string, string> values = new Dictionary<string, string>();
            values["Colour"] = "Blue";
            values["Size"] = "3";
            CDataDictionaryXpo.Instance.SaveCluster(name, values);
            values.Remove("Size");
            values["Colour"] = "Red";
            CDataDictionaryXpo.Instance.SaveCluster(name, values);

            Assert.Equal(name + "|True|1|2024-12-02=2.25|1|Colour=Red",
                ReopenedStore.Run<StockReader>(r => r.Read(stock.ObjectId, name, name)));

            CDataDictionaryXpo.Instance.DeleteCluster(name);
            Assert.Empty(CDataDictionaryXpo.Instance.LoadCluster(name));
        }

        [Fact]
        public void DeletedStockTakesItsDividendsAndAFailedTransactionSavesNothing()
        {
            string name = "Store stock " + Guid.NewGuid().ToString("N").Substring(0, 8);
            CDataCollectionXpo stocks = new CDataCollectionXpo(typeof(CStock));
            CStock stock = new CStock();
            stock.Name = name;
            stock.AddDividend(new CDividend(new DateTime(2024, 6, 1), 1.5));
            stocks.Add(stock);
            int id = stock.ObjectId;
            stocks.Remove(stock);

            CDataCollectionXpo fresh = new CDataCollectionXpo(typeof(CStock), CDatabaseXpo.Instance.NewSession);
            Assert.Null(fresh.GetObject(id));
            CDataCollectionXpo dividends = new CDataCollectionXpo(typeof(CDividend), CDatabaseXpo.Instance.NewSession);
            foreach (CDividend d in dividends)
                Assert.NotEqual(id, d.PersistentStock == null ? 0 : d.PersistentStock.ObjectId);

            // Work run by the database in a transaction is rolled back when it fails.
            Session session = CDatabaseXpo.Instance.NewSession;
            CStock lost = new CStock(session);
            lost.Name = name + " lost";
            Assert.ThrowsAny<Exception>(() => CDatabaseXpo.Instance.RunTransaction(session, new DraroVel.CMethod(new Failing(lost), "Run")));
            Assert.Empty(new CDataCollectionXpo(typeof(CStock), CDatabaseXpo.Instance.NewSession).GetList(new BinaryOperator("Name", name + " lost")));
        }

        public class Failing
        {
            readonly CStock Stock_;
            public Failing(CStock stock) { Stock_ = stock; }
            public void Run()
            {
                Stock_.Session.Save(Stock_);
                throw new InvalidOperationException("fails after the save");
            }
        }
    }
}
