/*
 * Represents a currency pair as an asset stored in the parent Assets table, adding a dealing
 * currency to the pricing currency inherited from the base asset.
 */
using System;

using DevExpress.Xpo;
using BaseClasses;
using Settings;
using Raldevel;


namespace DbObjects
{
	#region Description
	/// <summary>
	/// Class for Currency Pair XPO object.
	/// </summary>
	/// <includesource>YES</includesource>
	#endregion

	[Serializable]
    [MapInheritance(MapInheritanceType.ParentTable)]
    [DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent)]
    public class CCurrencyPair : CAsset
    {
        #region Construction

        public CCurrencyPair() : this(DefaultSession) { }
        /// <summary>
        /// Starts every pair with the name "Currency Pair", which through the Name setter also
        /// clears the exchange codes.
        /// </summary>
        public CCurrencyPair(Session session) : base("Currency Pair", session) {}

        #endregion

        #region Properties
		
		public override enmAssetTypes Type { get{return enmAssetTypes.CurrencyPair;} }

        public override CPropertyInfoCollection PropertiesInfo
        {
            get
            {
                // Extends the base list rather than replacing it, setting ClassType to the runtime
                // type before adding the dealing currency.
                CPropertyInfoCollection propertiesInfo = base.PropertiesInfo;
                propertiesInfo.ClassType = this.GetType();
                propertiesInfo.Add("CurrencyDealing", "Dealing Currency", "", "Main", typeof(object), true);
                return propertiesInfo;
            }
        }

		
		[Persistent("CurrencyDealingId")]
		private CCurrency CurrencyDealing_;
		/// <summary>
		/// Same mapping as CurrencyPricing: a null field is read as the shared null currency, and
		/// storing the null currency writes null.
		/// </summary>
		public CCurrency CurrencyDealing
		{
			get
			{
				return CurrencyDealing_ == null ? 
					CPlNullObjects.Instance.NullCurrency : CurrencyDealing_;
			}
			set
			{
				CurrencyDealing_ = value == CPlNullObjects.Instance.NullCurrency ?
					null : value;
			}
		}

		public int CurrencyDealingId 
		{
			get { return CurrencyDealing.Id; }
			set { CurrencyDealing = (CCurrency) App.Db.AssetsDb.GetObject(value); }
		}

		#endregion
	}
}
