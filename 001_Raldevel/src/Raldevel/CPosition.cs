using System;
using DbObjects;

namespace Raldevel
{
	/// <summary>
	/// Позиция
	/// </summary>
    //V3.0.1
	public abstract class CPosition : IComparable
	{
		private double Quantity_; //Количество балансовой стоимости актива
		private CAsset Asset_; //Актив
		private CPortfolio Portfolio_; //Портфель
		
		static string DescriptionDelimiter_ = ", ";
		
		#region public members
		public static string DescriptionDelimiter
		{
			get
			{
				return DescriptionDelimiter_;
			}
			set
			{
				DescriptionDelimiter_ = value;
			}
		}
		public abstract string PositionTypeDescription{get;}

        #endregion public members
		#region ctors
		public CPosition(CAsset asset, double quantity)
		{
			Asset = asset;
			Quantity = quantity; 
		}
		#endregion ctors
	
		#region public properties
		public double Quantity
		{
			get
			{
				return Quantity_;
			}
			set
			{
				Quantity_ = value;
			}
		}
		public CAsset Asset
		{
			get
			{
				// Inside the class a missing asset is kept as null; outside it the shared
				// NullAsset is seen, so callers never get null.
				return Asset_ == null ? CPlNullObjects.Instance.NullAsset : Asset_;
			}
			set
			{
				// NullAsset is stored back as null, so setting a value and reading it back
				// round-trips.
				Asset_ = value == CPlNullObjects.Instance.NullAsset 
					? null : value;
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
        public string PositionDescription
        {
            get
            {
                // The fields are tab-separated: type, quantity, asset, then the parameters only
                // when they are non-empty, for example "Forward\t100\tEUR".
                string ret = string.Format("{1}{0}{2}{0}{3}", 
					"\t",
					PositionTypeDescription, 
					Quantity, 
					PositionAssetDescription);
				//V3.1.0:
				if(PositionParametersDescription != "")
					ret += "\t" + PositionParametersDescription;
				return ret;
            }
        }
		public virtual string PositionAssetDescription
		{
			get
			{
				return Asset.Name;
			}
		}
		public virtual string PositionParametersDescription
		{
			get
			{
				return "";
			}
		}
		#endregion public members
        #region public methods
        /// <summary>
        /// Positions of different concrete types never match; the portfolio comparison is skipped
        /// when the context aggregates portfolios.
        /// </summary>
        public virtual bool Equals(CPosition position, CPortfolioPositionsAggregateContext context)
        {
            bool b = GetType() == position.GetType() //типы действительно одинаковы (не купил, а станция)
                && Asset == position.Asset //это один и тот же актив
				&& (context.AggregatePortfolios || Portfolio == position.Portfolio);//то же самое и для портфелей
			return b;
        }
		public bool Equals(CPosition position)
		{
			bool b = Equals(position, CPortfolioPositionsAggregateContext.DefaultContext);
			return b;
		}
		public override string ToString()
		{
			return PositionDescription;
		}
		#endregion public methods

		#region IComparable Members
		/// <summary>
		/// Sorts by type description, then by asset description. An argument that is not a
		/// CPosition throws on the cast, and null compares as equal.
		/// </summary>
		public int CompareTo(object obj)
		{
			int ret = 0;
			CPosition pos = (CPosition)obj;
			if(pos != null)
			{
				ret = PositionTypeDescription.CompareTo(pos.PositionTypeDescription);  
				if(ret == 0)
					ret = PositionAssetDescription.CompareTo(pos.PositionAssetDescription);
			}
			return ret;
		}
		#endregion
    }
}
