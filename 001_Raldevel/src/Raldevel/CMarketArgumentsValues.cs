using System;
using DbObjects;
using Log;

namespace Raldevel
{
	/// <summary>
	/// The arguments of a market value or greek calculation handed from the portfolio to its
	/// positions, trades and flows: the valuation date (and whether it is the present moment),
	/// the dataset, the valuation currency, the market data, the log, the MV type and, for
	/// greeks, the greek variable.
	/// </summary>
	public class CMarketArgumentsValues : ICloneable
	{
		#region LifeCycle

		/// <summary>
		/// Arguments without market data, for collecting the market data needed.
		/// </summary>
		public CMarketArgumentsValues(DateTime date, bool isCurrent, CDataset dataset, CCurrency currency)
			: this(date, isCurrent, dataset, currency, null, COperationLogSimple.Empty)
		{
		}

		public CMarketArgumentsValues(DateTime date, bool isCurrent, CDataset dataset, CCurrency currency,
			CMarketData marketData, COperationLogSimple operationLogSimple)
		{
			DateDataset_ = new CDateDataset(date, isCurrent, dataset);
			Currency_ = currency;
			MarketData_ = marketData;
			OperationLogSimple = operationLogSimple;
		}

		public CMarketArgumentsValues(CGreekVariable greekVariable, DateTime date, bool isCurrent, CDataset dataset,
			CCurrency currency, CMarketData marketData, COperationLogSimple operationLogSimple)
			: this(date, isCurrent, dataset, currency, marketData, operationLogSimple)
		{
			GreekVariable_ = greekVariable;
		}

		#endregion

		#region Properties

		private CDateDataset DateDataset_;
		/// <summary>
		/// The valuation date, its current flag and the dataset.
		/// </summary>
		public CDateDataset DateDataset
		{
			get { return DateDataset_; }
		}

		public CDateCurrent DateCurrent
		{
			get { return DateDataset_.DateCurrent; }
		}

		public DateTime Date
		{
			get { return DateDataset_.Date; }
			set { DateDataset_.Date = value; }
		}

		public bool IsCurrent
		{
			get { return DateDataset_.IsCurrent; }
			set { DateDataset_.IsCurrent = value; }
		}

		public CDataset Dataset
		{
			get { return DateDataset_.Dataset; }
			set { DateDataset_.Dataset = value; }
		}

		private CCurrency Currency_;
		/// <summary>
		/// The valuation currency.
		/// </summary>
		public CCurrency Currency
		{
			get { return Currency_; }
			set { Currency_ = value; }
		}

		private CMarketData MarketData_;
		public CMarketData MarketData
		{
			get { return MarketData_; }
			set { MarketData_ = value; }
		}

		private COperationLogSimple OperationLogSimple_;
		/// <summary>
		/// Never null: a null log is replaced by COperationLogSimple.Empty.
		/// </summary>
		public COperationLogSimple OperationLogSimple
		{
			get { return OperationLogSimple_; }
			set { OperationLogSimple_ = value == null ? COperationLogSimple.Empty : value; }
		}

		private CMvType MvType_ = CMvType.MvDefault;
		public CMvType MvType
		{
			get { return MvType_; }
			set { MvType_ = value; }
		}

		private CGreekVariable GreekVariable_;
		/// <summary>
		/// The variable of a greek calculation; null for a market value calculation.
		/// </summary>
		public CGreekVariable GreekVariable
		{
			get { return GreekVariable_; }
			set { GreekVariable_ = value; }
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// A copy with its own date and dataset, sharing the currency, market data, log, MV type
		/// and greek variable.
		/// </summary>
		public CMarketArgumentsValues Clone()
		{
			CMarketArgumentsValues result = (CMarketArgumentsValues)MemberwiseClone();
			result.DateDataset_ = new CDateDataset(Date, IsCurrent, Dataset);
			return result;
		}

		object ICloneable.Clone()
		{
			return Clone();
		}

		#endregion
	}
}
