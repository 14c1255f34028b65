/*
 * Defines the abstract persistent asset stored in the Assets table, from which the concrete asset
 * kinds derive and report their kind through Type. Only fields marked Persistent are stored, and
 * the public properties wrap them. The currency properties map a missing currency to a shared null
 * currency object, and the exchange codes are filled from Name when they are empty. Setting Name
 * clears both exchange codes, so they follow the new name on the next read. The class also
 * provides sorting by name, a factory for sample assets and the property metadata used for display
 * and editing.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;

using BaseClasses;
using DbCollection;
using DevExpress.Xpo;
using Settings;
using Raldevel;


namespace DbObjects
{
	#region Description
	/// <summary>
	/// Class for Asset XPO object.
	/// </summary>
	#endregion

	[Serializable]
    [Persistent("Assets")]
    [DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent)]
	public abstract class CAsset : CXpoObject, IComparable, BaseClasses.IPropertiesInfo, Settings.IPropertiesInfo
	{
		#region Construction
		
		public CAsset() : base() {}
		/// <summary>
		/// Goes through the Name setter, so the exchange codes start empty and fall back to this
		/// name.
		/// </summary>
		public CAsset(string name) : this(name, CXpoObject.DefaultSession) {}
		public CAsset(Session session) : base(session) {}
		public CAsset(string name, Session session) : base (session) 
		{
            Name = name;
        }

		#endregion
		
		#region Properties

		public abstract enmAssetTypes Type	{get;}
		
		/// <summary>
		/// Builds a new ListDictionary on each read, keyed by display text; "Currency Pair" is the
		/// same text TypeName returns for that kind.
		/// </summary>
		public static IDictionary enmAssetTypesDictionary
		{
			get
			{
				ListDictionary dict = new ListDictionary();
				dict.Add("Stock", enmAssetTypes.Stock);
				dict.Add("Bond", enmAssetTypes.Bond);
				dict.Add("Index", enmAssetTypes.Index);
				dict.Add("Currency", enmAssetTypes.Currency);
				dict.Add("Currency Pair", enmAssetTypes.CurrencyPair);
				return dict;
			}
		}

		public int Id { get { return ObjectId; } }

		public string TypeName
		{
			get
			{
				if (Type == enmAssetTypes.CurrencyPair) return "Currency Pair";
				else return Type.ToString();
			}
		}

		[DevExpress.Xpo.Size(50), Persistent("Name")]
		private string Name_ = "";
		public string Name
		{
			get { return Name_; }
			set
			{
				// Only a real change clears the codes, so assigning the same name keeps custom
				// exchange codes.
				if (Name_ != value)
				{
                    Name_ = value;
                    FortsShortCode = FortsLongCode = string.Empty;
				}
			}
		}

		[Size(50), Persistent("Group")]
		private string Group_ = "";
		public string Group { get { return Group_; } set { Group_ = value; } }

        [Persistent("DaysToSpot")]
        private int DaysToSpot_ = 0;
		public int DaysToSpot { get { return DaysToSpot_; } set { DaysToSpot_ = value; } }

        [Persistent("CurrencyPricingId")]
        private CCurrency CurrencyPricing_;
		/// <summary>
		/// Reads never return null: a missing currency comes back as the shared null currency, and
		/// storing that null currency writes null to the field.
		/// </summary>
		public virtual CCurrency CurrencyPricing
		{
			get
			{
				return CurrencyPricing_ == null ?
					CPlNullObjects.Instance.NullCurrency : CurrencyPricing_;
			}
			set
			{
				CurrencyPricing_ = value == CPlNullObjects.Instance.NullCurrency ?
					null : value;
			}
		}
		
		/// <summary>
		/// The setter looks the id up in the assets store and casts the result, so an id that
		/// resolves to a non-currency asset throws InvalidCastException.
		/// </summary>
		public int CurrencyPricingId { get {return CurrencyPricing.Id;} set {CurrencyPricing = (CCurrency) App.Db.AssetsDb.GetObject(value);} }

        [Size(50), Persistent("FortsShortCode")]
        private string FortsShortCode_ = "";
        /// <summary>
        /// When the stored code is empty, the first read copies the current Name into the field and
        /// returns it; with Name "ABC" and no code, reading gives "ABC" and keeps it.
        /// </summary>
        public string FortsShortCode 
        {
            get { if (string.IsNullOrEmpty(FortsShortCode_)) FortsShortCode_ = Name; return FortsShortCode_; }
            set { FortsShortCode_ = value; }
        }

        [Size(50), Persistent("FortsLongCode")]
        private string FortsLongCode_ = "";
        public string FortsLongCode 
        {
            get { if (string.IsNullOrEmpty(FortsLongCode_)) FortsLongCode_ = Name; return FortsLongCode_;}
            set { FortsLongCode_ = value; } 
        }
        
		#endregion
				
		#region System.Object Implementation
		
		public override string ToString() {	return Name; }		
		
		#endregion

		#region IComparable Members
		
		public int CompareTo(object obj)
		{
			CAsset p = obj as CAsset;
			// A null or non-asset argument compares as 1, so it sorts before every asset;
			// otherwise assets are ordered by Name.
			if (p == (object)null) return 1;
			return Name.CompareTo(p.Name);
		}
		
		#endregion

		#region CreateAsset

		/// <summary>
		/// Returns a new sample of the requested kind with a test name. A bond gets three coupons
		/// of 100 at 180, 360 and 540 days after its issue date. Any value not matched below,
		/// CurrencyPair included, yields a pair built from new USD and RUR currencies.
		/// </summary>
		public static CAsset CreateAsset(enmAssetTypes assetType)
		{
			CAsset asset;

			if (assetType == enmAssetTypes.Bond)
			{
				CBond _bond = new CBond();
				asset = _bond;
				asset.Name = "Test Bond";
				_bond.AddCoupon(_bond.DateIssue.AddDays(180), 100);
				_bond.AddCoupon(_bond.DateIssue.AddDays(360), 100);
                _bond.AddCoupon(_bond.DateIssue.AddDays(540), 100);
			}	
			else if (assetType == enmAssetTypes.Stock)
			{
				asset = new CStock();
				asset.Name = "Test Stock";
			}
			else if (assetType == enmAssetTypes.Index)
			{
				asset = new CIndex();
				asset.Name = "Test Index";
			}
			else if (assetType == enmAssetTypes.Currency)
			{
				asset = new CCurrency();
				asset.Name = "Test Currency";
			}
			else 
			{
				CCurrencyPair pair = new CCurrencyPair();
				pair.Name = "Test USD/RUR";
				pair.CurrencyDealing = new CCurrency("USD");
				pair.CurrencyPricing = new CCurrency("RUR");
				asset = pair;
			}
			
			return asset;
		}

		#endregion

		#region IPropertiesInfo Members

		public string[] PropertiesToShow
		{
			get 
			{ 
				string[] properties = {"Id", "TypeName", "Name", "CurrencyPricing", "DaysToSpot"};
				return properties;
			}
		}
		
		public string[] PropertiesToEdit { get{ return null;}	}

		/// <summary>
		/// Known names map to their labels; any other name is returned unchanged.
		/// </summary>
		public string GetPropertyNameDisplay(string propertyName)
		{

			if (propertyName == "Id") return "ID";
			else if (propertyName == "DaysToSpot") return "Days to Spot";
			else if (propertyName == "CurrencyPricing") return "Pricing Currency";
			else if (propertyName == "TypeName") return "Type";

            else return propertyName;
		}

		/// <summary>
		/// A fresh collection is built on each read so overriding classes can append their own
		/// entries; Id and TypeName, which have no setter, are the entries passed false.
		/// </summary>
		public virtual CPropertyInfoCollection PropertiesInfo
		{
			get
			{
				CPropertyInfoCollection propertiesInfo = new CPropertyInfoCollection();
				
				propertiesInfo.Add("Id", "ID", "", "Main", typeof(int), false);
				propertiesInfo.Add("Name", "Name", "The name of the asset.", "Main", typeof(string), true);
				propertiesInfo.Add("TypeName", "Asset Type", "", "Main", typeof(string), false);
				propertiesInfo.Add("CurrencyPricing", "Pricing Currency", "", "Main", typeof(CCurrency), true);
				propertiesInfo.Add("DaysToSpot", "Days to Spot", "", "Main", typeof(int), true);
				propertiesInfo.Add("FortsShortCode", "Forts Short Code", "", "Main", typeof(string), true);
                propertiesInfo.Add("FortsLongCode", "Forts Long Code", "", "Main", typeof(string), true);
		
				return propertiesInfo;
			}
		}

		#endregion
	}
}
