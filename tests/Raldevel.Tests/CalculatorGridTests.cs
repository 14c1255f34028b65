using System;
using System.Reflection;
using System.Windows.Forms;
using Calculators;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using Xunit;

namespace Raldevel.Tests
{
    /// <summary>
    /// Values typed into the calculator window's grid, as the user types them: they reach the
    /// calculator through Settings.CPropertiesVgView and CValuesVgView.
    /// </summary>
    [Collection("Store")]
    public class CalculatorGridTests
    {
        internal static void Type(VGridControl grid, string rowName, string text)
        {
            // The grid's own way of storing an edited cell and raising RowChanged.
            MethodInfo post = typeof(VGridControl).GetMethod("PostValue", BindingFlags.NonPublic | BindingFlags.Instance);
            post.Invoke(grid, new object[] { Find(grid.Rows, rowName), text });
        }

        internal static EditorRow Find(VGridRows rows, string name)
        {
            foreach (BaseRow row in rows)
            {
                if (row.Name == name)
                    return (EditorRow)row;
                EditorRow child = Find(row.ChildRows, name);
                if (child != null)
                    return child;
            }
            return null;
        }

        [Fact]
        public void TypedValueReachesTheCalculatorAndARejectedOneShowsItsMessageAndKeepsTheOldValue()
        {
            CCalculatorVanillaOption calculator = new CCalculatorVanillaOption();
            frmCalculator form = new frmCalculator(calculator);
            form.Show();
            VGridControl grid = null;
            foreach (Control control in form.Controls)
                if (control is VGridControl)
                    grid = (VGridControl)control;

            Type(grid, "Price", "110");
            Assert.Equal(110, calculator.Price);
            Assert.Equal(110.0, Find(grid.Rows, "Price").Properties.Value);

            string shown = null;
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                    if (open is DraroVel.frmExceptionMessageBox)
                    {
                        timer.Stop();
                        shown = open.Controls.Count > 0 ? GetText(open) : null;
                        open.Close();
                        break;
                    }
            };
            timer.Start();
            Type(grid, "Price", "-5");
            timer.Stop();

            Assert.Contains("The price must be a positive number.", shown);
            Assert.Equal(110, calculator.Price);
            Assert.Equal(110.0, Find(grid.Rows, "Price").Properties.Value);
            form.Close();
        }

        private static string GetText(Control control)
        {
            string text = control.Text;
            foreach (Control child in control.Controls)
                text += "\n" + GetText(child);
            return text;
        }
    }
}
