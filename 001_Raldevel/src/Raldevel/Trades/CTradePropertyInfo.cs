/*
 * Describes one trade property shown as a table column: its property name, its column name, its
 * data type, an optional format string and a previous column name. Each longer constructor chains
 * to the next shorter one and adds one value. The shortest constructor sets only the column name.
 * Equality compares column names alone.
 */
using System;

namespace Raldevel.Trades
{
	/// <summary>
	/// Summary description for CTradePropertyInfo.
	/// </summary>
	public class CTradePropertyInfo
	{
        /// <summary>
        /// Leaves PropertyName, DataType, FormatString and PrevColumnName null.
        /// </summary>
        public CTradePropertyInfo(string columnName)
        {
            ColumnName= columnName;
        }
        public CTradePropertyInfo(string propertyName, string columnName, Type dataType)
		{
            PropertyName = propertyName;
			ColumnName = columnName;
			DataType = dataType;
		}
        public CTradePropertyInfo(string propertyName, string columnName, Type dataType, string formatString) :
            this(propertyName, columnName, dataType)
        {
            this.FormatString = formatString;
        }
        /// <summary>
        /// PrevColumnName is stored as given. Nothing in this class reads it.
        /// </summary>
        public CTradePropertyInfo(string propertyName, string columnName, Type dataType, string formatString, string prevColumnName) :
            this(propertyName, columnName, dataType, formatString)
        {
            this.PrevColumnName = prevColumnName;
        }

        private string PropertyName_;
        public string PropertyName
        {
            get { return PropertyName_; }
            set { PropertyName_ = value; }
        }
        private string ColumnName_;
        public string ColumnName
        {
            get { return ColumnName_; }
            set { ColumnName_ = value; }
        }
        private Type DataType_;
        public Type DataType
        {
            get { return DataType_; }
            set { DataType_ = value; }
        }
        private string FormatString_;
        public string FormatString
        {
            get { return FormatString_; }
            set { FormatString_ = value; }
        }
        private string PrevColumnName_;
        public string PrevColumnName
        {
            get { return PrevColumnName_; }
            set { PrevColumnName_ = value; }
        }

        /// <summary>
        /// Two infos are equal whenever their column names match, whatever their other values. The
        /// argument is cast straight to CTradePropertyInfo, so an argument of another type throws
        /// InvalidCastException.
        /// </summary>
        public override bool Equals(object obj)
        {
            return this.ColumnName == ((CTradePropertyInfo)obj).ColumnName;
        }
    }
}
