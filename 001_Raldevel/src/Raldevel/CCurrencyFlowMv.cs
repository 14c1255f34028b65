/*
 * Values one currency cash flow. Calculate finds its present value with a discount factor, and the
 * fuller overload picks that factor from market data and converts the result into the valuation
 * currency. GetMarketDataNeeded lists the market data keys the fuller Calculate reads, so callers
 * can load them first.
 */
using System;
using DbObjects;
using Raldevel.Curves;
using Log;

namespace Raldevel
{
    public class CCurrencyFlowMv : CFlowMv
    {
        public CCurrencyFlowMv()
        {
        }
	
        /// <summary>
        /// Wraps the flow's date and quantity in a CCashFlow and asks it for its value at
        /// dateCurrent under the given factor.
        /// </summary>
        public double Calculate( CAssetFlow assetCurrencyFlow, DateTime dateCurrent, IFactor factor, COperationLogSimple opl )
        {
            double present;
            CCashFlow cf = new CCashFlow( assetCurrencyFlow.Date, assetCurrencyFlow.Quantity );
            present = cf.Pv( dateCurrent, factor, opl );
            opl.Add( "Cash flow PV = {0}", present );
            return present;
	    }

		public double Calculate( CAssetFlow flow, DateTime date, bool isCurrent, int datasetId, int valuationCurrencyId, CMarketData md, COperationLogSimple opl )
        {
            CCurrency currency = (CCurrency)flow.Asset;
            int currencyPosition = currency.Id;
            CCurrency valuationCurrency = App.Db.Caches.GetCurrency( valuationCurrencyId );
            IRate percentRate = new CRate( 0.0 );
            // Only a flow that IsForwardFlow accepts gets a market rate; otherwise the zero CRate
            // stays in place. The rate is then used as an IFactor, so the object GetRate returns
            // must implement both interfaces.
            if( IsForwardFlow( date, isCurrent, flow ) )
            {
                CMarketObjectKey percentRateKey = GetNeededPercent( flow, date, isCurrent, datasetId );
                percentRate =  GetRate( percentRateKey, md ); 
            }

            double mv = Calculate( flow, date, (IFactor)percentRate, opl );
            opl.Add( "Cash Flow PV = {0} {1}", mv, currency );
            mv = ConvertIfNeeded( mv, currencyPosition, date, isCurrent, datasetId, valuationCurrencyId, md, opl );
            opl.Add( "Cash Flow MV = {0} {1}", mv, valuationCurrency );
	        return mv;		
		}

		/// <summary>
		/// Return the MDKeys needed to be able to calculate Trade Currency Flow.
		/// </summary>
		public CMarketDataKeys GetMarketDataNeeded( CMarketDataKeys keys, CAssetFlow flow, DateTime date, bool isCurrent, int datasetId, int valuationCurrencyId )
		{
			if( keys == null )
				keys = new CMarketDataKeys();
			keys.Add( GetNeededPercent( flow, date, isCurrent, datasetId ) );
			// An FX key is needed only when the valuation currency differs from the flow asset's
			// pricing currency.
			if( valuationCurrencyId != flow.Asset.CurrencyPricingId )
				keys.Add( CMarketObjectKey.Factory.CreateFxRateKey( valuationCurrencyId, flow.Asset.Id, date, isCurrent, datasetId ) );
			return keys;
		}

		/// <summary>
		/// Returns null for a flow that IsForwardFlow rejects, matching the zero rate that
		/// Calculate uses in that case.
		/// </summary>
		public CMarketObjectKey GetNeededPercent( CAssetFlow flow, DateTime date, bool isCurrent, int datasetId )
		{
			CMarketObjectKey key = null;
			if( IsForwardFlow( date, isCurrent, flow ) )
			{
				key = CMarketObjectKey.Factory.CreatePercentKey( flow.Asset.Id, date, isCurrent, datasetId );
			}
			return key;
		}
	}
}
