/*
 * Turns one forward into the positions it stands for at the valuation date. The result is one of
 * three things: a single forward position, a cash payment with a zero-price forward, or the
 * settled payment and asset. It is a lazily created singleton and accepts only trades whose exact
 * type is CTradeForward.
 */
using System;
using System.Collections.Generic;

namespace Raldevel.Trades
{
	/// <summary>
	/// Summary description for CTradeForwardPositionsCreator.
	/// </summary>
	public class CTradeForwardPositionsCreator : CTradePositionsCreatorBase
	{
		#region Static Members.

		private static CTradeForwardPositionsCreator Instance_;
	
		#endregion Static Members.

		#region Constructors.

		private CTradeForwardPositionsCreator() {}
	
		#endregion Constructors.

		#region Properties.

		public static CTradeForwardPositionsCreator Instance 
		{ 
			get 
			{ 
				if (Instance_ == null) Instance_ = new CTradeForwardPositionsCreator();
				return Instance_; 
			} 
		}

		#endregion Properties.

		#region Methods.

		public override bool CanUse(CTrade trade, CMarketArgumentsValues args)
		{
			// Exact type comparison: unlike the forward calculators, subclasses are rejected.
			return (trade.GetType() == typeof(CTradeForward));
		}
		
		public override List<CPosition> CreatePositions(CTrade trade, CMarketArgumentsValues args)
		{
			List<CPosition> list = new List<CPosition>();
			System.DateTime DateValuation = args.Date;
			
			CTradeForward Tr = (CTradeForward) trade;

            if (Tr.DateTrade <= DateValuation)
            {
			    // Settled once delivery is past, or on the delivery date when value and delivery
			    // coincide. On a delivery date that is later than the value date, the branch below
			    // applies instead.
			    if (DateValuation > Tr.DateDelivery || (DateValuation == Tr.DateDelivery && Tr.DateValue == Tr.DateDelivery))
			    {
				    // Cash
				    CPositionCurrency CurrPos = new CPositionCurrency(trade.CurrencyPayment, Tr.Payment);
				    list.Add(CurrPos);
				    CPositionSecurity Pos = new CPositionSecurity(Tr.Asset, Tr.QuantitySign);
				    list.Add(Pos);
			    }
			    else
			    {
				    // Must be ==> DataValuation < Tr.DateDelivery
				    CPositionForward PosFwd;
				    // Until the value date the whole trade stays one forward position.
				    if (DateValuation <= Tr.DateValue)
				    {
					    PosFwd = new CPositionForward(Tr);
					    list.Add(PosFwd);
				    }
				    else
				    {
					    // Must be ==> Tr.DateValue < DateValuation < Tr.DateDelivery
					    CPositionCurrency CurrPos = new CPositionCurrency(trade.CurrencyPayment, Tr.Payment);
					    list.Add(CurrPos);

					    PosFwd = new CPositionForward(Tr);
					    // The payment already sits in the currency position, so the forward
					    // carries a zero contract price.
					    PosFwd.PriceContract = 0.0;
					    list.Add(PosFwd);
				    }
			    }
            }
			return list;
		}

		#endregion Methods.
	}
}
