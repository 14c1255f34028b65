/*
 * A shared helper that saves a C1FlexGrid, including its fixed cells, to an .xls file the user
 * picks in a save dialog. The two-argument overload builds a default file name from the name plus
 * today's short date and uses the name as the sheet name. ExportToExcelMethod wraps that overload
 * as a deferred CMethod call on the singleton.
 */
using System;
using System.Windows.Forms;

using DraroVel.Formats;

namespace DraroVel.Table
{
    public class CTableExcelExport
    {
        private static CTableExcelExport Instance_;

        private CTableExcelExport()
        {
        }

        public static CTableExcelExport Instance 
        {
            get
            {
                if (Instance_ == null)
                    Instance_ = new CTableExcelExport();
                return Instance_;
            }
        }

        public void ExportToExcel(C1.Win.C1FlexGrid.C1FlexGrid grig, string fileName, string sheetName)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Microsoft Excel (*.xls)|*.xls";
            dlg.DefaultExt = "xls";
            dlg.FileName = fileName;
            // Cancelling the dialog exports nothing; the path the user chooses replaces the
            // suggested name.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                fileName = dlg.FileName;
                grig.SaveExcel(fileName, sheetName, C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells);
            }
        }

        public void ExportToExcel(C1.Win.C1FlexGrid.C1FlexGrid grig, string name)
        {
            string fileName = name + ", " + DateTime.Today.ToShortDateString() + ".xls";
            string sheetName = name;
            ExportToExcel(grig, fileName, sheetName);
        }

        public CMethod ExportToExcelMethod(C1.Win.C1FlexGrid.C1FlexGrid grig, string name)
        {
            return new CMethod(Instance, "ExportToExcel", new object[] { grig, name });
        }
    }
}
