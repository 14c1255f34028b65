using System;
using DbObjects;

namespace Raldevel.Trades
{
	/// <summary>
	/// Creates new trades filled with the application defaults (CDefaultValues): today's trade date,
	/// the default asset, portfolio, counterparty, branch and trader, one unit bought.
	/// </summary>
	public class CTradesFactory
	{
		private static CTradesFactory Instance_;

		private CTradesFactory()
		{
		}

		/// <summary>
		/// Lazily created single instance, reached only through this property.
		/// </summary>
		public static CTradesFactory Instance
		{
			get
			{
				if (Instance_ == null)
					Instance_ = new CTradesFactory();
				return Instance_;
			}
		}

		#region Creation

		/// <summary>
		/// A forward settled on the spot date: value and delivery dates are the trade date plus the
		/// asset's days to spot.
		/// </summary>
		public CTradeForward CreateFixedForward()
		{
			CTradeForward trade = new CTradeForward();
			SetTrade(trade);
			trade.DateValue = trade.DateDelivery = trade.DateTrade.AddDays(trade.Asset.DaysToSpot);
			return trade;
		}

		public CTradeOption CreateOption()
		{
			CTradeOption trade = new CTradeOption();
			SetOptionTrade(trade);
			return trade;
		}

		#endregion

		#region Defaults

		/// <summary>
		/// Fills the defaults shared by every option: a European call expiring in six months, the
		/// premium paid on the spot date and value and delivery on the spot date after expiry, as
		/// CTradeOptionView moves them; strike and premium in the asset's pricing currency.
		/// </summary>
		public void SetOptionTrade(CTradeOption trade)
		{
			SetTrade(trade);
			trade.IsCall = true;
			trade.IsEuropean = true;
			trade.DateExpiry = trade.DateTrade.AddMonths(6);
			trade.DatePremium = trade.DateTrade.AddDays(trade.Asset.DaysToSpot);
			trade.DateValue = trade.DateDelivery = trade.DateExpiry.AddDays(trade.Asset.DaysToSpot);
			trade.CurrencyStrike = trade.Asset.CurrencyPricing;
			trade.CurrencyPremium = trade.Asset.CurrencyPricing;
		}

		/// <summary>
		/// Defaults common to all trades.
		/// </summary>
		private void SetTrade(CTrade trade)
		{
			trade.TradeStatus = enmTradesStatuses.Undefined;
			trade.DateTrade = DateTime.Today;
			trade.Asset = CDefaultValues.Instance.DefaultAsset;
			trade.CurrencyPrice = trade.Asset.CurrencyPricing;
			trade.IsBuy = true;
			trade.Quantity = 1;
			trade.Book = CDefaultValues.Instance.DefaultPortfolio;
			trade.Ctpt = CDefaultValues.Instance.DefaultCtpt;
			trade.Branch = CDefaultValues.Instance.DefaultBranch;
			trade.Trader = CDefaultValues.Instance.DefaultTrader;
		}

		#endregion
	}
}
