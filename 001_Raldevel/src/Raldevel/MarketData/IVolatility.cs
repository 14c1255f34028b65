namespace Raldevel.MarketData 
{
	/// <summary>
	/// Description of IVolatility.
	/// </summary>
	public interface IVolatility
	{
		/// <summary>
		/// Volatility looked up by days and moneyness.
		/// </summary>
		double GetVolatility(double days, double moneyness);
	}
}
