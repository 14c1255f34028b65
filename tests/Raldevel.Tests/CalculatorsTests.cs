using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Calculators;
using DraroVel.Validation;
using Xunit;

namespace Raldevel.Tests
{
    [Collection("Store")]
    public class CalculatorsTests
    {
        /// <summary>
        /// The calculators registered by the program's own CMain.BeforeRun, with the main window of the program.
        /// </summary>
        private static frmCalculatorsGui MainForm()
        {
            CCalculatorsGui gui = CCalculatorsGui.Instance;
            if (gui.Calculators.Count == 0)
                typeof(OptionsCalculators.CMain).GetMethod("BeforeRun", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            DraroVel.CGui.MainMdiForm = gui.MainForm;
            return gui.MainForm;
        }

        private static void SetInputs(CCalculatorOptionBase c)
        {
            c.Price = 100;
            c.Strike = 100;
            c.Rate = 0.05;
            c.Volatility = 0.2;
            c.YearsToExpiry = 1;
        }

        [Fact]
        public void MainWindowListsTheCalculatorsAndVanillaOpensFromItsMenuAndPricesBlackScholes()
        {
            frmCalculatorsGui main = MainForm();
            main.Show();
            ToolStripMenuItem menu = main.MainMenuStrip.Items.OfType<ToolStripMenuItem>().First(i => i.Text == "Calculators");
            Assert.Equal(new[] { "Vanilla Option", "Binary Option", "Asian Option", "Barrier Option", "Lookback Option" },
                menu.DropDownItems.OfType<ToolStripMenuItem>().Select(i => i.Text));
            menu.DropDownItems[0].PerformClick();
            frmCalculator form = (frmCalculator)main.ActiveMdiChild;
            CCalculatorOptionBase c = (CCalculatorOptionBase)form.Calculator;
            SetInputs(c);
            double t = c.YearsToExpiry;
            double d1 = (Math.Log(1) + (0.05 + 0.02) * t) / (0.2 * Math.Sqrt(t));
            double call = 100 * TestData.NormalCdf(d1) - 100 * Math.Exp(-0.05 * t) * TestData.NormalCdf(d1 - 0.2 * Math.Sqrt(t));
            Assert.Equal(call, c.MV, 2);
            Assert.Equal(TestData.NormalCdf(d1), c.Delta, 3);
            c.IsCall = false;
            Assert.Equal(call - 100 + 100 * Math.Exp(-0.05 * t), c.MV, 2);
            form.Close();
        }

        [Fact]
        public void BinaryPricesCashOrNothingAndRefusesWrongInputs()
        {
            CCalculatorBinaryOption c = (CCalculatorBinaryOption)MainForm().OpenCalculator("Binary Option").Calculator;
            SetInputs(c);
            double t = c.YearsToExpiry;
            double d2 = (0.05 - 0.02) * t / (0.2 * Math.Sqrt(t));
            Assert.Equal(Math.Exp(-0.05 * t) * TestData.NormalCdf(d2), c.MV, 3);

            Assert.Throws<UserException>(() => c.Price = -1);
            Assert.Equal(100, c.Price);
            Assert.Throws<UserException>(() => c.DateExpiry = c.DateCurrent.AddDays(-1));
            Assert.Equal(1, c.YearsToExpiry, 6);

            // Ten options in the money: the time value is their value less ten cash flows.
            c.Price = 110;
            c.Quantity = 10;
            Assert.Equal(c.MV - 10, c.TimeValue, 6);
        }

        [Fact]
        public void BarrierKnockOutFarAwayPricesLikeTheVanillaByMonteCarlo()
        {
            CCalculatorBarrierOption c = (CCalculatorBarrierOption)MainForm().OpenCalculator("Barrier Option").Calculator;
            Assert.True(c.IsAsynchronous);
            c.Settings.MaxIterationsNumber = 20000;
            c.Settings.IterationsNumberStep = 5000;
            SetInputs(c);
            c.KnockType = global::Trades.CTradeBarrierOption.enmKnockType.KnockOut;
            c.Barrier = 1000000;
            ManualResetEvent done = new ManualResetEvent(false);
            c.CalculationFinished += delegate { done.Set(); };
            c.Calculate();
            Assert.True(done.WaitOne(60000));
            Assert.InRange(c.MV, 9.5, 11.5);
        }

        [Fact]
        public void MonitoringDatesAreAddedRemovedAndClearedFromTheMenu()
        {
            CCalculatorLookbackOption c = (CCalculatorLookbackOption)MainForm().OpenCalculator("Lookback Option").Calculator;
            int count = c.MonitoringDates.Count;
            Assert.True(count > 1);
            c.RemoveMonitoringDate(c.MonitoringDates[count - 1]);
            c.Menu.Find(p => p.First == "Add Monitoring Date").Second(null, EventArgs.Empty);
            Assert.Equal(count, c.MonitoringDates.Count);
            Assert.Contains(c.DateExpiry.Date, c.MonitoringDates);
            Assert.Throws<UserException>(() => c.AddMonitoringDate(c.DateExpiry.AddDays(1)));
            c.Menu.Find(p => p.First == "Remove Monitoring Date").Second("Monitoring Date 1", EventArgs.Empty);
            Assert.Equal(count - 1, c.MonitoringDates.Count);
        }

        [Fact]
        public void SettingsAreAppliedToNewCalculatorsAndReadBackFromTheStore()
        {
            frmCalculatorsGui main = MainForm();
            double old = CCalculatorsSettings.Instance.DefaultPrice;
            try
            {
                CCalculatorsSettings.Instance.DefaultPrice = 123;
                CCalculatorsSettings.Instance.SaveSettings();
                Assert.Equal(123, main.OpenCalculator("Asian Option").Calculator.Price);

                CCalculatorsSettings copy = (CCalculatorsSettings)CCalculatorsSettings.Instance.Clone();
                copy.DefaultPrice = 1;
                copy.LoadSettings();
                Assert.Equal(123, copy.DefaultPrice);
            }
            finally
            {
                CCalculatorsSettings.Instance.DefaultPrice = old;
                CCalculatorsSettings.Instance.SaveSettings();
            }
        }
    }
}
