using System;
using Excel;

namespace ExcelLink
{
    /// <summary>
    /// Accepts a range whose numbers of rows and columns lie within the given bounds; a single
    /// value counts as one row and one column.
    /// </summary>
    public class CExcelRangeValidatorRowsColumns:CExcelRangeValidator
    {
        int MinRows_;
        int MaxRows_;
        int MinColumns_;
        int MaxColumns_;
        public CExcelRangeValidatorRowsColumns(int minRows, int maxRows, int minColumns, int maxColumns)
        {
            MinRows_=minRows;
            MaxRows_=maxRows;
            MinColumns_=minColumns;
            MaxColumns_=maxColumns;
        }

        public int MinRows
        {
            get{return MinRows_;}
        }

        public int MaxRows
        {
            get{return MaxRows_;}
        }

        public int MinColumns
        {
            get{return MinColumns_;}
        }

        public int MaxColumns
        {
            get{return MaxColumns_;}
        }

        public override bool IsValid(object valueObject, ref string description)
        {
            int rows=1;
            int columns=1;

            Range range=valueObject as Range;
            if(range!=null)
            {
                CExcelRangeData data=new CExcelRangeData();
                data.ReadRange(range);
                rows=data.RowCount;
                columns=data.ColumnCount;
            }
            else
            {
                object[,] All=valueObject as object[,];
                if(All!=null)
                {
                    rows=All.GetLength(0);
                    columns=All.GetLength(1);
                }
            }

            if(rows<MinRows_ || rows>MaxRows_)
            {
                description="The range must have from "+MinRows_+" to "+MaxRows_+" rows.";
                return false;
            }
            if(columns<MinColumns_ || columns>MaxColumns_)
            {
                description="The range must have from "+MinColumns_+" to "+MaxColumns_+" columns.";
                return false;
            }
            return true;
        }
    }
}
