/*
 * Carries one value as a range, a raw object and a double, all set in the constructor and exposed
 * read-only.
 */
using System;

namespace ExcelLink
{
    public class ExcelLinkEventArgs:EventArgs
    {
        object ValueObject_=null;
        double Value_=double.NaN;
        CExcelRangeData ValueRange_=null;

        public ExcelLinkEventArgs(CExcelRangeData valueRange,object valueObject,double valueDouble)
        {
            ValueRange_=valueRange;
            ValueObject_=valueObject;
            Value_=valueDouble;
        }

        public CExcelRangeData ValueRange
        {
            get{return ValueRange_;}
        }

        public object ValueObject
        {
            get{return ValueObject_;}
        }

        public ValueType Value
        {
            // The stored double is boxed, so this yields NaN if the constructor was given NaN.
            get {return (ValueType)Value_;}
        }
    }
}
