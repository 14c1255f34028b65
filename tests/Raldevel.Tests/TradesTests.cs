using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Charting3D;
using DbObjects;
using DraroVel;
using DraroVel.Validation;
using Log;
using Raldevel.Curves;
using Raldevel.MarketData;
using Raldevel.Trades;
using Xunit;

namespace Raldevel.Tests
{
    [Collection("Store")]
    public class TradesTests
    {
        const double Spot = 100, Rate = 0.05, Vol = 0.2;

        static Control Find(Control parent, string name)
        {
            foreach (Control c in parent.Controls)
            {
                if (c.Name == name)
                    return c;
                Control found = Find(c, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Types the text into the named field of the form and leaves the field, as a user does.
        /// </summary>
        static void Type(Form form, string name, string text)
        {
            Control c = Find(form, name);
            c.Text = text;
            typeof(Control).GetMethod("OnValidating", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(c, new object[] { new CancelEventArgs() });
            Application.DoEvents();
        }

        /// <summary>
        /// A stock priced in USD with today's price, USD rate and volatility in the store.
        /// </summary>
        static CStock StockWithMarketData(string name, out CCurrency usd, out CDataset dataset)
        {
            usd = TestData.Currency("USD");
            CStock stock = new CStock(); stock.Name = name; stock.CurrencyPricing = usd; stock.Save();
            dataset = new CDataset(); dataset.Name = name; dataset.Save();
            App.Db.LoadCaches(new OperationProgress.COperationProgress());
            DateTime day = DateTime.Today;
            CMarketData md = new CMarketData();
            md.Add(new CMarketObject(new CMarketObjectKey(enmMarketObjectType.Price, stock.Id, usd.Id, day, false, dataset.Id), Spot));
            md.Add(new CPercent(new CMarketObjectKey(enmMarketObjectType.Percent, usd.Id, 0, day, false, dataset.Id), Rate));
            md.Add(new CVolatility(new CMarketObjectKey(enmMarketObjectType.Volatility, stock.Id, usd.Id, day, false, dataset.Id), Vol));
            App.Db.MarketService.Add(md);
            return stock;
        }

        /// <summary>
        /// A new trade of the named type with the stock as its asset, from the trades manager.
        /// </summary>
        static CTrade NewTrade(string typeName, CStock stock)
        {
            CAsset oldAsset = CDefaultValues.Instance.DefaultAsset;
            CDefaultValues.Instance.DefaultAsset = stock;
            try
            {
                return CTradesManager.Instance.GetTypeInfo(typeName).CreateTrade();
            }
            finally
            {
                CDefaultValues.Instance.DefaultAsset = oldAsset;
            }
        }

        static CTrade ReadBack(int id)
        {
            foreach (CTrade t in App.Db.TradesService.GetReadOnlyTrades(new CQueryTrade()))
                if (t.Id == id)
                    return t;
            return null;
        }

        [Fact]
        public void ExoticTradesAreEnteredInTheirFormsSavedReadBackAndValued()
        {
            CCurrency usd; CDataset dataset;
            CStock stock = StockWithMarketData("STOCK-TRADES", out usd, out dataset);
            App.ApplicationSettings.CalculationSettings.PathDependentOptionsMonteCarloIterationsNumber = 20000;
            string[] names = { "Barrier Option", "Binary Option", "Lookback Option", "Asian Option" };
            Type[] forms = { typeof(global::Trades.frmTradeBarrierOption), typeof(global::Trades.frmTradeBinaryOption),
                typeof(global::Trades.frmTradeLookbackOption), typeof(global::Trades.frmTradeAsianOption) };
            CTradeCalculatorBase[] calculators = { global::Trades.CTradeBarrierOptionMvCalculator.Instance, global::Trades.CTradeBinaryOptionMvCalculator.Instance,
                global::Trades.CTradeLookbackOptionMvCalculator.Instance, global::Trades.CTradeAsianOptionMvCalculator.Instance };

            for (int i = 0; i < names.Length; i++)
            {
                CTradeOption trade = (CTradeOption)NewTrade(names[i], stock);
                Assert.Equal(enmTradesStatuses.Undefined, trade.TradeStatus);

                // Entered in its form: strike, quantity (cash flow for the binary), knock-out barrier.
                Form form = CTradesManager.Instance.CreateForm(trade);
                Assert.IsType(forms[i], form);
                form.Show();
                Application.DoEvents();
                Type(form, "txtStrike", "100");
                Type(form, names[i] == "Binary Option" ? "txtCashFlow" : "txtQuantity", "3");
                if (names[i] == "Barrier Option")
                {
                    ((DevExpress.XtraEditors.ComboBoxEdit)Find(form, "cmbIsKnockIn")).SelectedIndex = 1;
                    Type(form, "txtBarrier", "130");
                    Type(form, "txtRebate", "0");
                }
                ((Button)Find(form, "btnSave")).PerformClick();
                Application.DoEvents();
                form.Close();
                Assert.Equal(enmTradesStatuses.Saved, trade.TradeStatus);

                // Read back from the store in the read-only session.
                CTradeOption back = (CTradeOption)ReadBack(trade.Id);
                Assert.NotSame(trade, back);
                Assert.IsType(trade.GetType(), back);
                Assert.Equal(100, back.StrikeContract);
                Assert.Equal(3, back.Quantity);
                Assert.Equal(stock.Id, back.Asset.Id);
                Assert.Equal(enmTradesStatuses.Saved, back.TradeStatus);
                if (back is global::Trades.CTradeBarrierOption)
                {
                    Assert.False(((global::Trades.CTradeBarrierOption)back).IsKnockIn);
                    Assert.Equal(130, ((global::Trades.CTradeBarrierOption)back).Barrier);
                }

                // Valued by its own calculator, and by the trade calculator that portfolios use.
                CMarketArgumentsValues args = new CMarketArgumentsValues(DateTime.Today, false, dataset, usd, null, COperationLogSimple.Empty);
                args.MarketData = App.Db.MarketService.GetMarketData(calculators[i].GetMarketDataNeeded(back, null, args));
                double mv = (double)calculators[i].Calculate(back, args) / 3;
                double viaPortfolio = (double)CTradeMvCalculator.Instance.Calculate(back, args) / 3;
                // and turned into positions by the creator registered for its type (the next day:
                // a saved trade is dated with the time of its saving).
                Assert.NotEmpty(CTradePositionsCreatorMain.Instance.CreatePositions(back, new CMarketArgumentsValues(DateTime.Today.AddDays(1), false, dataset, usd, null, COperationLogSimple.Empty)));

                double t = CCalculationsDateTime.Instance.GetYearsPeriod(DateTime.Today, back.DateExpiry);
                double d1 = (Math.Log(Spot / 100) + (Rate + Vol * Vol / 2) * t) / (Vol * Math.Sqrt(t));
                double d2 = d1 - Vol * Math.Sqrt(t);
                double vanilla = Spot * TestData.NormalCdf(d1) - 100 * Math.Exp(-Rate * t) * TestData.NormalCdf(d2);
                switch (names[i])
                {
                    case "Binary Option":
                        Assert.Equal(Math.Exp(-Rate * t) * TestData.NormalCdf(d2), mv, 4);
                        Assert.Equal(mv, viaPortfolio, 10);
                        break;
                    case "Barrier Option":
                        // Up-and-out at 130: worth less than the vanilla call, yet not nothing.
                        Assert.InRange(mv, 0.3 * vanilla, 0.95 * vanilla);
                        Assert.InRange(viaPortfolio, 0.3 * vanilla, 0.95 * vanilla);
                        break;
                    case "Lookback Option":
                        // Fixed strike on the highest fixing: worth more than the vanilla call.
                        Assert.InRange(mv, 1.1 * vanilla, 2.5 * vanilla);
                        Assert.InRange(viaPortfolio, 1.1 * vanilla, 2.5 * vanilla);
                        break;
                    case "Asian Option":
                        // Arithmetic average price: about the vanilla call on a third of the variance.
                        Assert.InRange(mv, 0.4 * vanilla, 0.7 * vanilla);
                        Assert.InRange(viaPortfolio, 0.4 * vanilla, 0.7 * vanilla);
                        break;
                }
            }
        }

        [Fact]
        public void OperationTheTradeStatusDoesNotAllowIsRefused()
        {
            CCurrency usd; CDataset dataset;
            CStock stock = StockWithMarketData("STOCK-RIGHTS", out usd, out dataset);
            CTrade trade = NewTrade("Asian Option", stock);
            CTradesService service = App.Db.TradesService;
            service.Save(trade);

            // A saved trade: Cancel is allowed, Undo and Draft are not, in the form as in the service.
            Form form = CTradesManager.Instance.CreateForm(trade);
            form.Show();
            Application.DoEvents();
            Assert.True(Find(form, "btnCancelTrade").Enabled);
            Assert.False(Find(form, "btnUndo").Enabled);
            Assert.False(Find(form, "btnDraft").Enabled);
            form.Close();
            Assert.Throws<UserException>(() => service.UndoCancel(trade));
            Assert.Throws<UserException>(() => service.Draft(trade));
            Assert.Equal(enmTradesStatuses.Saved, trade.TradeStatus);

            // A European path-dependent option is exercised only on its expiry date.
            string why = "";
            Assert.False(CTradeOperationsRights.Instance.CanPerformOperation(trade, enmTradesOperations.Exercise, ref why));
            Assert.Contains("expiry date", why);

            // Canceled: it can't be saved again until the cancel is undone.
            service.Cancel(trade);
            Assert.Throws<UserException>(() => service.Save(trade));
            Assert.Equal(enmTradesStatuses.Canceled, ReadBack(trade.Id).TradeStatus);
            service.UndoCancel(trade);
            Assert.Equal(enmTradesStatuses.Saved, ReadBack(trade.Id).TradeStatus);
        }

        [Fact]
        public void BinaryOptionPaysOnceAtTheStrikeAndItsGreeksFollowItsValue()
        {
            // At expiry a price on the strike pays neither the call nor the put, as the trade's own payoff.
            Assert.Equal(0, CCalculationsBinaryOption.CashOrNothingValue(true, 10, 0, 100, 100, Vol, Rate));
            Assert.Equal(0, CCalculationsBinaryOption.CashOrNothingValue(false, 10, 0, 100, 100, Vol, Rate));
            Assert.Equal(0, CCalculationsBinaryOption.IntrinsicValue(true, 100, 100, 10) + CCalculationsBinaryOption.IntrinsicValue(false, 100, 100, 10));
            // A price within 1 % of the strike is at the money.
            COptionCalculator calculator = new COptionCalculator();
            calculator.Price = 100.5;
            Assert.Equal(enmMoneynessStatus.AtTheMoney, calculator.MoneynessStatus);

            // A binary trade on a volatility held only as a surface and a rate curve: its delta is the slope of its value.
            CCurrency usd; CDataset dataset;
            CStock stock = StockWithMarketData("STOCK-BINARY-GREEKS", out usd, out dataset);
            global::Trades.CTradeBinaryOption trade = (global::Trades.CTradeBinaryOption)NewTrade("Binary Option", stock);
            trade.Strike = 100; trade.CashFlow = 10; trade.DateExpiry = DateTime.Today.AddDays(180);
            Func<double, CMarketArgumentsValues> market = spot =>
            {
                CMarketData md = new CMarketData();
                md.Add(new CMarketObject(new CMarketObjectKey(enmMarketObjectType.Price, stock.Id, usd.Id, DateTime.Today, false, dataset.Id), spot));
                CYieldCurve curve = new CYieldCurve(true);
                curve.Points.Clear();
                curve.Points.Add(new CYieldCurvePoint(30, 0.03));
                curve.Points.Add(new CYieldCurvePoint(365, 0.06));
                md.Add(new CPercent(curve, -1, new CMarketObjectKey(enmMarketObjectType.Percent, usd.Id, 0, DateTime.Today, false, dataset.Id), 0.01, 0.01));
                CSurfaceGridData grid = new CSurfaceGridData();
                grid.SetSurfacePoints(new CSurfacePoint[] { new CSurfacePoint(30, 0.9, 0.25), new CSurfacePoint(30, 1.1, 0.25),
                    new CSurfacePoint(365, 0.9, 0.30), new CSurfacePoint(365, 1.1, 0.30) });
                CVolatility surface = new CVolatility(new CVolatilitySurface(grid), -1);
                surface.Key = new CMarketObjectKey(enmMarketObjectType.Volatility, stock.Id, usd.Id, DateTime.Today, false, dataset.Id);
                md.Add(surface);
                return new CMarketArgumentsValues(DateTime.Today, false, dataset, usd, md, COperationLogSimple.Empty);
            };
            CMarketArgumentsValues args = market(100);
            args.GreekVariable = CCalculations.Instance.CalculationsGreeks.CreateGreekVariable(enmGreeks.Delta, stock, DateTime.Today, false, dataset.Id, usd.Id);
            double up = (double)global::Trades.CTradeBinaryOptionMvCalculator.Instance.Calculate(trade, market(100.01));
            double down = (double)global::Trades.CTradeBinaryOptionMvCalculator.Instance.Calculate(trade, market(99.99));
            Assert.Equal((up - down) / 0.02, (double)global::Trades.CTradeBinaryOptionGreeksCalculator.Instance.Calculate(trade, args), 1e-5);
        }

        [Fact]
        public void ExoticTradeFormsMoveThePremiumDateWithTheTradeDateAndKeepThePremium()
        {
            CCurrency usd; CDataset dataset;
            CStock stock = StockWithMarketData("STOCK-FORMS", out usd, out dataset);
            stock.DaysToSpot = 2;
            DateTime tradeDate = DateTime.Today.AddDays(10);
            foreach (string name in new[] { "Barrier Option", "Lookback Option", "Asian Option", "Binary Option" })
            {
                CTradeOption trade = (CTradeOption)NewTrade(name, stock);
                trade.PremiumTotal = 500;
                Form form = CTradesManager.Instance.CreateForm(trade);
                form.Show();
                Application.DoEvents();
                CGui.LastException = null;
                Type(form, "txtDateTrade", tradeDate.ToShortDateString());
                form.Close();
                Assert.Null(CGui.LastException);
                Assert.Equal(500, trade.PremiumTotal, 6);
                // The binary keeps its premium date on its trade date.
                Assert.Equal(name == "Binary Option" ? trade.DateTrade.Date : tradeDate.AddDays(2), trade.DatePremium.Date);
            }
        }
    }
}
