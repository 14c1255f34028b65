/*
 * Holds the abstract persisted base for trades, stored in the Trades table. It keeps dates, linked
 * objects, direction, quantity, prices and cash-settlement data, and derives signed quantities,
 * clean and dirty prices, payments and close dates from them. Each reference property stores null
 * in its field but hands out a null-object sentinel, and has an integer-id twin that resolves
 * through App.Db. Valuation hooks such as Mv, CreditMtm, Delta and Flows return zero or null here
 * for subclasses to override, and CreateFlow and FlowsCashSettledTrade are there for subclasses to
 * build flows with. Validation rules, property metadata and edit rights (CurrencyPayment and
 * Status are locked) serve generic editors, and optimistic locking uses ObjectVersion.
 */
namespace Raldevel.Trades
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using DevExpress.Xpo;
	using BaseClasses;
	using DbObjects;
	using Settings;
	using DbCollection;
	using DraroVel;
	using DraroVel.Validation;
	using Raldevel.Curves;
	//-------------
	[PersistentAttribute("Trades")]
	[DefaultMembersPersistence(DefaultMembersPersistence.Used)]
	[OptimisticLocking("ObjectVersion")]
	[Serializable]
	public abstract class CTrade: ICloneable, IReadable, IHasKey,
		IValidation, IHasChangedEvent, IMembersRights, IPropertiesRights, IMethodsRights, Settings.IPropertiesInfo, IMethodsInfo 
	{
		protected const string CategoryDates_="Dates";
		protected const string CategoryObjects_="Objects";
		protected const string CategoryAssets_="Assets";
		protected const string CategoryMain_="Main Terms";
		/// <summary>
		/// The text of CategoryQuantity_ also serves as the property name "Quantity" in
		/// PropertiesInfo and Constraints, so changing it breaks those lookups.
		/// </summary>
		protected const string CategoryQuantity_="Quantity";
		protected const string CategoryPrice_="Price";
		//--
		[PersistentAlias("ObjectId_")]
		public int ObjectId {get{return ObjectId_;}set{ObjectId_=value;}}
		[Key(true),Persistent("ObjectId")] private int ObjectId_=0;
		//--
		[Persistent("IsCsTrade")] private bool IsCsTrade_=false;
		//--
		[Persistent("DateTrade")] private DateTime DateTrade_;
		[Persistent("DateValue")] private DateTime DateValue_;
		[Persistent("DateDelivery")] private DateTime DateDelivery_;
		/// <summary>
		/// Starting at the null date keeps a new trade unsettled: WasCashSettled needs a real
		/// fixing date, even though CsPayment_ starts at 0 rather than NaN.
		/// </summary>
		[Persistent("DateCsFixing")] private DateTime DateCsFixing_=CNullObjects.Instance.NullDate;
		[Persistent("CsPayment")] private double CsPayment_;
		//--
		[Persistent("BranchId")] private CCtpt Branch_;
		[Persistent("CtptId")] private CCtpt Ctpt_;
		[Persistent("BookId")] private CPortfolio  Book_;
		[Persistent("TraderId")] private CTrader Trader_;
		[Persistent("AssetId")] private CAsset Asset_;
		[Persistent("CurrencyPriceId")] private CCurrency CurrencyPrice_;
		//--
		[Persistent("IsBuy")] private bool IsBuy_=true;
		[Persistent("Quantity")] private double Quantity_;
        //--
		[Persistent("PriceContract")] private double PriceContract_;
		[Persistent("Accrued")] private double Accrued_;
		//--
		[Persistent("IsMarginTrade")] private bool IsMarginTrade_=true;
		//--
		[Persistent("Status")] private enmTradesStatuses TradeStatus_;
		//--
		public CTrade() {}
		/// <summary>
		/// Read resets ObjectId to 0, so a copied trade reports IsNew as true.
		/// </summary>
		public bool IsNew {get{return (ObjectId==0);}}
		//--------------------------------------------------------------
		public int Id {get {return ObjectId;}}
		public virtual string Description {get {return "";}}
		public string ReportDescription {get {return Description;} set {}}
		//--
		//--
		public virtual bool IsOption {get {return (this is CTradeOption);}}
		//-- 12/11/2005
		[Category(CategoryDates_)]
		public static DateTime SetDate(DateTime date)
		{
			// Keeps the calendar day and forces the time to 23:59:00, so any time of day maps to
			// the same end-of-day value.
			DateTime res=new DateTime(date.Year,date.Month,date.Day,
				23,59,0);
			return res;
		}
		public static bool IsNullDate(DateTime date)
		{
			// Compares only the year: any date in or before the null date's year counts as null.
			return (date.Year<=CNullObjects.Instance.NullDate.Year);
		}
		//--
		[Category(CategoryDates_),PersistentAlias("DateTrade_")]
		public virtual DateTime DateTrade {get{return DateTrade_;} set{DateTrade_=value;}}
		[Category(CategoryDates_),PersistentAlias("DateValue_")]
		public virtual DateTime DateValue {get{return SetDate(DateValue_);}set{DateValue_=value;}}
		/// <summary>
		/// Both the value and delivery getters pass through SetDate, so DateClose always falls at
		/// 23:59:00.
		/// </summary>
		[Category(CategoryDates_),PersistentAlias("DateDelivery_")]
		public virtual DateTime DateDelivery {get{return SetDate(DateDelivery_);}set{DateDelivery_=value;}}
		/// <summary>
		/// Setting the expiry writes the value and delivery dates together, so reading it back
		/// returns that day at 23:59:00.
		/// </summary>
		[Category(CategoryDates_)]
		public virtual DateTime DateExpiry {get{return DateClose;} set{DateValue=value;DateDelivery=value;}}
		[Category(CategoryDates_)]
		public virtual DateTime DateClose {get {DateTime res;if (DateDelivery>DateValue) res=DateDelivery; else res=DateValue; return res;}}
		/// <summary>
		/// Returns fractional days; the result is negative once dateCurrent is past DateClose.
		/// </summary>
		public double DaysToClose(DateTime dateCurrent) {return (DateClose-dateCurrent).TotalDays;}
		//--
		[Category("Cash Settled")]
		public bool IsCsTrade {get{return IsCsTrade_;}set{IsCsTrade_=value;}}
		[Category("Cash Settled")]
		public DateTime DateCsFixing
		{
			// A stored value that App.IsNullObject recognises is returned as it is, so it still
			// tests as null; any other value moves to 23:59:00.
			get{DateTime res=(App.IsNullObject(DateCsFixing_))?DateCsFixing_:SetDate(DateCsFixing_);return res;}
			set{DateCsFixing_=value;}
		}
		/// <summary>
		/// Both Shown properties box the value for display and give null while the trade is not
		/// cash settled.
		/// </summary>
		public object ShownDateCsFixing
			{get {return (WasCashSettled)?(object)DateCsFixing:null;}}
		[Category("Cash Settled")]
		public double CsPayment{get {return CsPayment_;} set{CsPayment_=value;}}
		public virtual object ShownCsPayment
			{get {return (WasCashSettled)?(object)CsPayment:null;}}
		[Category("Cash Settled")]
		public bool WasCashSettled
		{
			get
			{
				// A trade counts as settled only when the payment is a number and the fixing date
				// is real; payment 0 with a real date counts, NaN never does.
				bool res=(!double.IsNaN(CsPayment))&&(!IsNullDate(DateCsFixing));
				return res;
			}
			set
			{
				// Clearing uses NaN and the null date, the two markers the getter tests.
				if (!value)
				{
					CsPayment=double.NaN;
					DateCsFixing=CNullObjects.Instance.NullDate;
				}
				else
				{
					// Do nothing
					if (WasCashSettled) return;
					// Initialize
					CsPayment=0;
					// Marking a trade as settled only fills defaults (payment 0, fixing date
					// today) when it is not settled yet; existing values stay.
					DateCsFixing=DateTime.Today;
				}
			}
		}
		//--
		[Category(CategoryObjects_),PersistentAlias("Branch_")]
		public CCtpt Branch {get {return (Branch_==null)?CPlNullObjects.Instance.NullCtpt:Branch_;}
			// The sentinel maps back to null so that storage holds no link. The getter reverses
			// this, so callers never see null; the same pattern repeats for Ctpt, Book, Trader and
			// Asset.
			set {Branch_=(value==CPlNullObjects.Instance.NullCtpt)?null:value;}}
		[Category(CategoryObjects_)]
		public int BranchId {get {return Branch.Id;}
			// The id setter resolves through the database collection and goes through Branch, so
			// the sentinel mapping applies as well.
			set {Branch=(CCtpt)App.Db.CtptsDb.GetObject(value);}}
		//--
		[Category(CategoryObjects_),PersistentAlias("Ctpt_")]
		public CCtpt Ctpt {get {return (Ctpt_==null)?CPlNullObjects.Instance.NullCtpt:Ctpt_;}
			set {Ctpt_=(value==CPlNullObjects.Instance.NullCtpt)?null:value;}}
		[Category(CategoryObjects_)]
		public int CtptId {get {return Ctpt.Id;}
			set {Ctpt=(CCtpt)App.Db.CtptsDb.GetObject(value);}}
		//--
		[Category(CategoryObjects_),PersistentAlias("Book_")]
		public CPortfolio Book {get {return (Book_==null)?CPlNullObjects.Instance.NullPortfolio:Book_;}
			set {Book_=(value==CPlNullObjects.Instance.NullPortfolio)?null:value;}}
		[Category(CategoryObjects_)]
		public int BookId {get {return Book.Id;}
			set {Book=(CPortfolio)App.Db.PortfoliosDb.GetObject(value);}}
		//--
		[Category(CategoryObjects_)]
		public CTrader Trader {get {return (Trader_==null)?CPlNullObjects.Instance.NullTrader:Trader_;}
			set {Trader_=(value==CPlNullObjects.Instance.NullTrader)?null:value;}}
		[Category(CategoryObjects_)]
		public int TraderId {get {return Trader.Id;}
			set {Trader=(CTrader)App.Db.TradersDb.GetObject(value);}}
		//--
		[Category(CategoryAssets_),PersistentAlias("Asset_")]
		public CAsset Asset {get {return (Asset_==null)?CPlNullObjects.Instance.NullAsset:Asset_;}
			set {Asset_=(value==CPlNullObjects.Instance.NullAsset)?null:value;}}
		[Category(CategoryAssets_)]
		public int AssetId {get {return Asset.Id;}
			set {Asset=(CAsset)App.Db.AssetsDb.GetObject(value);}}
		//--
		public virtual object BaseObject {get {return Asset;}}
		/// <summary>
		/// A sentinel asset reports Stock, so asset-type checks such as IsBond stay false.
		/// </summary>
		[Category(CategoryAssets_)]
		public enmAssetTypes AssetType {get {return (App.IsNullObject(Asset))?enmAssetTypes.Stock:Asset.Type;}}
		[Category(CategoryAssets_)]
		public bool IsBond {get {return (AssetType==enmAssetTypes.Bond);}}
		//--
		[Category(CategoryAssets_)]
		public virtual CCurrency CurrencyPrice {get {
				CCurrency res=CurrencyPrice_;
				// With no explicit price currency, the asset's pricing currency is used.
				if (CurrencyPrice_==null) res=Asset.CurrencyPricing;
				// For a currency pair the asset's pricing currency always wins, even over a stored
				// value.
				if (Asset is CCurrencyPair) res=Asset.CurrencyPricing;
				return res;}
			set {CurrencyPrice_=(value==CPlNullObjects.Instance.NullAsset)?null:value;}}
		[Category(CategoryAssets_)]
		public int CurrencyPriceId {get {return CurrencyPrice.Id;} set {CurrencyPrice=(CCurrency)App.Db.AssetsDb.GetObject(value);}}
		/// <summary>
		/// The payment currency is not stored separately; it reads and writes the price currency.
		/// </summary>
		[Category(CategoryAssets_)]
		public CCurrency CurrencyPayment {get {return CurrencyPrice;} set {CurrencyPrice=value;}}
		[Category(CategoryAssets_)]
		public int CurrencyPayId {get {return CurrencyPriceId;} set {CurrencyPriceId=value;}}
		//--
		public double ShownPriceMul {get {int res=1; return res;}}
		[Category(CategoryMain_)]
		public bool IsBuy {get {return IsBuy_;} set {IsBuy_=value;}}
		public bool IsSell {get {return !IsBuy;} set {IsBuy=!value;}}
		/// <summary>
		/// Buy gives +1 and sell gives -1; QuantitySign and Payment use this to set direction.
		/// </summary>
		[Category(CategoryMain_)]
		public int Sign {get {return (IsBuy)?1:-1;}}
		//--
		[Category(CategoryQuantity_)]
		public virtual double Quantity {get {return Quantity_;} set {Quantity_=value;}}
		/// <summary>
		/// A sell of 100 gives -100.
		/// </summary>
		[Category(CategoryQuantity_)]
		public double QuantitySign {get {return Quantity*Sign;}}
		[Category(CategoryQuantity_)]
		public double QuantityBase {get {return Quantity*AssetQuantityBase;}}
		/// <summary>
		/// A stock scales by its own base quantity; any other asset uses 1, so QuantityBase equals
		/// Quantity.
		/// </summary>
		[Category(CategoryQuantity_)]
		public double AssetQuantityBase {get {CStock stock=Asset as CStock; if (stock!=null) return stock.QuantityBase; else return 1;}}
		public double GetQuantity(bool asBaseStock) {if (asBaseStock) return QuantityBase; else return Quantity;}
		public double GetQuantitySign(bool asBaseStock) {return GetQuantity(asBaseStock)*Sign;}
		//--
		[Category(CategoryPrice_)]
		public double PriceContract {get {return PriceContract_;} set {PriceContract_=value;}}
		/// <summary>
		/// ShownPriceMul is fixed at 1, so the shown prices equal the underlying ones.
		/// </summary>
		public double ShownPriceContract {get {return PriceContract*ShownPriceMul;}}
		/// <summary>
		/// Non-bonds always report zero accrued interest, even when a value is stored.
		/// </summary>
		[Category(CategoryPrice_)]
		public double Accrued {get {return (IsBond)?Accrued_:0;} set {Accrued_=value;}}
		/// <summary>
		/// Bonds read and write the dirty price and other assets the contract price, so one Price
		/// field edits the right value.
		/// </summary>
		[Category(CategoryPrice_)]
		public double Price {get {return (IsBond)?PriceDirty:PriceContract;}
			set {if (IsBond) PriceDirty=value; else PriceContract=value;}}
		[Category(CategoryPrice_)]
		public double PriceClean {get {return PriceContract;} set {PriceContract=value;}}
		/// <summary>
		/// The dirty price spreads accrued interest per unit: clean 98, accrued 200, quantity 100
		/// gives 98 + 2 = 100, and setting 100 writes clean 98 back. Validation requires Quantity
		/// &gt; 0; at zero the division gives infinity, or NaN when accrued is also zero.
		/// </summary>
		[Category(CategoryPrice_)]
		public double PriceDirty {get {return PriceClean+Accrued/Quantity;} set {PriceClean=value-Accrued/Quantity;}}
		public double ShownPriceDirty {get {return PriceDirty*ShownPriceMul;}}
		[Category(CategoryPrice_)]
		public double Payment {get {double res;
				// A settled cash-settled trade pays CsPayment as stored. Otherwise the sign makes
				// a buy negative: a bond bought at clean 98, quantity 100, accrued 200 gives
				// -(9800 + 200) = -10000, and a non-bond sold as 10 at 5 gives +50.
				if (IsCsTrade && WasCashSettled) res=CsPayment;
				else if (IsBond) res=(PriceClean*Quantity+Accrued)*-1*Sign;
				else res=PriceContract*Quantity*-1*Sign;
				return res;}}
		//--
		public bool IsMarginTrade {get{return IsMarginTrade_;} set{IsMarginTrade_=value;}}
		//-- Stati
		public string Status {get {return CStatuses.Instance.ToString(TradeStatus);} set {TradeStatus=CStatuses.Instance.FromString(value);}}
		/// <summary>
		/// Status maps this enum to and from text through CStatuses.
		/// </summary>
		[PersistentAlias("TradeStatus_")]
		public enmTradesStatuses TradeStatus {get {return TradeStatus_;} set {TradeStatus_=value;}}
		//--------------------------------------------------------------
		// <COMMENT date="08/10/2007">
		// Returns TRUE if trade will be deleted
		// </COMMENT>
		public virtual bool BeforeRemove() {return false;}
		//--
		public virtual System.Collections.Generic.IList<double> GetSpecialPrices() {return new double[]{Price};}
		public System.Collections.Generic.IList<double> GetSpecialPricesWithFxRate()
		{
			// The list is scaled in place; the base GetSpecialPrices builds a new array on each
			// call, so no stored state changes.
			System.Collections.Generic.IList<double> l=GetSpecialPrices();
			if (l!=null)
			{
				double rate=PriceFxRate;
				// With price 50 and a rate of 1.1 the result holds 55; the base rate of 1 leaves
				// prices as they are.
				for(int i=0;i<l.Count;i++) l[i]*=rate;
			}
			return l;
		}
		public virtual double PriceFxRate {get {return 1;}}
		protected double GetPriceFxRate(CCurrency from, CCurrency to)
		{
			// Converts at today's rates from the default dataset, not at any trade date.
			double res=App.Db.FxRatesService.Convert(from,to,DateTime.Today,true,CDefaultValues.Instance.DefaultDataset);
			return res;
		}
		//--
		public virtual bool IsSupportedInPositionCharts {get{return true;}}
		public virtual bool UseExpiryDate {get{return false;}}
		public virtual bool IsConvertibleToFlowIfTradeIsPast {get{return false;}}
		//-------------
		public override string ToString() {return Id.ToString();}
		/// <summary>
		/// A trade stays open for any moment strictly before its close time, 23:59:00 on the later
		/// of the value and delivery days.
		/// </summary>
		public virtual bool IsOpen(DateTime date) {return (date<DateClose);}
		/// <summary>
		/// Concluded includes the trade date itself.
		/// </summary>
		public bool IsConcluded(DateTime date) {bool res=(DateTrade<=date);return res;}
		//--
		public virtual double Mv(DateTime dateValuation,double price,double rate,double iv) {return 0.0;}
		//--
		public virtual double CreditMtm(DateTime dateValuation, double price,double rate,double volatility,bool asBaseStock) {return 0;}
		public virtual double CreditMtm
			(
				enmCreditMtmType type,
				DateTime dateValuation,
				double price,
				CYieldCurve curvePricing,
				double ratePricing,
				CYieldCurve curveDealing,
				double rateDealing,
				CYieldCurve ivCurve,
				double volatility,
				bool asBaseStock
			)
		{return 0;}
		//--
		public virtual double Delta(DateTime dateValuation, double price, double rate, double volatility, bool asBaseStock) {return 0.0;}
		/// <summary>
		/// Any text other than exactly "Sell", including "sell" or null, makes the trade a buy.
		/// </summary>
		public string BuySellString {get {string res=(IsBuy)?BuyString:SellString; return res;} set {IsBuy=(value!=SellString);}}
		private const string BuyString="Buy";
		private const string SellString="Sell";
		//--
		public virtual ICollection Flows(DateTime date) {return null;}
		public CAssetFlow CreateFlow(DateTime date,double quantity,CAsset asset,enmTradeFlowTypes type)
		{
			CAssetFlow flow=new CAssetFlow(date,quantity,asset);
			// The inverted map is indexed by the enum value to get its label, so CashSettlement
			// becomes "Cash Settlement".
			IDictionary dict=Functions.InvertDictionary(enmTradeFlowTypesDictionary);
			flow.Description=(string)dict[type];
			return flow;
		}
		/// <summary>
		/// Built again on each access; every enmTradeFlowTypes member has one label here, so adding
		/// a member needs a matching entry or CreateFlow finds no description.
		/// </summary>
		protected IDictionary enmTradeFlowTypesDictionary
		{
			get
			{
				ListDictionary dict=new ListDictionary();
				dict.Add("Value",enmTradeFlowTypes.Value);
				dict.Add("Delivery",enmTradeFlowTypes.Delivery);
				dict.Add("Cash Settlement",enmTradeFlowTypes.CashSettlement);
				dict.Add("Premium",enmTradeFlowTypes.Premium);
				dict.Add("Invested Sum",enmTradeFlowTypes.InvestedSum);
				dict.Add("Redemption",enmTradeFlowTypes.Redemption);
				return dict;
			}
		}
		/// <summary>
		/// Explicit numbers keep each member's integer value fixed when members are reordered.
		/// </summary>
		public enum enmTradeFlowTypes
		{
			Value=0,
			Delivery=1,
			CashSettlement=2,
			Premium=3,
			InvestedSum=4,
			Redemption=5
		}
		protected ICollection FlowsCashSettledTrade(DateTime date)
		{
			ArrayList l=new ArrayList();
			// Returns an empty list, not null, when there is nothing to report.
			if (WasCashSettled)
			{	
				// The fixing date decides whether the flow exists at the given date, but the flow
				// itself is dated on DateValue.
				if (DateCsFixing<=date)
				{
					// The cash payment goes out as a quantity of the payment currency.
					CAssetFlow flow=CreateFlow(DateValue,CsPayment,CurrencyPayment,enmTradeFlowTypes.CashSettlement);
					l.Add(flow);
				}
			}
			return l;
		}
		//---
		public virtual object Clone() {return Functions.Clone(this);}
		/// <summary>
		/// Clearing the key after copying makes the copy a new trade rather than a second handle to
		/// the source record.
		/// </summary>
		public virtual void Read(object obj) {Functions.Read(this,obj); ObjectId=0;}
		//--
		public object Key {get{return ObjectId;}set{}}
		/// <summary>
		/// A new collection is built on each access, so changes to one result do not reach later
		/// callers.
		/// </summary>
		public virtual CPropertyInfoCollection PropertiesInfo
		{
			get 
			{
				CPropertyInfoCollection infos=new CPropertyInfoCollection(this.GetType());
				//--
				infos.Add("Id","ID","","",typeof(int),false);
				infos.Add("Description","Description","","",typeof(string),false);
				//--
				infos.Add("DateTrade","Trade Date","","",typeof(DateTime),true);
				infos.Add("DateValue","Value Date","","",typeof(DateTime),true);
				infos.Add("DateDelivery","Delivery Date","","",typeof(DateTime),true);
				infos.Add("IsCsTrade","Is CS Trade","","",typeof(bool),true);
				infos.Add("DateCsFixing","CS Fixing Date","","",typeof(DateTime),true);
				infos.Add("CsPayment","CS Payment","","",typeof(double),true);
				infos.Add("WasCashSettled","Was Cash Settled","","",typeof(bool),true);
				//--
				infos.Add("Branch","Branch","","",typeof(object),false);
				infos.Add("Ctpt","Ctpt","","",typeof(object),false);
				infos.Add("Book","Portfolio","","",typeof(object),false);
				infos.Add("Trader","Trader","","",typeof(object),false);
				//--
				infos.Add("Asset","Asset","","",typeof(CAsset),true);
				infos.Add("AssetType","Asset Type","","",typeof(object),false);
				infos.Add("CurrencyPrice","Price Currency","","",typeof(object),false);
				infos.Add("CurrencyPayment","Payment Currency","","",typeof(object),false);
				//--
				infos.Add("IsBuy","Is Buy","","",typeof(object),true);
				// The two allowed texts match what the BuySellString setter accepts.
				infos.Add("BuySellString","Buy / Sell","","",typeof(object),true,new string[2]{BuyString,SellString});
				//--
				infos.Add(CategoryQuantity_,CategoryQuantity_,"","",typeof(object),true);
				infos.Add("PriceContract","Price / Strike","","",typeof(object),true);
				infos.Add("Accrued","Accrued Interest","","",typeof(object),false);
				infos.Add("PriceDirty","Dirty Price","","",typeof(object),false);
				//--
				infos.Add("IsMarginTrade","Is Margin Trade","","",typeof(object),false);
				infos.Add("Status","Status","","",typeof(object),false);
				return infos;
			}
		}
		/// <summary>
		/// Each static string equals a property name on CTrade, and GetValues gathers them by
		/// reflection so callers can list the names as data.
		/// </summary>
		public class enmTradeProperties
		{
			public static string [] GetValues() {return Functions.ReflectionFunctions.GetStringEnumValues(typeof(enmTradeProperties));}
			public enmTradeProperties() {}
			public static string Accrued="Accrued";
			public static string IsBuy="IsBuy";
			//--
			public static string Asset="Asset";
			public static string Ctpt="Ctpt";
			public static string Book="Book";
			public static string Branch="Branch";
			public static string Trader="Trader";
			public static string CurrencyPrice="CurrencyPrice";
			public static string CurrencyPayment="CurrencyPayment";
			//--
			public static string Quantity="Quantity";
			//--
			public static string Payment="Payment";
			public static string DateTrade="DateTrade";
			public static string DateValue="DateValue";
			public static string DateDelivery="DateDelivery";
			public static string DateCsFixing="DateCsFixing";
			public static string Status="Status";
			public static string IsCsTrade="IsCsTrade";
			public static string CsPayment="CsPayment";
			public static string WasCashSettled="WasCashSettled";
		}
		//--
		public CMemberInfoCollection MethodsInfo {get {MethodsInfo_=new CMemberInfoCollection();  return MethodsInfo_;}}
		//--------------------------------------------------------------
		public CValidationResults Validate() {return CValidationResults.Validate(Constraints,this);}
		/// <summary>
		/// Runs the full validation again on each read.
		/// </summary>
		public bool IsValid {get {return Validate().IsValid;}}
		//--
		public virtual IDictionary Constraints
		{
			get 
			{
				// Built once into a static field, so every trade and every subclass that does not
				// override Constraints shares the same rules.
				if (Constraints_==null)
				{
					Constraints_=new ListDictionary();
					// Each rule is keyed by its issue code as an int: DateTrade must not be after
					// DateValue, and, under the InvalidDateValue code, not after DateDelivery
					// either.
					Constraints_.Add((int)enmTradeInfoIssues.InvalidDateTrade,new CConstraintComparer("DateTrade","DateValue",enmOperators.LessEqual));
					Constraints_.Add((int)enmTradeInfoIssues.InvalidDateValue,new CConstraintComparer("DateTrade","DateDelivery",enmOperators.LessEqual));
					//--
					Constraints_.Add((int)enmTradeInfoIssues.InvalidQuantity,new CConstraintComparer(CategoryQuantity_,(object)0,enmOperators.Greater));
					// Quantity and contract price must be strictly positive, while accrued
					// interest may be zero.
					Constraints_.Add((int)enmTradeInfoIssues.InvalidPriceContract,new CConstraintComparer("PriceContract",(object)0,enmOperators.Greater));
					Constraints_.Add((int)enmTradeInfoIssues.InvalidAccrued,new CConstraintComparer("Accrued",(object)0,enmOperators.GreaterEqual));
				}
				return Constraints_;
			}
		}
        //--
        protected static ListDictionary Constraints_=null;
		//--------------------------------------------------------------
		protected void ReadDictionary(IDictionary lhs,IDictionary rhs) {foreach (DictionaryEntry de in rhs) lhs.Add(de.Key,de.Value);}
		//-------------
		public bool CanEditProperty(string propertyName) {bool res=true; ArrayList l=new ArrayList(new string[]{"CurrencyPayment","Status"}); if (l.Contains(propertyName)) res=false; return res;}
		public bool CanLaunchMethod(string methodName) {bool res=true; return res;}
		//--
		private static CPropertyInfoCollection PropertiesInfo_=null;
		private static CMemberInfoCollection MethodsInfo_=null;
		//--------------------------------------------------------------
		// <IHasChangedEvent members>
		event EventHandler IHasChangedEvent.Changed {add {HasChangedEvent=value;} remove {HasChangedEvent=null;}}
		/// <summary>
		/// Holds at most one handler: the explicit add accessor assigns rather than combines, so a
		/// second subscriber replaces the first, and remove clears it whatever handler is passed.
		/// </summary>
		private event EventHandler HasChangedEvent=null;
		public virtual void IHasChangedOnChanged()
		{
			// With no subscriber, raising the event does nothing.
			if (this.HasChangedEvent!=null) HasChangedEvent(this,EventArgs.Empty);
		}
		// </IHasChangedEvent members>
		//--------------------------------------------------------------
	}
}
