/*
 * Stores a margin call as a database row through XPO and values it in a chosen currency. Related
 * records are kept as references that read back as shared placeholder objects from CPlNullObjects
 * instead of null. Each reference also has an integer Id counterpart that looks the record up in
 * App.Db. The quantity and its direction share one signed field. Value combines status, dates, FX
 * conversion, market prices and Assessment into a signed amount, while PropertiesToShow,
 * GetPropertyNameDisplay and PropertiesInfo describe the fields for display and editing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using Raldevel;
using Raldevel.Trades;
using DbCollection;
using Settings;
using BaseClasses;
using DraroVel.Formats;

namespace DbObjects
{
	/// <summary>
	/// Maps the class to the MarginCalls table. With OnlyDeclaredAsPersistent, only the private
	/// fields below that carry Persistent get columns, so the public wrapper properties add none.
	/// </summary>
	[Persistent("MarginCalls")]
	[DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent)]
	public class CMarginCall : CXpoObject, BaseClasses.IPropertiesInfo, Settings.IPropertiesInfo
	{
		/// <summary>
		/// Reference fields hold null when no record is set, and the matching properties translate
		/// that to and from the CPlNullObjects placeholders.
		/// </summary>
		[Persistent("UnderlyingId")]
		CAsset Underlying_= null;
		[Persistent("AssetId")]
		CAsset Asset_= null;
		[Persistent("CtptId")]
		CCtpt Ctpt_= null;
		[Persistent("BranchId")]
		CCtpt Branch_= null;
		[Persistent("BeneficiaryId")]
		CCtpt Beneficiary_= null;
		[Persistent("PortfolioId")]
		CPortfolio Portfolio_= null;
		[Persistent("TraderId")]
		CTrader Trader_= null;
		/// <summary>
		/// The sign of this field is the direction, where zero or positive means we receive, and
		/// its magnitude is Quantity.
		/// </summary>
		[Persistent("QuantitySign")]
		double QuantitySign_;
		/// <summary>
		/// Multiplier applied by Value when useAssessment is true; the default 1.0 leaves the value
		/// unchanged.
		/// </summary>
		[Persistent("Assessment")]
		double Assessment_ = 1.0;
		[Persistent("Rate")]
		double Rate_ = 0.0;
		[Persistent("Status")]
		enmTradesStatuses Status_ = enmTradesStatuses.Saved;
		[Persistent("IsAvailableNow")]
		bool IsAvailableNow_ = false;
		[Persistent("IsRegular")]
		bool IsRegular_ = false;
		/// <summary>
		/// Both dates default to the day on which the instance is constructed.
		/// </summary>
		[Persistent("DateMc")]
		DateTime DateMc_ = System.DateTime.Today;
		[Persistent("DateValue")]
		DateTime DateValue_ = System.DateTime.Today;

		public CMarginCall(): base()
		{
		}
		public CMarginCall(DevExpress.Xpo.Session session): base(session)
		{
		}
		#region Properties

		public int Id
		{
			get
			{
				return base.ObjectId;
			}
		}
		/// <summary>
		/// Reads the Id of Underlying, which is the placeholder asset's Id when none is set. The
		/// setter resolves the id through AssetsDb and stores the result via Underlying, so an id
		/// that yields the placeholder clears the field.
		/// </summary>
		public int UnderlyingId
		{
			get
			{
				return Underlying.Id;
			}
			set
			{
				Underlying = (CAsset)App.Db.AssetsDb.GetObject(value);
			}
		}
		/// <summary>
		/// The placeholder check on both sides spares callers any null checks while the stored
		/// column stays empty for "none".
		/// </summary>
		public CAsset Underlying
		{
			get
			{
				return Underlying_ == null ? CPlNullObjects.Instance.NullAsset : Underlying_;
			}
			set
			{
				Underlying_ = value == CPlNullObjects.Instance.NullAsset ? null : value;
			}
		}
		public int AssetId
		{
			get
			{
				return Asset.Id;
			}
			set
			{
				Asset = (CAsset)App.Db.AssetsDb.GetObject(value);
			}
		}
		public CAsset Asset
		{
			get
			{
				return Asset_ == null ? CPlNullObjects.Instance.NullAsset : Asset_;
			}
			set
			{
				Asset_ = value == CPlNullObjects.Instance.NullAsset ? null : value;
			}
		}
		public int CtptId
		{
			get
			{
				return Ctpt.Id;
			}
			set
			{
				Ctpt = (CCtpt)App.Db.CtptsDb.GetObject(value);
			}
		}
		public CCtpt Ctpt
		{
			get
			{
				return Ctpt_ == null ? CPlNullObjects.Instance.NullCtpt : Ctpt_;
			}
			set
			{
				Ctpt_ = value == CPlNullObjects.Instance.NullCtpt ? null : value;
			}
		}
		/// <summary>
		/// Branch and Beneficiary are looked up in the same CtptsDb as Ctpt and share its NullCtpt
		/// placeholder.
		/// </summary>
		public int BranchId
		{
			get
			{
				return Branch.Id;
			}
			set
			{
				Branch = (CCtpt)App.Db.CtptsDb.GetObject(value);
			}
		}
		public CCtpt Branch
		{
			get
			{
				return Branch_ == null ? CPlNullObjects.Instance.NullCtpt : Branch_;
			}
			set
			{
				Branch_ = value == CPlNullObjects.Instance.NullCtpt ? null : value;
			}
		}
		public int BeneficiaryId
		{
			get
			{
				return Beneficiary.Id;
			}
			set
			{
				Beneficiary = (CCtpt)App.Db.CtptsDb.GetObject(value);
			}
		}
		public CCtpt Beneficiary
		{
			get
			{
				return Beneficiary_ == null ? CPlNullObjects.Instance.NullCtpt : Beneficiary_;
			}
			set
			{
				Beneficiary_ = value == CPlNullObjects.Instance.NullCtpt ? null : value;
			}
		}
		public int PortfolioId
		{
			get
			{
				return Portfolio.Id;
			}
			set
			{
				Portfolio = (CPortfolio)App.Db.PortfoliosDb.GetObject(value);
			}
		}
		public CPortfolio Portfolio
		{
			get
			{
				return Portfolio_ == null ? CPlNullObjects.Instance.NullPortfolio : Portfolio_;
			}
			set
			{
				Portfolio_ = value == CPlNullObjects.Instance.NullPortfolio ? null : value;
			}
		}
		public int TraderId
		{
			get
			{
				return Trader.Id;
			}
			set
			{
				Trader = (CTrader)App.Db.TradersDb.GetObject(value);
			}
		}
		public CTrader Trader
		{
			get
			{
				return Trader_ == null ? CPlNullObjects.Instance.NullTrader : Trader_;
			}
			set
			{
				Trader_ = value == CPlNullObjects.Instance.NullTrader ? null : value;
			}
		}
		public double QuantitySign
		{
			get
			{
				return QuantitySign_;
			}
			set
			{
				QuantitySign_ = value;
			}
		}
		/// <summary>
		/// Setting Quantity keeps the current direction: with QuantitySign -5, Quantity = 3 stores
		/// -3. The value passed in is not made absolute, so a negative argument turns the stored
		/// sign against the direction.
		/// </summary>
		public double Quantity
		{
			get
			{
				return Math.Abs(QuantitySign);
			}
			set
			{
				QuantitySign = value * (IsWeReceive ? 1: -1);
			}
		}
		/// <summary>
		/// Switching direction keeps the magnitude: with QuantitySign 4, IsWeReceive = false gives
		/// -4. At zero quantity the result -0.0 still compares &gt;= 0, so the direction reads as
		/// receive.
		/// </summary>
		public bool IsWeReceive
		{
			get
			{
				return QuantitySign_ >= 0;
			}
			set
			{
				QuantitySign = Quantity * (value ? 1: -1);
			}
		}
		public double Assessment
		{
			get
			{
				return Assessment_;
			}
			set
			{
				Assessment_ = value;
			}
		}
		public double Rate
		{
			get
			{
				return Rate_;
			}
			set
			{
				Rate_ = value;
			}
		}
		public enmTradesStatuses Status
		{
			get
			{
				return Status_;
			}
			set
			{
				Status_ = value;
			}
		}
		public bool IsAvailableNow
		{
			get
			{
				return IsAvailableNow_;
			}
			set
			{
				IsAvailableNow_ = value;
			}
		}
		public bool IsRegular
		{
			get
			{
				return IsRegular_;
			}
			set
			{
				IsRegular_ = value;
			}
		}
		/// <summary>
		/// Mirrors IsRegular with no field of its own, so setting either property changes both.
		/// </summary>
		public bool IsAdditional
		{
			get
			{
				return !IsRegular;
			}
			set
			{
				IsRegular = !value;
			}
		}
		public DateTime DateMc
		{
			get
			{
				return DateMc_;
			}
			set
			{
				DateMc_ = value;
			}
		}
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

		#endregion // Properties

		#region IPropertyInfo

		/// <summary>
		/// These names must match property names on this class; Quantity and IsWeReceive are shown
		/// in place of QuantitySign.
		/// </summary>
		public string[] PropertiesToShow
		{
			get
			{
				return new string[] {"Id", "Underlying", "Asset", "Ctpt", "Branch", "Beneficiary",
									 "Portfolio", "Trader",
									 "IsWeReceive", "Quantity",
									 "Assessment", "Rate", "Status", "IsAvailableNow", "IsRegular",
									 "DateMc", "DateValue"};
			}
		}
		public string[] PropertiesToEdit
		{
			get
			{
				return null;
			}
		}
		/// <summary>
		/// Gives labels for six properties; any other name, including an unknown one, comes back
		/// unchanged.
		/// </summary>
		public string GetPropertyNameDisplay(string propertyName)
		{
			if (propertyName == "Id") return "ID";
			else if (propertyName == "IsAvailableNow") return "Is Available";
			else if (propertyName == "IsRegular") return "Is Regular";
			else if (propertyName == "IsWeReceive") return "We Receive";
			else if (propertyName == "DateMc") return "Date";
			else if (propertyName == "DateValue") return "Value Date";
			else return propertyName;
		}

		#endregion // IPropertyInfo

		public override string ToString()
		{
			return "Margin Call";
		}
		#region Behavioral

		/// <summary>
		/// Delegates to CStatuses, so the set of active statuses is defined there and not per
		/// margin call.
		/// </summary>
		public static enmTradesStatuses[] ActiveStatuses
		{
			get
			{
				return Raldevel.Trades.CStatuses.Instance.ActiveStatuses;
			}
		}
		/// <summary>
		/// Builds an ArrayList from the array on each call and compares boxed enum values. A status
		/// missing from the list makes Value return 0.
		/// </summary>
		public bool HasActiveStatus
		{
			get
			{
				return new System.Collections.ArrayList(ActiveStatuses).Contains(Status);
			}
		}
		/// <summary>
		/// Returns 0 when the status is not active, or when the value date is still after today and
		/// IsAvailableNow is false. A currency asset is valued as its FX conversion into currencyId
		/// times the signed quantity. Any other asset is valued as today's middle price times the
		/// FX rate from its pricing currency, times the signed quantity. Example: QuantitySign
		/// -100, middle 2.5, FX 1.1 and Assessment 0.9 give -100 * 2.5 * 1.1 * 0.9 = -247.5.
		/// </summary>
		public double Value(int currencyId, int datasetId, bool useAssessment)
		{
			double res;
			
			// A DateValue equal to today counts as reached, because only a strictly later date
			// blocks the value.
			if (!HasActiveStatus || (DateTime.Today < DateValue && !IsAvailableNow)) res= 0;
			else if (Asset.Type == enmAssetTypes.Currency)
			{
				res = App.Db.FxRatesService.Convert(datasetId, AssetId, currencyId);
				res *= QuantitySign;
			}
			else
			{	// Текущая цена валютной пары
				// The price is taken for today, whatever DateMc or DateValue hold.
				CMarketObjectKey key = CMarketObjectKeyFactory.Instance.CreatePriceKey(AssetId, DateTime.Today, true, datasetId);
				CMarketObject objPrice = App.Db.MarketService.GetMarketObject(key);
				res = objPrice.Middle;
				// Конвертируем цену в нужную валюту
				double rate = App.Db.FxRatesService.Convert(datasetId, Asset.CurrencyPricingId, currencyId);
				res *= rate;
				// Умножаем на количество
				res *= QuantitySign;
			}
			// Assessment is applied last, on every branch including the zero result.
			if (useAssessment) res *= Assessment;
			return res;
		}
		/// <summary>
		/// Shortcut that always applies Assessment.
		/// </summary>
		public double Value(int currencyId, int datasetId)
		{
			return Value(currencyId, datasetId, true);
		}

		#endregion // Behavioral

		#region Settings.IPropertyInfo Members

		/// <summary>
		/// Builds a new collection on every read, so the choice lists taken from App.Db reflect the
		/// data at that moment. Id is the only entry added with its flag set to false.
		/// </summary>
		public CPropertyInfoCollection PropertiesInfo
		{
			get
			{
				CPropertyInfoCollection propertyInfos;

				propertyInfos = new CPropertyInfoCollection(this.GetType());

				#region Add

				propertyInfos.Add("Id", "ID", "", "", typeof(object), false);
				propertyInfos.Add("DateMc", "Date", "", "", typeof(object), true);
				propertyInfos.Add("IsWeReceive", "We Receive", "", "", typeof(object), true);
				propertyInfos.Add("Quantity", "Quantity", "", "", typeof(object), true);
				propertyInfos.Add("Asset", "Asset", "", "", typeof(object), true, App.Db.Assets.CreateAssetsCollection());
				propertyInfos.Add("Assessment", "Assessment", "", "", typeof(object), true, CFormats.Instance.Percent);
				// Ctpt and Branch draw on the same GetCtptsCollectionToDisplay with its two flags
				// swapped.
				propertyInfos.Add("Ctpt", "Ctpt", "", "", typeof(object), true, App.Db.Ctpts.GetCtptsCollectionToDisplay(true, false));
				propertyInfos.Add("Underlying", "Underlying", "", "", typeof(object), true, App.Db.Assets.CreateAssetsCollection());
				propertyInfos.Add("Branch", "Branch", "", "", typeof(object), true, App.Db.Ctpts.GetCtptsCollectionToDisplay(false, true));
				propertyInfos.Add("Portfolio", "Portfolio", "", "", typeof(object), true, App.Db.Portfolios.Collection);
				propertyInfos.Add("Trader", "Trader", "", "", typeof(object), true, App.Db.Traders.Collection);
				propertyInfos.Add("Rate", "Rate", "", "", typeof(object), true, CFormats.Instance.Percent);

				// Status choices are the display names of every enmTradesStatuses value except
				// Undefined. Removal goes by display name, so it depends on GetEnumDisplayName
				// returning the same string that appears in the list.
				List<String> collEnumsStatus = new List<string>(CReflectionFunctions.Instance.GetEnumDisplayNames(typeof(enmTradesStatuses)));
				collEnumsStatus.Remove(CReflectionFunctions.Instance.GetEnumDisplayName(enmTradesStatuses.Undefined));
				propertyInfos.Add("Status", "Status", "", "", typeof(enmTradesStatuses), true, collEnumsStatus);

				#endregion // Add

				return propertyInfos;
			}
		}
		#endregion        
	}
}
