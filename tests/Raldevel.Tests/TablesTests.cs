using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using DevExpress.XtraVerticalGrid;
using DraroVel.Table;
using Raldevel.MarketData;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using StructuredProducts;
using Xunit;

namespace Raldevel.Tests
{
    public class TablesTests
    {
        private static List<CPoint> Points()
        {
            return new List<CPoint> { new CPoint(1, 10), new CPoint(2, 10), new CPoint(3, 20) };
        }

        private static Control Find(Control parent, Func<Control, bool> match)
        {
            if (match(parent))
                return parent;
            foreach (Control child in parent.Controls)
            {
                Control found = Find(child, match);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// What a user does: select the cell, type, press Enter in the grid's editor.
        /// </summary>
        private static void Edit(C1FlexGrid fg, int row, string column, string text)
        {
            fg.Select(row, fg.Cols[column].Index);
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(fg, new object[] { new KeyPressEventArgs(text[0]) });
            TextBox editor = (TextBox)Find(fg, c => c is TextBox);
            editor.Text = text;
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(editor, new object[] { new KeyEventArgs(Keys.Enter) });
        }

        /// <summary>
        /// Accepts the Save As dialog that the export opens, once it shows.
        /// </summary>
        private static Timer AcceptSaveDialog(Form owner)
        {
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f != owner).ToList())
                {
                    Button save = (Button)Find(dialog, c => c is Button && c.Text.Replace("&", "") == "Save");
                    if (save != null)
                    {
                        timer.Stop();
                        save.PerformClick();
                    }
                }
            };
            timer.Start();
            return timer;
        }

        [Fact]
        public void CollectionIsShownEditedAndExported()
        {
            List<CPoint> points = Points();
            frmTable form = new frmTable(CTableFactory.Instance.CreateTable(null, points));
            form.Show();
            try
            {
                C1FlexGrid fg = form.fg;
                Assert.Equal(3, fg.Rows.Count - fg.Rows.Fixed);
                Assert.Equal("X", fg[0, 0]);
                Assert.Equal(20.0, fg[3, fg.Cols["Y"].Index]);

                Edit(fg, 1, "X", "7.5");
                Assert.Equal(7.5, points[0].X);
                Edit(fg, 3, "Y", "-4");
                Assert.Equal(-4, points[2].Y);

                string file = Path.Combine(Path.GetTempPath(), "RaldevelTablesTests-" + Guid.NewGuid().ToString("N") + ".xls");
                Timer timer = AcceptSaveDialog(form);
                CTableExcelExport.Instance.ExportToExcel(fg, file, "Points");
                timer.Dispose();
                using (FileStream stream = File.OpenRead(file))
                {
                    ISheet sheet = new HSSFWorkbook(stream).GetSheet("Points");
                    Assert.Equal("X", sheet.GetRow(0).GetCell(0).StringCellValue);
                    Assert.Equal("Y", sheet.GetRow(0).GetCell(1).StringCellValue);
                    Assert.Equal(7.5, sheet.GetRow(1).GetCell(0).NumericCellValue);
                    Assert.Equal(10, sheet.GetRow(1).GetCell(1).NumericCellValue);
                    Assert.Equal(-4, sheet.GetRow(3).GetCell(1).NumericCellValue);
                    Assert.Equal(3, sheet.LastRowNum);
                }
                File.Delete(file);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void ColumnsUncheckedInTheColumnsDialogAreHidden()
        {
            frmTable form = new frmTable(CTableFactory.Instance.CreateTable(null, Points()));
            form.Show();
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().ToList())
                {
                    CheckedListBox list = (CheckedListBox)Find(dialog, c => c is CheckedListBox);
                    if (list != null && list.Items.Contains("Y"))
                    {
                        timer.Stop();
                        list.SetItemChecked(list.Items.IndexOf("Y"), false);
                        ((Button)Find(dialog, c => c is Button && c.Text == "OK")).PerformClick();
                    }
                }
            };
            timer.Start();
            try
            {
                form.mnuColumns.PerformClick();
                Assert.False(form.fg.Cols["Y"].Visible);
                Assert.True(form.fg.Cols["X"].Visible);
            }
            finally
            {
                timer.Dispose();
                form.Close();
            }
        }

        [Fact]
        public void HierarchyColumnsGroupTheRowsUnderTheirValue()
        {
            List<CPoint> points = Points();
            points.Reverse();
            CTableCollection table = CTableFactory.Instance.CreateTable(null, points);
            table.HierarchyColumns = new[] { "Y" };
            table.RedrawAll();
            C1FlexGrid fg = table.Fg;
            // a node row before each group of equal Y, sorted, captioned with the value
            Assert.Equal(new[] { true, false, false, true, false },
                Enumerable.Range(fg.Rows.Fixed, fg.Rows.Count - fg.Rows.Fixed).Select(r => fg.Rows[r].IsNode).ToArray());
            Assert.Equal("10", fg[1, 0]);
            Assert.Equal("20", fg[4, 0]);
            Assert.Equal(new[] { 1.0, 2.0 }, table.GetChildRows(fg.Rows[1]).Select(r => (double)r["X"]).OrderBy(x => x).ToArray());

            // A market data table groups an added object under its Status, and keeps that grouping after the redraw.
            CMarketObject stored = new CMarketObject(new CMarketObjectKey(enmMarketObjectType.Price, 9301, 9302, DateTime.Today, false, 1), 10);
            CStateTableCollection states = new CStateTableCollection(new C1FlexGrid(), new CTableMap(typeof(CMarketObject), true));
            states.Collection = new[] { stored };
            states.AddObjectEx(new CMarketObject(new CMarketObjectKey(enmMarketObjectType.Price, 9303, 9302, DateTime.Today, false, 1), 20));
            Assert.Equal("Added", states.Fg[states.Fg.Rows.Fixed, 0]);
            Assert.Equal(new[] { CStateTableCollection.STATUS }, states.HierarchyColumns);
        }

        [Fact]
        public void CheckedComboSetFromAWorkerThreadIsChangedOnItsOwnThread()
        {
            using (Form form = new Form())
            {
                DraroVel.CCheckedCombo combo = new DraroVel.CCheckedCombo();
                form.Controls.Add(combo);
                form.Show();
                DraroVel.CComboCheckControl control = new DraroVel.CComboCheckControl(combo);
                List<int> threads = new List<int>();
                combo.PopupListControl.CheckedListBox.ItemCheck += (s, e) => threads.Add(System.Threading.Thread.CurrentThread.ManagedThreadId);
                Exception failed = null;
                System.Threading.Thread worker = new System.Threading.Thread(() =>
                {
                    try
                    {
                        control.AllItems = new[] { "a", "b" };
                        control.SelectedIndices = new[] { 1 };
                        control.SelectedItems = new[] { "a" };
                    }
                    catch (Exception e) { failed = e; }
                });
                worker.Start();
                while (worker.IsAlive)
                    Application.DoEvents();
                Assert.Null(failed);
                Assert.Equal(new object[] { "a" }, control.SelectedItems);
                Assert.Equal(5, threads.Count);
                Assert.All(threads, id => Assert.Equal(System.Threading.Thread.CurrentThread.ManagedThreadId, id));
            }
        }

        [Fact]
        public void MultiPageViewShowsOnePageOfTheCollection()
        {
            CTableCollection table = CTableFactory.Instance.CreateTable(null, Points());
            table.MultyPageView = true;
            table.PageSize = 2;
            table.CurrentPage = 1;
            table.RedrawAll();
            Assert.Equal(1, table.Rows.Count);
            Assert.Equal(3.0, table.Fg[table.Fg.Rows.Fixed, 0]);
            Assert.Equal(2, table.PagesCount);
            // a larger page size moves the current page back to the last page there is
            table.PageSize = 5;
            Assert.Equal(0, table.CurrentPage);
            Assert.Throws<ArgumentException>(() => table.PageSize = 0);
        }

        [Fact]
        public void ValidationResultsOfATradeAreShownByValidity()
        {
            Raldevel.Trades.CTrade trade = Raldevel.Trades.CTradesManager.Instance.GetTypeInfo("Barrier Option").CreateTrade();
            trade.DateExpiry = DateTime.Today.AddYears(-1);
            DraroVel.Validation.CValidationResults results = trade.Validate();
            Assert.False(results.IsValid);

            using (Form form = new DraroVel.Validation.frmValidation(results.Dictionary, false, trade.PropertiesInfo))
            {
                form.Show();
                C1FlexGrid fg = (C1FlexGrid)Find(form, c => c is C1FlexGrid);
                List<string> shown = new List<string>();
                for (int r = fg.Rows.Fixed; r < fg.Rows.Count; r++)
                    shown.Add(fg.GetDataDisplay(r, 0));
                int notValid = shown.IndexOf("Not Valid"), valid = shown.IndexOf("Valid");
                int broken = shown.IndexOf("Trade Date <= Expiry Date");
                Assert.True(notValid >= 0 && notValid < broken && broken < valid, string.Join(" | ", shown));
            }

            // An object that opens invalid in its form can be confirmed once it is corrected in the grid.
            Raldevel.COptionCalculator calculator = new Raldevel.COptionCalculator();
            calculator.DateExpiry = calculator.DateCurrent.AddDays(-1);
            using (Settings.frmObject form = new Settings.frmObject(calculator, false, true, false))
            {
                form.Show();
                Assert.False(form.BtnOk.Enabled);
                VGridControl grid = (VGridControl)Find(form, c => c is VGridControl && c.Visible);
                CalculatorGridTests.Type(grid, "DateExpiry", calculator.DateCurrent.AddDays(30).ToShortDateString());
                Application.DoEvents();
                Assert.True(form.BtnOk.Enabled);
            }
        }
    }
}
