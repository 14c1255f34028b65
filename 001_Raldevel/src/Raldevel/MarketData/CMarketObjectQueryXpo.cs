using System;

namespace Raldevel.MarketData
{
	/// <summary>
	/// A class that represents a query for market objects that can be used to get data from source.
	/// </summary>
	public class CMarketObjectQueryXpo : CMarketObjectQuery
	{
		/// <summary>
		/// A class that represents a query for market objects that can be used to get data from source.
		/// </summary>
		/// <param name="type">Type of market object.</param>
		public CMarketObjectQueryXpo(enmMarketObjectType type) : base(type)
		{
		}
		
		/// <summary>
		/// Returns an Xpo criteria for this query.
		/// </summary>
		public DevExpress.Data.Filtering.CriteriaOperator GetXpoCriteria()
		{
			DevExpress.Data.Filtering.CriteriaOperator criteria = DbCollection.CQueryFactory.Instance.ConvertToXpoCriteriaOperator(this);
			return criteria;
		}
	}
}
