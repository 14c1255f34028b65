using System;
using DevExpress.Xpo;
using Raldevel;
using DbCollection;

namespace DbObjects
{
	/// <summary>
	/// An amount of an asset put into a portfolio or taken out of it on a date, outside any trade.
	/// QuantitySign is positive for an inflow and negative for an outflow. A portfolio's
	/// positions count it as held from its date on (CPortfolioPositions.AddAssetInflowOutflow),
	/// and its value between two dates is the portfolio's net asset flow.
	/// </summary>
	[Persistent("AssetInflowOutflows")]
	[DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent)]
	public class CAssetInflowOutflow : CXpoObject
	{
		[Persistent("AssetId")]
		CAsset Asset_ = null;
		[Persistent("PortfolioId")]
		CPortfolio Portfolio_ = null;
		[Persistent("QuantitySign")]
		double QuantitySign_;
		[Persistent("Date")]
		DateTime Date_ = System.DateTime.Today;

		public CAssetInflowOutflow() : base()
		{
		}
		public CAssetInflowOutflow(Session session) : base(session)
		{
		}

		#region Properties

		public int Id
		{
			get
			{
				return base.ObjectId;
			}
		}
		public DateTime Date
		{
			get
			{
				return Date_;
			}
			set
			{
				Date_ = value;
			}
		}
		/// <summary>
		/// Unset, the null asset is returned; the null asset is stored as null.
		/// </summary>
		public CAsset Asset
		{
			get
			{
				return Asset_ == null ? CPlNullObjects.Instance.NullAsset : Asset_;
			}
			set
			{
				Asset_ = value == CPlNullObjects.Instance.NullAsset ? null : value;
			}
		}
		public CPortfolio Portfolio
		{
			get
			{
				return Portfolio_ == null ? CPlNullObjects.Instance.NullPortfolio : Portfolio_;
			}
			set
			{
				Portfolio_ = value == CPlNullObjects.Instance.NullPortfolio ? null : value;
			}
		}
		public double QuantitySign
		{
			get
			{
				return QuantitySign_;
			}
			set
			{
				QuantitySign_ = value;
			}
		}
		/// <summary>
		/// A new flow of the signed quantity of the asset on the date, built on each read.
		/// </summary>
		public CFlow Flow
		{
			get
			{
				return new CAssetFlow(Date, QuantitySign, Asset);
			}
		}

		#endregion // Properties

		public override string ToString()
		{
			return QuantitySign >= 0 ? "Asset Inflow" : "Asset Outflow";
		}
	}
}
