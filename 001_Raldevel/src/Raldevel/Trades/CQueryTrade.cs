using DbCollection;

namespace Raldevel.Trades
{
	/// <summary>
	/// Query over the trades table; criteria are added through AddCriteria like any CQueryCriteria.
	/// </summary>
	public class CQueryTrade : CQueryCriteria
	{
		public CQueryTrade()
		{
			TableName = "Trades";
		}
	}
}
