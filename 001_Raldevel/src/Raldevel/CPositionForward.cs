using System;
using Raldevel.Trades;
using Settings;
using DbObjects;

namespace Raldevel
{
	/// <summary>
	/// форвардная позиция
	/// </summary>	
	//V3.0.1
	public class CPositionForward : CPositionTrade
	{
		#region private members
		DateTime DateValue_;
		DateTime DateDelivery_;
		double PriceContract_;
		CCurrency CurrencyPrice_;
		#endregion private members
		#region ctors
		/// <summary>
		/// Unlike the base constructor, this dereferences trade directly, so a null trade throws
		/// here.
		/// </summary>
		public CPositionForward(CTradeForward trade) : base(trade)
		{
			DateValue = trade.DateValue;
			DateDelivery = trade.DateDelivery;
			PriceContract = trade.PriceContract;
			CurrencyPrice = trade.CurrencyPrice;
		}
		#endregion ctors
		#region public properties
		public DateTime DateValue
		{
			get
			{
				return DateValue_;
			}
			set
			{
				DateValue_ = value;
			}
		}
        public DateTime DateDelivery
		{
			get
			{
				return DateDelivery_;
			}
			set
			{
				DateDelivery_ = value;
			}
		}
		public double PriceContract
		{
			get
			{
				return PriceContract_;
			}
			set
			{
				PriceContract_ = value;
			}
		}
		public CCurrency CurrencyPrice
		{
			get
			{
				return CurrencyPrice_;
			}
			set
			{
				CurrencyPrice_ = value;
			}
		}
		public override string PositionTypeDescription
		{
			get
			{
				return "Forward";
			}
		}
		public override string PositionParametersDescription
		{
			get
			{
				string ret = "Value Date = " + DateValue.ToShortDateString();
				ret += DescriptionDelimiter + "Delivery Date = " + DateDelivery.ToShortDateString();
				// A zero price counts as not set and is left out; the currency is shown only when
				// it differs from the asset's pricing currency.
				if(PriceContract != 0)
				{
					ret += DescriptionDelimiter + "Price = " + PriceContract;
					if(CurrencyPrice != Asset.CurrencyPricing)
						ret += " " + CurrencyPrice.Name;
				}
				return ret;
			}
		}
		#endregion public properties
        #region public methods
        /// <summary>
        /// Forwards that share asset and portfolio still count as different positions if their
        /// dates, price or price currency differ.
        /// </summary>
        public override bool Equals(CPosition position, CPortfolioPositionsAggregateContext context)
        {
            CPositionForward tmp = position as CPositionForward;
			bool b = tmp != null 
				&& base.Equals(position, context)
				&& DateValue == tmp.DateValue //даты валют одинаковые
				&& DateDelivery == tmp.DateDelivery //даты поставок одинаковые
				&& PriceContract == tmp.PriceContract //цены одинаковые
				&& CurrencyPrice == tmp.CurrencyPrice; //цены указаны в одной и той же валюте
			return b;
        }
        #endregion public methods

		public override CTrade GetTrade(CMarketArgumentsValues args)
		{
			CTradeForward trade = (CTradeForward)CTradeForwardTypeInfo.Instance.CreateTrade();
			trade.Asset = Asset;
			trade.Quantity = Quantity;
			// The position keeps no trade date: the trade is dealt on the valuation date, so that
			// it is concluded there and its flows are valued.
			trade.DateTrade = args.Date;
			trade.DateValue = DateValue;
			trade.DateDelivery = DateDelivery;
			trade.PriceContract = PriceContract;
			trade.CurrencyPrice = CurrencyPrice;
			return trade; 
		}


	}
}
