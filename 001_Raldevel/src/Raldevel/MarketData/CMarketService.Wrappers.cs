/*
 * Wraps another market service so that dates in market object keys lose their time of day on the
 * way in and out. Key queries go to the wrapped service as date-only clones, and the answers are
 * relabelled with the caller's original keys through a clone-to-original map. Query results, and
 * data being added or removed, are copied with truncated dates first.
 */
using System.Collections;

using DevExpress.Xpo;


using DbObjects;

using Log;

namespace Raldevel.MarketData
{
	#region CMarketServiceWithTimeInDatesLogic

	public class CMarketServiceWithTimeInDatesLogic : CMarketServiceWrapperBase
	{
		public CMarketServiceWithTimeInDatesLogic(CMarketServiceBase marketService)
			: base(marketService)
		{ }

        public override CMarketData GetMarketData(CMarketDataKeys keys)
        {
            CMarketDataKeys clones = new CMarketDataKeys();
            // Fills clones with date-only copies of the requested keys and returns the map that
            // the loop below uses to restore the originals.
            IDictionary cloneMap = this.GetMarketDataKeysWithoutTime(keys, clones);

            CMarketData completedData = this.MarketService.GetMarketData(clones);

            CMarketData resData = new CMarketData();
            // 'Recover' original market data keys
            foreach (CMarketObject mo in completedData.Dictionary.Values)
            {
                CMarketObject resMo = (CMarketObject)mo.Clone();
                // The lookup finds the caller's key only when the returned key equals a clone
                // under Hashtable equality; otherwise the Hashtable gives null and the result
                // carries a null key.
                resMo.Key = (CMarketObjectKey)cloneMap[mo.Key];
                resData.Add(resMo);
            }
            
            return resData;
        }

        public override CMarketData GetMarketData(CMarketObjectQuery query)
        {
            CMarketData marketData = this.MarketService.GetMarketData(query);
            CMarketData res = KillTimeInDate(marketData);
            return res;
        }

		public override void Add(CMarketData data, bool isCashed)
		{
            CMarketData adjustedData = KillTimeInDate(data);
			this.MarketService.Add(adjustedData, isCashed);
		}

		public override void Remove(CMarketData data, bool isCashed)
		{
            CMarketData adjustedData = KillTimeInDate(data);
			this.MarketService.Remove(adjustedData, isCashed);
		}

        private CMarketData KillTimeInDate(CMarketData data)
        {
            CMarketData adjustedData = new CMarketData();
            foreach (CMarketObject mo in data.Dictionary.Values)
            {
                CMarketObject adjustedMo = (CMarketObject)mo.Clone();
                // DateTime.Date keeps the day and sets the time to midnight, so keys at 14:30 and
                // at 09:00 on the same day end up with equal dates.
                adjustedMo.Key.Date = adjustedMo.Key.Date.Date;
                adjustedData.Add(adjustedMo);
            }
            return adjustedData;
        }

        /// <returns>maps clone keys to original</returns>
        private IDictionary GetMarketDataKeysWithoutTime(CMarketDataKeys keys, CMarketDataKeys clones)
        {
            IDictionary map = new Hashtable();
            foreach (CMarketObjectKey key in keys.Collection)
            {
                CMarketObjectKey clone = (CMarketObjectKey)key.Clone();
                // Kill time
                clone.Date = clone.Date.Date;
                // Hashtable.Add throws if two requested keys become equal once their times are
                // dropped.
                map.Add(clone, key); // cloneKey -> originalKey
                clones.Add(clone);
            }
            return map;
        }
	}

	#endregion

  
}
