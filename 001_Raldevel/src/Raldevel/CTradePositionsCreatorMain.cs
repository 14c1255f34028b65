/*
 * Dispatches trade position work to the first registered creator that accepts a trade, and exposes
 * that as one creator through a lazily built singleton. Every public operation finds the matching
 * creator through FindSuitablePositionsCreator and forwards to it. The batch CreatePositions first
 * asks each trade for a grouping key. Trades that share a key go to their creator together, and
 * trades with a null key are handled one at a time. The order of the Creators list decides which
 * creator wins when more than one accepts a trade.
 */
using System.Collections.Generic;
using Raldevel.Trades;
using System;

namespace Raldevel
{
	public class CTradePositionsCreatorMain : CTradePositionsCreatorBase
	{
		#region Fields
		static CTradePositionsCreatorMain Instance_;
		List<CTradePositionsCreatorBase> Creators_;
		#endregion

		#region Constructors
		CTradePositionsCreatorMain() { }
		#endregion

		#region Properties

		/// <summary>
		/// The first access builds the instance and registers four creators in a fixed order. Later
		/// accesses return that same instance and list.
		/// </summary>
		public static CTradePositionsCreatorMain Instance {
            get
            {
                if (Instance_ == null)
                {
                    Instance_ = new CTradePositionsCreatorMain();
                    // Forward creator is registered before option creator, so it wins whenever
                    // both accept a trade; the exotic options have creators of their own.
                    Instance_.Creators.Add(CTradeForwardPositionsCreator.Instance);
                    Instance_.Creators.Add(CTradeOptionPositionsCreator.Instance);
                    Instance_.Creators.Add(global::Trades.CTradeBinaryOptionPositionsCreator.Instance);
                    Instance_.Creators.Add(global::Trades.CTradePathDependentOptionPositionsCreator.Instance);
                }
                return Instance_; 
            }

		}

        /// <summary>
        /// The list is created empty on first access; Instance fills it, and items added here take
        /// part in matching after the existing ones.
        /// </summary>
        public List<CTradePositionsCreatorBase> Creators
        {
            get {
                if (Creators_ == null)
                    Creators_ = new List<CTradePositionsCreatorBase>();
                return Creators_;  }
        }

		#endregion

		#region Public Methods

        /// <summary>
        /// This passes throwException false, so a trade no creator accepts gives false instead of
        /// an ApplicationException.
        /// </summary>
        public override bool CanUse(CTrade trade, CMarketArgumentsValues args)
        {
            var creator = FindSuitablePositionsCreator(trade, args, false);
            var result = (creator != null);
            return result;
        }

        /// <summary>
        /// This throws ApplicationException when no creator accepts the trade. Otherwise the key
        /// comes from the matching creator, and a null key means the trade is not grouped.
        /// </summary>
        public override object GetTradeKey(CTrade trade, CMarketArgumentsValues args)
        {
            var creator = FindSuitablePositionsCreator(trade, args);
            var result = creator.GetTradeKey(trade, args);
            return result;
        }

        public override List<CPosition> CreatePositions(CTrade trade, CMarketArgumentsValues args)
        {
            var creator = FindSuitablePositionsCreator(trade, args);
            var result = creator.CreatePositions(trade, args);
            return result;
        }

        /// <summary>
        /// Example: trades A, B and C, where A and C return key K and B returns null. B's positions
        /// are added during the loop. After the loop, A and C are passed together to the creator
        /// chosen for A. Keys are compared with the key objects' Equals and GetHashCode.
        /// </summary>
        public override List<CPosition> CreatePositions(List<CTrade> trades, CMarketArgumentsValues args)
        {
            var result = new List<CPosition>();
            var dictionary = new Dictionary<object, List<CTrade>>();
            foreach (var t in trades)
            {
                var trade = t;
                var key = GetTradeKey(trade, args);
                if (key == null)
                {
                    var positions = CreatePositions(trade, args);
                    result.AddRange(positions);
                }
                else
                {
                    if (dictionary.ContainsKey(key))
                    {
                        var ts = dictionary[key];
                        ts.Add(trade);
                    }
                    else
                    {
                        var ts = new List<CTrade>();
                        ts.Add(trade);
                        dictionary.Add(key, ts);
                    }
                }
            }
            // Each group holds at least one trade, so ts[0] exists. The group's creator is chosen
            // from its first trade, and the whole list is handed to that creator's batch overload.
            foreach (var ts in dictionary.Values)
            {
                var t = ts[0];
                var creator = FindSuitablePositionsCreator(t, args);
                var positions = creator.CreatePositions(ts, args);
                result.AddRange(positions);
            }
            return result;
        }
        
        /// <summary>
        /// The keys collection is passed through the matching creator, and whatever that creator
        /// returns replaces it.
        /// </summary>
        public override CMarketDataKeys GetMarketDataNeeded(CTrade trade, CMarketArgumentsValues args, CMarketDataKeys keys)
        {
            var creator = FindSuitablePositionsCreator(trade, args);
			keys = creator.GetMarketDataNeeded(trade, args, keys);
			return keys;
		}

		#endregion

		#region Private Methods

        /// <summary>
        /// The creators are scanned in list order and the scan stops at the first CanUse hit. With
        /// no hit, it throws unless throwException is false, and then it returns null.
        /// </summary>
        private CTradePositionsCreatorBase FindSuitablePositionsCreator(CTrade trade, CMarketArgumentsValues args, bool throwException = true)
		{
			CTradePositionsCreatorBase result = null;
			foreach(var creator in Creators)
				if (creator.CanUse(trade, args))
				{
					result = creator;
					break;
				}
			if (result == null)
                if (throwException)
				    throw new ApplicationException("No suitable trade positions creator found.");
			return result;
		}

		#endregion

	}
}
