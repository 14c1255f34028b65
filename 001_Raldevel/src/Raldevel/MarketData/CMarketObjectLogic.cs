/*
 * A lazily created singleton carries two settings flags. Static helpers map a market object type
 * to captions, key property paths, selectable asset and currency lists, and a new market object
 * instance. Another group wires three combos (market type, asset, price currency) to a universal
 * key: SetupDraroVel builds the combos and registers them under the ZCKey names, and the caller
 * passes the changed name to SetSingleView to sync the key, lists and labels. A last helper finds
 * loaded assemblies by their company attribute.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Globalization;

using DevExpress.XtraEditors;

using BaseClasses;
using DbCollection;
using DbObjects;
using DraroVel;

namespace Raldevel.MarketData
{
	//
	///	Die Klasse CMarketObjectLogic stellt Hilfsfunktionen fuer Market Objects bereit und stellt ein Singleton dar.
	/// </summary>
	public class CMarketObjectLogic
	{
		#region Singleton

		//
		///	Liefert die einzige Instance der Klasse <see cref="Raldevel.MarketData.CMarketObjectLogic"/>.
		/// </summary>
		public static CMarketObjectLogic Instance
		{
			// Double-checked locking: the unlocked test skips the lock once the instance exists,
			// and the locked test keeps two threads from each creating one.
			get
			{
				// Ist die einzige Instance schon vorhanden ?
				if( Instance_ == null )
				{
					lock ( SyncObj )
					{
						if( Instance_ == null )
						{
							// Einzige Instance erstellen
							Instance_ = new CMarketObjectLogic();
						}
					}
				}
				// Einzige Instance der Berechnungsklasse zurueckliefern
				return Instance_;
			}
		}

		//
		///	Privater Konstruktor für die Klasse <see cref="Raldevel.MarketData.CMarketObjectLogic"/>.
		/// </summary>
		private CMarketObjectLogic()
		{
		}

		//
		/// Die einzige Instance der Klasse Raldevel.MarketData.CMarketObjectLogic
		/// </summary>
		private static CMarketObjectLogic Instance_;
		private static readonly Object SyncObj = new Object();
		#endregion

		#region Properties

		/// <summary>
		/// These flags are only stored here; other code reads them.
		/// </summary>
		public bool UseUnitOfWorkForExcelLinks
		{
			get
			{
				return UseUnitOfWorkForExcelLinks_;
			}
			set
			{
				UseUnitOfWorkForExcelLinks_ = value;
			}
		}

		public bool GetExcelLinksAtStartup
		{
			get
			{
				return GetExcelLinksAtStartup_;
			}
			set
			{
				GetExcelLinksAtStartup_ = value;
			}
		}
		#endregion

		#region Fields

		private bool UseUnitOfWorkForExcelLinks_;
		private bool GetExcelLinksAtStartup_ = true;
		#endregion

		#region Static
		/// <summary>
		/// Property paths relative to a market object; the _D variants point at display-name
		/// properties.
		/// </summary>
		public const string ASSET = "Key.Asset";
		public const string FUTURES_CONTRACT = "Key.FuturesContract";
		public const string PRICE_CURRENCY = "Key.PriceCurrency";
		public const string DATASET = "Key.Dataset";
		public const string DATE = "Key.Date";
		public const string IS_CURRENT = "Key.IsCurrent";
		public const string BID = "Bid";
		public const string ASK = "Ask";
		public const string MIDDLE = "Middle";
		public const string TYPE = "Key.MarketObjectTypeString";

		public const string ASSET_D = "Key.AssetName";
		public const string FUTURES_CONTRACT_D = "Key.FuturesContract.Name";
		public const string PRICE_CURRENCY_D = "Key.PriceCurrencyName";
		public const string DATASET_D = "Key.DatasetName";
		public const string DATE_D = "Key.DateObject";

		public const string N_A = "n. a.";
		/// <summary>
		/// These are the names the combos are registered under, and the change key given to
		/// SetHardSingleView is compared against them.
		/// </summary>
		public const string ZCKeyMarketType = "MarketType";
		public const string ZCKeyAsset = "Asset";
		public const string ZCKeyPriceCurrency = "PriceCurrency";

		/// <summary>
		/// For example, FxRate gives "Dealing Currency", while Price and Volatility fall to the
		/// default "Asset".
		/// </summary>
		public static string GetAssetName(enmMarketObjectType type)
		{
			switch(type)
			{
				case enmMarketObjectType.Percent: return "Currency";
				case enmMarketObjectType.FxRate: return "Dealing Currency";
				case enmMarketObjectType.FuturesPrice: return "Futures Contract";
				default: return ZCKeyAsset;
			}
		}

		public static string GetPriceCurrencyName(enmMarketObjectType type)
		{
			return type == enmMarketObjectType.FxRate ? "Pricing Currency" : "Price Currency";
		}

		public static string GetAssetKeyName(enmMarketObjectType type)
		{
			// Futures keys reference a contract; every other type references an asset.
			return type == enmMarketObjectType.FuturesPrice
				? FUTURES_CONTRACT
				: ASSET;
		}

		public static string GetPriceCurrencyKeyName(enmMarketObjectType type)
		{
			// The type is ignored; the path is the same for all types.
			return PRICE_CURRENCY;
		}

		/// <summary>
		/// Percent and FuturesPrice lists are sorted; the others keep source order, and unlisted
		/// types give an empty list. A new ArrayList is always returned, so callers may change it.
		/// </summary>
		public static IList GetAssetPossibleValues(enmMarketObjectType type)
		{
		    ArrayList list = new ArrayList();
			if(type == enmMarketObjectType.Percent)
			{
				list = new ArrayList(App.Db.Assets.Currencies);
				list.Sort();
			}
			else if(type == enmMarketObjectType.FxRate)
				list = new ArrayList(App.Db.Assets.CurrenciesWithoutDeposit);
			else if(type == enmMarketObjectType.Volatility)
				list = new ArrayList(App.Db.Assets.CreateAssetsCollection
					(
						new enmAssetTypes[] { enmAssetTypes.Stock, enmAssetTypes.Bond, enmAssetTypes.Currency, enmAssetTypes.Index }
					)
					);
			else if(type == enmMarketObjectType.Price)
				list = new ArrayList(App.Db.Assets.CreateAssetsCollection
										(
											new enmAssetTypes[] { enmAssetTypes.Stock, enmAssetTypes.Bond, enmAssetTypes.Index }
										)
										);
			else if(type == enmMarketObjectType.FuturesPrice)
			{
				list = new ArrayList(App.Db.FuturesContractsCache.Values);
				list.Sort();
			}
			return list;
		}

		public static IList GetPriceCurrencyPossibleValues(enmMarketObjectType type)
		{
			ArrayList list;
			// Percent and FuturesPrice get an empty list.
			if(!UsePriceCurrency(type)) 
				list = new ArrayList();
			else
				list = new ArrayList(App.Db.Assets.CurrenciesWithoutDeposit);
			return list;
		}

		public static bool UsePriceCurrency(enmMarketObjectType type)
		{
			bool use = 
				type == enmMarketObjectType.Price ||
				type == enmMarketObjectType.Volatility ||
				type == enmMarketObjectType.FxRate
				;
			return use;
		}

		public static bool EnablePriceCurrency(enmMarketObjectType type)
		{
			// FxRate is always enabled; Price and Volatility depend on a view setting; all other
			// types are disabled.
			bool enable = 
				((type == enmMarketObjectType.Price || type == enmMarketObjectType.Volatility) && App.ApplicationSettings.ViewSettings.EnablePriceCurrency) ||
				type == enmMarketObjectType.FxRate
				;
			return enable;
		}

		public static bool UsePercentFormat(enmMarketObjectType type)
		{
			return type == enmMarketObjectType.Volatility || type == enmMarketObjectType.Percent;
		}

		public static string GetMarketObjectFormText(enmMarketObjectType type)
		{
			return CReflectionFunctions.Instance.GetEnumDisplayName(type);
		}
		
		/// <summary>
		/// Types not listed give an empty string.
		/// </summary>
		public static string GetMarketObjectsFormText(enmMarketObjectType type)
		{
			string menuText = "";
			if(type == enmMarketObjectType.Price) menuText = "Prices";
			else if(type == enmMarketObjectType.Percent) menuText = "Percent Rates";
			else if(type == enmMarketObjectType.Volatility) menuText = "Volatilities";
			else if(type == enmMarketObjectType.FxRate) menuText = "FX Rates";
			else if(type == enmMarketObjectType.FuturesPrice) menuText = "Futures Prices";
			return menuText;
		}
		
		//
		///	Erstellt ein MarketObject.
		/// </summary>
		/// <param name="type">Der Typ des MarketObjects.</param>
		/// <returns>Bei Price oder FxRate ein neues CMarketObject, bei Percent, Volatility oder FuturesPrice ein neues CPercent-, CVolatility- oder CFuturesPrice-Objekt, sonst null</returns>
		public static CMarketObject CreateMarketObject(enmMarketObjectType type)
		{
			// Price and FxRate share CMarketObject and need the type set explicitly. Percent,
			// Volatility and FuturesPrice get their own subclasses, and any other type gives null.
			CMarketObject marketObject = null;
			if(type == enmMarketObjectType.Price || type == enmMarketObjectType.FxRate)
			{
				marketObject = new CMarketObject();
				marketObject.Key.MarketObjectType = type;
			}
			else
			{
				if(type == enmMarketObjectType.Percent) marketObject = new CPercent();
				else if(type == enmMarketObjectType.Volatility) marketObject = new CVolatility();
				else if(type == enmMarketObjectType.FuturesPrice) marketObject = new CFuturesPrice();
			}
			return marketObject;
		}
		#endregion

		#region Common Functions

		public static DraroVel.CDraroVel SetupDraroVel(CMarketUniversalKey universalKey, ComboBoxEdit cmbMarketType, ComboBoxEdit cmbPriceCurrency, ComboBoxEdit cmbAsset, ref CCombo czMarketType, ref CCombo czAsset, ref CCombo czPriceCurrency, CDraroVel.ChangedEventHandler changed)
		{
			// The asset and currency combos are filled for the key's current type; the three
			// combos are also returned through the ref parameters.
			czMarketType = CCombos.CreateComboMarketObjectType(cmbMarketType, false, "");
			czAsset = CCombos.CreateComboAsset((Control)cmbAsset, false, "", universalKey.MarketObjectType);
			czPriceCurrency = CCombos.CreateComboCurrency((Control)cmbPriceCurrency, false, "", universalKey.MarketObjectType);

			CDraroVel cdraroVel = new CDraroVel();
			cdraroVel.Add(ZCKeyMarketType, czMarketType);
			cdraroVel.Add(ZCKeyAsset, czAsset);
			cdraroVel.Add(ZCKeyPriceCurrency, czPriceCurrency);
			cdraroVel.Changed += changed;
			return cdraroVel;
		}
		public static void SetSingleObject(CMarketUniversalKey universalKey, CCombo czMarketType, CCombo czAsset, CCombo czPriceCurrency)
		{
			// The market-type combo must hold a value, since unboxing null into the enum throws;
			// null asset or currency values pass through.
			universalKey.MarketObjectType = (enmMarketObjectType)czMarketType.Value;
			universalKey.FirstKey = (CXpoObject)czAsset.Value;
			universalKey.SecondKey = (CXpoObject)czPriceCurrency.Value;
		}

		public static void SetSingleView(CMarketUniversalKey universalKey, Label lblAsset, Label lblPriceCurrency, CCombo czMarketType, CCombo czAsset, CCombo czPriceCurrency, object key)
		{
			// The key is written from the combos, and again when the hard step reconfigured them;
			// the light step then pushes the key back into the combos and labels.
			SetSingleObject(universalKey, czMarketType, czAsset, czPriceCurrency);
			if(SetHardSingleView(universalKey,czAsset,czPriceCurrency,key)) SetSingleObject(universalKey, czMarketType, czAsset, czPriceCurrency);
			SetLightSingleView(universalKey, lblAsset, lblPriceCurrency, czMarketType, czAsset, czPriceCurrency);
		}
		private static void SetLightSingleView(CMarketUniversalKey universalKey, Label lblAsset, Label lblPriceCurrency, CCombo czMarketType, CCombo czAsset, CCombo czPriceCurrency)
		{
			// For example, FxRate gives the labels "Dealing Currency:" and "Pricing Currency:".
			lblAsset.Text = GetAssetName(universalKey.MarketObjectType) + ":";
			lblPriceCurrency.Text = GetPriceCurrencyName(universalKey.MarketObjectType) + ":";
			czMarketType.Value = universalKey.MarketObjectType;
			czAsset.Value = universalKey.FirstKey;
			czPriceCurrency.Value = universalKey.SecondKey;
		}
		/// <summary>
		/// Returns true whenever it reconfigured the combos or set one of their values, telling
		/// SetSingleView to copy the combo values into the key again.
		/// </summary>
		private static bool SetHardSingleView(CMarketUniversalKey universalKey, CCombo czAsset, CCombo czPriceCurrency, object key)
		{
			bool changed = false;
			if
				(
				(string)key == ZCKeyMarketType ||
				(string)key == ZCKeyAsset && universalKey.MarketObjectType == enmMarketObjectType.FxRate
				)
			{
				ArrayList assetItems = new ArrayList(GetAssetPossibleValues(universalKey.MarketObjectType));
				ArrayList currencyItems = new ArrayList(GetPriceCurrencyPossibleValues(universalKey.MarketObjectType));
				// Only a type change reloads the asset list; an FX asset change rebuilds just the
				// currency list.
				if((string)key == ZCKeyMarketType)
				{
					czAsset.Setup(assetItems, false, "", false);
					czPriceCurrency.Setup(currencyItems, false, "", false);
				}
				if(universalKey.MarketObjectType == enmMarketObjectType.FxRate)
				{
					// Drops the chosen dealing currency from the pricing list, so an FX pair
					// cannot use one currency on both sides.
					currencyItems.Remove(czAsset.Value);
					czPriceCurrency.Setup(currencyItems, false, "", false);
				}
				czPriceCurrency.Control.Enabled = EnablePriceCurrency(universalKey.MarketObjectType);
				changed = true;
			}
			if(((string)key == ZCKeyMarketType || (string)key == ZCKeyAsset) && (universalKey.MarketObjectType == enmMarketObjectType.Price || universalKey.MarketObjectType == enmMarketObjectType.Volatility))
			{
				// For Price or Volatility, the price currency follows the selected asset's pricing
				// currency; the asset combo must then hold a CAsset.
				czPriceCurrency.Value = ((CAsset)czAsset.Value).CurrencyPricing;
				changed = true;
			}

			return changed;
		}

		#endregion
		#region Assemblies

		public const string CompanyName = "Northwind Labs";

		public static Assembly[] GetOwnAssemblies()
		{
			List<Assembly> assemblies = new List<Assembly>();
			Assembly[] array = AppDomain.CurrentDomain.GetAssemblies();
			// Checks only assemblies already loaded into the current domain, comparing the company
			// attribute with CompanyName case-insensitively under the invariant culture.
			foreach(Assembly assembly in array)
			{
				object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), true);
				foreach(AssemblyCompanyAttribute att in attributes)
				{
					string company = att.Company;
					if(String.Compare(company, CompanyName, true, CultureInfo.InvariantCulture) == 0)
					{
						assemblies.Add(assembly);
						// Stops after the first match so an assembly with several company
						// attributes is added once.
						break;
					}
				}
			}
			return assemblies.ToArray();
		}

		public static Version GetAssemblyVersion(Assembly assembly)
		{
			return assembly.GetName().Version;
		}
		#endregion
	}
}
