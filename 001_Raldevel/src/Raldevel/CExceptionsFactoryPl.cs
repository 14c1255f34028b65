using DbObjects;
using Raldevel.MarketData;

namespace Raldevel
{
	/// <summary>
	/// The application's exceptions factory: adds the market data errors to the general one.
	/// </summary>
	public class CExceptionsFactoryPl : DraroVel.Validation.CExceptionsFactory
	{
		public CExceptionsFactoryPl()
		{
		}

		/// <summary>
		/// Reports that no FX rate path was found between two currencies.
		/// </summary>
		public void ThrowFxRateMissing()
		{
			throw new CMarketDataMissingException();
		}

		/// <summary>
		/// Reports the missing market objects.
		/// </summary>
		public void ThrowMarketDataMissing(CMarketObjectKey[] missingKeys)
		{
			throw new CMarketDataMissingException(missingKeys);
		}
	}
}
