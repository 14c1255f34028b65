using System;
using System.Diagnostics;
using System.Threading;
using DbObjects;
using ExcelLink;
using Raldevel.MarketData;
using Xunit;

namespace Raldevel.Tests
{
    [Collection("Store")]
    public class ExcelLinkTests : IDisposable
    {
        private readonly Excel.Workbook Book;
        private readonly Excel.Worksheet Sheet;

        /// <summary>
        /// A running Excel with one workbook (Book1, Sheet1..Sheet3), connected as a caller does.
        /// </summary>
        public ExcelLinkTests()
        {
            Excel.Application excel = new Excel.Application();
            Book = excel.Workbooks.Add();
            Sheet = (Excel.Worksheet)Book.Worksheets["Sheet1"];
            CExcelLink.ConnectToExcel();
        }

        public void Dispose()
        {
            CExcelLink.DisposeAll();
            CExcelHelper.Disconnect();
        }

        private object Cell(string address)
        {
            return Sheet.get_Range(address, Type.Missing).Value;
        }

        private void SetCell(string address, object value)
        {
            Sheet.get_Range(address, Type.Missing).Value = value;
        }

        /// <summary>
        /// ValueChanged and ConnectionChanged reach the market object on other threads: wait for their effect.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 5000)
                Thread.Sleep(20);
            Assert.True(condition());
        }

        [Fact]
        public void MarketObjectFollowsItsCellsUntilTheWorkbookCloses()
        {
            CExcelLink link = new CExcelLink("[Book1]Sheet1!B2");
            link.Value = 99.5;
            Assert.Equal(99.5, Cell("B2"));

            CMarketObjectExcelLink marketLink = new CMarketObjectExcelLink();
            marketLink.ExcelLink = link;
            Assert.Equal(CMarketObjectExcelLink.Connected, marketLink.ConnectionStatus);
            Assert.Equal(99.5, marketLink.MarketObject.Bid);
            Assert.Equal(99.5, marketLink.MarketObject.Ask);

            SetCell("B2", 101.25);
            WaitFor(() => marketLink.MarketObject.Bid == 101.25);
            Assert.Equal(101.25, marketLink.MarketObject.Ask);

            CExcelLink active = new CExcelLink("Sheet1!C2");
            Book.Close();
            Assert.False(link.IsConnected);
            WaitFor(() => marketLink.ConnectionStatus == CMarketObjectExcelLink.CanNotConnecteTo);
            Assert.Equal(CMarketObjectExcelLink.NotConnected, marketLink.Status);
            link.AutoReconnect = false;
            Assert.Throws<ExcelLinkException>(() => link.Value = 1);
            // A link to the active workbook reconnects on its next write, to the workbook open now.
            Excel.Worksheet sheet = (Excel.Worksheet)Book.Application.Workbooks.Add().Worksheets["Sheet1"];
            active.Value = 3.5;
            Assert.Equal(3.5, sheet.get_Range("C2", Type.Missing).Value);
        }

        [Fact]
        public void RangesOfOtherShapesOrTextAreRefused()
        {
            CMarketObjectExcelLink threeCells = new CMarketObjectExcelLink();
            threeCells.ExcelLink = new CExcelLink("Sheet1!C3:E3");
            Assert.Equal("The range must have from 1 to 2 columns.", threeCells.ConnectionStatus);

            SetCell("F3", "n/a");
            CMarketObjectExcelLink text = new CMarketObjectExcelLink();
            text.ExcelLink = new CExcelLink("F3");
            Assert.Equal("One of the cells is not a number.", text.ConnectionStatus);
            Assert.True(double.IsNaN(text.MarketObject.Bid));
        }

        [Fact]
        public void LinkingFailsForAWorkbookOrSheetThatIsNotOpen()
        {
            Assert.Throws<ExcelLinkException>(() => new CExcelLink("[Book9]Sheet1!A1"));
            Assert.Throws<ExcelLinkException>(() => new CExcelLink("Sheet7!A1"));
            CExcelLink later = new CExcelLink("[Book1]Sheet2!A1", false);
            Assert.False(later.IsConnected);
            // A copy of a link not yet connected keeps its address and its workbook file's extension.
            Assert.Equal("[Book1]Sheet2!A1", ((CExcelLink)later.Clone()).AddressForRange);
            CExcelLink xlsx = new CExcelLink("", "Book1", "Sheet2", "E5", false);
            xlsx.WorkbookFileName = "Book1.xlsx";
            Assert.Equal("Book1.xlsx", ((CExcelLink)xlsx.Clone()).WorkbookFileName);
            later.Connect();
            Assert.True(later.IsConnected);
            CExcelHelper.Disconnect();
            Assert.Throws<ExcelLinkException>(() => new CExcelLink("A1"));
        }
        [Fact]
        public void PersistentLinkIsSavedAndBindsTheStoredMarketObjectAgain()
        {
            App.Db.LoadCaches(new OperationProgress.COperationProgress());
            CCurrency usd = new CCurrency(); usd.Name = "USD-XL"; usd.Save();
            CStock stock = new CStock(); stock.Name = "STOCK-XL"; stock.CurrencyPricing = usd; stock.Save();
            CDataset dataset = new CDataset(); dataset.Name = "Dataset-XL"; dataset.Save();
            App.Db.LoadCaches(new OperationProgress.COperationProgress());
            CMarketObjectKey key = new CMarketObjectKey(enmMarketObjectType.Price, stock.Id, usd.Id, DateTime.Today, true, dataset.Id);
            CMarketData md = new CMarketData();
            md.Add(new CMarketObject(key, 50.0));
            App.Db.MarketService.Add(md);

            CMarketObjectExcelLink bound = new CMarketObjectExcelLink(App.Db.MarketService.GetMarketObject(key));
            bound.ExcelLink = new CExcelLink("", "Book1", "Sheet2", "E5", false);
            new CPersistentMarketObjectExcelLink(bound).Save();
            bound.Dispose();

            CPersistentMarketObjectExcelLink saved = null;
            foreach (CPersistentMarketObjectExcelLink l in new DevExpress.Xpo.XPCollection(new DevExpress.Xpo.Session(), typeof(CPersistentMarketObjectExcelLink)))
                if (l.AddressA1 == "E5")
                    saved = l;
            Assert.Equal("Sheet2", saved.WorksheetName);
            CMarketObjectExcelLink again = saved.MarketObjectExcelLink;
            Assert.Equal(stock.Id, again.MarketObject.Key.Asset.Id);
            Assert.Equal(50.0, again.MarketObject.Bid);
            Assert.False(again.ExcelLink.IsConnected);

            ((Excel.Worksheet)Book.Worksheets["Sheet2"]).get_Range("E5", Type.Missing).Value = 52.0;
            again.ExcelLink.Connect();
            WaitFor(() => again.MarketObject.Bid == 52.0);
            Assert.Equal(CMarketObjectExcelLink.Connected, again.ConnectionStatus);
        }
    }
}
