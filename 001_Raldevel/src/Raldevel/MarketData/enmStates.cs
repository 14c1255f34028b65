/*
 * Change states numbered 0 to 3: none, added, removed or changed.
 */
namespace Raldevel.MarketData
{
	public enum enmStates
	{
		None = 0, 
		Added = 1, 
		Removed = 2, 
		Changed = 3
	}
}
