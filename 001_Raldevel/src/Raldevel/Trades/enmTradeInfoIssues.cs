namespace Raldevel.Trades
{
	/// <summary>
	/// Keys of the validation constraints of CTrade. Explicit values; CTradeOption adds its own
	/// constraints under the keys 12 to 14, so these must stay below them.
	/// </summary>
	public enum enmTradeInfoIssues
	{
		InvalidDateTrade = 1,
		InvalidDateValue = 2,
		InvalidQuantity = 3,
		InvalidPriceContract = 4,
		InvalidAccrued = 5
	}
}
