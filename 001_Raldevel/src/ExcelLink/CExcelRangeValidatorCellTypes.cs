using System;
using Excel;

namespace ExcelLink
{
    public class CExcelRangeValidatorCellTypes:CExcelRangeValidator
    {
        bool AllNumbers_;
        public CExcelRangeValidatorCellTypes(bool allNumbers)
        {
            AllNumbers_=allNumbers;
        }

        public bool AllNumbers
        {
            get{return AllNumbers_;}
        }
        
        public override bool IsValid(object valueObject, ref string description)
        {
            CExcelRangeData data=new CExcelRangeData();
            
            Range range=valueObject as Range;
            if(range!=null)
            {
                data.ReadRange(range);
                if(AllNumbers)
                {
                    // The loops index data from 1 through RowCount and ColumnCount inclusive.
                    for(int iR=1;iR<=data.RowCount;++iR)
                        for(int jC=1;jC<=data.ColumnCount;++jC)
                            try
                            {
                                double value=Convert.ToDouble(data[iR,jC]);
                            }
                            catch
                            {
                                description="One of the cells is not a number.";
                                return false;
                            }
                }
            }
            else
            {
                object[,] All=valueObject as object[,];
                if(All==null)
                    All=new object[1,1]{{valueObject}};

                if(AllNumbers)
                {
                    // Bounds come from GetLowerBound, so arrays that do not start at zero are
                    // covered; with lower bound 1 and length 3 the loop visits 1, 2 and 3.
                    for(int iR=All.GetLowerBound(0);iR<All.GetLength(0)+All.GetLowerBound(0);++iR)
                        for(int jC=All.GetLowerBound(1);jC<All.GetLength(1)+All.GetLowerBound(1);++jC)
                            try
                            {
                                var value=Convert.ToDouble(All[iR,jC]);
                            }
                            catch
                            {
                                description="One of the cells is not a number.";
                                return false;
                            }
                }
            }

            // Also reached when AllNumbers is false, in which case no cell content is checked.
            return true;
        }
    }
}
