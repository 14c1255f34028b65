using System;
using System.Collections;
using System.Windows.Forms;

using DbObjects;
using Raldevel;

namespace DraroVel
{
	/// <summary>
	/// Domain combos of the trade and market object forms: currencies, assets, counterparties,
	/// books, branches, traders and market object types, each filled from the App.Db catalogues
	/// and built through CComboFactory. The lists come already sorted (or grouped by asset
	/// type), so the combos keep their order.
	/// </summary>
	public class CCombos
	{
		#region Currencies

		/// <summary>
		/// Currencies without the deposit currencies.
		/// </summary>
		public static CCombo CreateComboCurrency(Control control, bool allEnabled, string allString)
		{
			return CComboFactory.Instance.CreateCombo(control, App.Db.Assets.CurrenciesWithoutDeposit, allEnabled, allString, false);
		}

		/// <summary>
		/// Price currencies that the market object type uses (empty where it has none).
		/// </summary>
		public static CCombo CreateComboCurrency(Control control, bool allEnabled, string allString, Raldevel.enmMarketObjectType marketObjectType)
		{
			ICollection currencies = Raldevel.MarketData.CMarketObjectLogic.GetPriceCurrencyPossibleValues(marketObjectType);
			return CComboFactory.Instance.CreateCombo(control, currencies, allEnabled, allString, false);
		}

		#endregion

		#region Assets

		/// <summary>
		/// Assets of the given types, grouped by type in the order of CAssets.CreateAssetsCollection.
		/// </summary>
		public static CCombo CreateComboAsset(Control control, bool allEnabled, string allString, params enmAssetTypes[] assetTypes)
		{
			ICollection assets = App.Db.Assets.CreateAssetsCollection(assetTypes);
			return CComboFactory.Instance.CreateCombo(control, assets, allEnabled, allString, false);
		}

		/// <summary>
		/// Assets (or currencies, futures contracts) that the market object type is keyed on.
		/// </summary>
		public static CCombo CreateComboAsset(Control control, bool allEnabled, string allString, Raldevel.enmMarketObjectType marketObjectType)
		{
			ICollection assets = Raldevel.MarketData.CMarketObjectLogic.GetAssetPossibleValues(marketObjectType);
			return CComboFactory.Instance.CreateCombo(control, assets, allEnabled, allString, false);
		}

		#endregion

		#region Counterparties, books, branches, traders

		/// <summary>
		/// Counterparties and branches, as CDefaultValues offers them for the default counterparty.
		/// </summary>
		public static CCombo CreateComboCtpt(Control control, bool allEnabled, string allString)
		{
			return CComboFactory.Instance.CreateCombo(control, App.Db.Ctpts.Collection, allEnabled, allString, false);
		}

		/// <summary>
		/// Books are the portfolios.
		/// </summary>
		public static CCombo CreateComboBook(Control control, bool allEnabled, string allString)
		{
			return CComboFactory.Instance.CreateCombo(control, App.Db.Portfolios.Collection, allEnabled, allString, false);
		}

		public static CCombo CreateComboBranch(Control control, bool allEnabled, string allString)
		{
			return CComboFactory.Instance.CreateCombo(control, App.Db.Ctpts.Branches, allEnabled, allString, false);
		}

		public static CCombo CreateComboTrader(Control control, bool allEnabled, string allString)
		{
			return CComboFactory.Instance.CreateCombo(control, App.Db.Traders.Collection, allEnabled, allString, false);
		}

		#endregion

		#region Market object types

		/// <summary>
		/// The values of enmMarketObjectType in their declared order.
		/// </summary>
		public static CCombo CreateComboMarketObjectType(Control control, bool allEnabled, string allString)
		{
			return CComboFactory.Instance.CreateCombo(control, Enum.GetValues(typeof(Raldevel.enmMarketObjectType)), allEnabled, allString, false);
		}

		#endregion
	}
}
