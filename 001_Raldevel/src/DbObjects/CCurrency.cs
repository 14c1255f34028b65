using System;

using DevExpress.Xpo;
using DbCollection;
using Settings;


namespace DbObjects
{
	#region Description
	/// <summary>
	/// Class for Currency XPO object. A deposit currency (IsDepositCurrency) stands for money placed
	/// on deposit in a currency; the lists of currencies to choose from leave it out
	/// (CAssets.CurrenciesWithoutDeposit).
	/// </summary>
	#endregion

	[Serializable]
	[MapInheritance(MapInheritanceType.ParentTable)]
	[DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent)]
	public class CCurrency : CAsset
	{
		#region Construction

		/// <summary>
		/// Every currency starts named "Currency" in the default session.
		/// </summary>
		public CCurrency() : this(CXpoObject.DefaultSession) {}
		public CCurrency(string name) : base(name) {}
		public CCurrency(Session session) : base("Currency", session) {}

		#endregion

		#region Properties

		public override enmAssetTypes Type { get { return enmAssetTypes.Currency; } }

		[Persistent("IsDepositCurrency")]
		private bool IsDepositCurrency_ = false;
		public bool IsDepositCurrency
		{
			get { return IsDepositCurrency_; }
			set { IsDepositCurrency_ = value; }
		}

		[Persistent("CurrencyDepositId")]
		private CCurrency CurrencyDeposit_;
		/// <summary>
		/// The currency whose rate a deposit in this currency earns (CMarketDataFactory keys the
		/// deposit rate on it). Unset, the currency is its own deposit currency.
		/// </summary>
		public CCurrency CurrencyDeposit
		{
			get { return CurrencyDeposit_ == null ? this : CurrencyDeposit_; }
			set { CurrencyDeposit_ = value == this ? null : value; }
		}

		/// <summary>
		/// Adds the deposit fields to the common asset fields, as CCurrencyPair adds its dealing
		/// currency.
		/// </summary>
		public override CPropertyInfoCollection PropertiesInfo
		{
			get
			{
				CPropertyInfoCollection propertiesInfo = base.PropertiesInfo;
				propertiesInfo.ClassType = this.GetType();
				propertiesInfo.Add("IsDepositCurrency", "Deposit Currency", "A currency of deposits, left out of the currency lists.", "Main", typeof(bool), true);
				propertiesInfo.Add("CurrencyDeposit", "Currency of Deposits", "The currency whose rate a deposit in this currency earns.", "Main", typeof(CCurrency), true);
				return propertiesInfo;
			}
		}

		#endregion
	}
}
