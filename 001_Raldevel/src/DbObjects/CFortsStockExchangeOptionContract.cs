/*
 * Defines an exchange option whose underlying is a stock futures contract. A new instance defaults
 * to CFuturesExchange.FortsFuturesExchange, a Rur settlement currency and the first known
 * CFortsStockFuturesContract. Expiry dates are derived from the underlying contract's expiry and a
 * holiday calendar in the application settings. PropertiesInfo builds its own list of entries
 * rather than extending the base one. Some of those entries appear only when a trades setting asks
 * for them.
 */
using System;
using DevExpress.Xpo;

using Raldevel.Trades;
using Raldevel.Curves;
using Settings;

using DbCollection;

namespace DbObjects
{
	#region CFortsStockExchangeOptionContract

	[MapInheritance(MapInheritanceType.ParentTable)]
	[DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent)]
	public class CFortsStockExchangeOptionContract : CExchangeOptionContract
	{
		#region LifeCycle

		/// <summary>
		/// Only this constructor applies defaults. The session constructor, which XPO uses when
		/// loading a stored object, keeps the loaded values.
		/// </summary>
		public CFortsStockExchangeOptionContract()
		{
			this.FuturesExchange = CFuturesExchange.FortsFuturesExchange;
			this.SettlementCurrency = Raldevel.App.Db.Assets.Rur;

			// Keeps an underlying that is already a stock futures contract. Otherwise it takes the
			// first one listed, and leaves the underlying unchanged when the list is empty.
			if (!(this.UnderlyingFuturesContract is CFortsStockFuturesContract))
				if (CFortsStockFuturesContract.FortsStockFuturesContracts.Count > 0)
					this.UnderlyingFuturesContract = (CFortsStockFuturesContract)CFortsStockFuturesContract.FortsStockFuturesContracts[0];
		}

		public CFortsStockExchangeOptionContract(Session session) : base(session) {}

		/// <summary>
		/// UnderlyingFuturesContract must be set, since it is read here. Starts from the
		/// underlying's expiry day when that falls in the requested month, else from the 14th, then
		/// steps back two days, skipping calendar holidays. For example, starting from the 14th
		/// with the 13th a holiday, the first step lands on the 12th and the second on the 11th.
		/// </summary>
		protected override DateTime GetDateExpiry(int year, int month)
		{
			int day = year == this.UnderlyingFuturesContract.DateExpiry.Year && month == this.UnderlyingFuturesContract.DateExpiry.Month ? this.UnderlyingFuturesContract.DateExpiry.Day : 14;
			int i = day;
			for(int n = 0; n < 2; ++n)
			{
				i--;
				while(Raldevel.App.ApplicationSettings.CalculationSettings.CalendarForForts.IsHoliday(new DateTime(year, month, i))) i--;
			}
			return new DateTime(year, month, i);
		}

		#endregion

		#region Properties

		public override CPropertyInfoCollection PropertiesInfo
		{
			get
			{
				// Uses a new collection rather than base.PropertiesInfo, so only the entries added
				// here appear, in this order.
				CPropertyInfoCollection propertiesInfo = new CPropertyInfoCollection(this.GetType());

				bool showAdditionalPropertiesForNonUniversalFORTSContracts = CTradesSettings.Instance.ShowAdditionalPropertiesForNonUniversalFORTSContracts;

				propertiesInfo.Add("ObjectId", "ID", "", "", typeof(int), false);
				propertiesInfo.Add("FuturesExchange", "Futures Exchange", "", "", typeof(CFuturesExchange), false);
				propertiesInfo.Add("UnderlyingFuturesContract", "Underlying Futures Contract", "", "", typeof(CFuturesContract), true, CFortsStockFuturesContract.FortsStockFuturesContracts);
				propertiesInfo.Add("CallOrPut", "Call / Put", "", "", typeof(enmCallPut), true);
				// Quantity, PriceMultiplier and SettlementCurrency are listed only when
				// CTradesSettings enables the additional properties.
				if (showAdditionalPropertiesForNonUniversalFORTSContracts)
				{
					propertiesInfo.Add("Quantity", "Quantity", "", "", typeof(double), false);
					propertiesInfo.Add("PriceMultiplier", "Price Multiplier", "", "", typeof(double), false);
				}
				propertiesInfo.Add("StrikeInBaseAssetUnits", "Strike In Base Asset Units", "", "", typeof(double), true);
				propertiesInfo.Add("StrikeInContractUnits", "Strike In Futures Contract Units", "", "", typeof(double), true);
				propertiesInfo.Add("MonthExpiryName", "Expiry Month", "", "", typeof(enmMonth), true);
				propertiesInfo.Add("YearExpiry", "Expiry Year", "", "", typeof(int), true, YearExpiryList);
				propertiesInfo.Add("DateExpiry", "Expiry Date", "", "", typeof(DateTime), true);
				if (showAdditionalPropertiesForNonUniversalFORTSContracts)
					propertiesInfo.Add("SettlementCurrency", "Settlement Currency", "", "", typeof(CCurrency), false);
				propertiesInfo.Add("ShortExchangeCode", "Short Exchange Code", "", "", typeof(string), true);
				propertiesInfo.Add("LongExchangeCode", "Long Exchange Code", "", "", typeof(string), true);

				return propertiesInfo;
			}
		}

		public override string FormTitleText
		{
			get
			{
				return "FORTS Exchange Option Contract on Stock";
			}
		}

		#endregion
	}

	#endregion
}
