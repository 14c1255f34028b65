using System;
using DbObjects;
using Raldevel.Trades;
using ExcelLink;
using Settings;
using BaseClasses;
using DraroVel.Formats;

namespace Raldevel
{
	/// <summary>
	/// This is a wrapper of an option contract.
	/// </summary>
    public class COptionFlow : CFlow {
        #region Private attributes
        private double Strike_;
        private bool IsCall_;
        private bool IsEuropean_;
        /// <summary>
        /// The asset and strike currency are kept as database keys and resolved through the cache
        /// on each read.
        /// </summary>
        private int AssetId_;
        private int StrikeCurrencyId_;
        #endregion

        #region Constructors, finalizers
        /// <summary>
        /// Constructs an option with defaults.
        /// </summary>
        public COptionFlow() : 
            this(1, DateTime.Today.AddDays(30), 100, true, true, null, null)
        {
        }

        		
        /// <summary>
        /// Constructs a full option.
        /// <param name="quantity">Contract size.</param>
        /// <param name="dateExpiry">Option expiration.</param>
        /// <param name="strike">Strike.</param>
        /// <param name="isCall">Is this a call?</param>
        /// <param name="isEuropean">Is this a European option?</param>		
        /// <param name="asset">Asset.</param>
        /// <param name="strikeCurrency">Strike currency.</param>
        /// </summary>
        public COptionFlow(double quantity, DateTime dateExpiry, double strike,
            bool isCall, bool isEuropean, CAsset asset, CCurrency strikeCurrency) : base(dateExpiry, quantity) {
            	Strike = strike;
                IsCall = isCall;
                IsEuropean = isEuropean;
                Asset = asset;
                // The strike currency is set after the asset, so an explicit currency overrides
                // the pricing currency that a currency-pair asset sets.
                if (strikeCurrency != null || !(asset is CCurrencyPair))
                    StrikeCurrency = strikeCurrency;
        }
        #endregion

        /// <summary>
        /// Expiration date.
        /// </summary>
        public DateTime DateExpiry {
            get { return Date;}
            set { Date = value;}
        }

        /// <summary>
        /// Strike.
        /// </summary>
        public double Strike {
            get { return Strike_;}
            set { Strike_ = value;}
        }

        /// <summary>
        /// Is this a call? Otherwise, it is a put.
        /// </summary>
        public bool IsCall {
            get { return IsCall_;}
            set { IsCall_ = value;}
        }

        /// <summary>
        /// Is this an European option? Otherwise it is an American option.
        /// </summary>
        public bool IsEuropean {
            get { return IsEuropean_;}
            set { IsEuropean_ = value;}
        }

		/// <summary>
		/// The asset.
		/// </summary>
        public CAsset Asset {
            get { CAsset asset = App.Db.Caches.GetAsset(AssetId_);
                  // The cached asset is mapped to its dealing currency before it is returned.
                  asset = App.Db.Assets.GetDealingCurrency(asset);
                  return asset;}
            // A currency pair is split: the dealing currency becomes the asset and the pricing
            // currency the strike currency.
            set { if (value is CCurrencyPair) 
            		{
            			CCurrencyPair pair = (CCurrencyPair) value;
						Asset = pair.CurrencyDealing;
						StrikeCurrency = pair.CurrencyPricing;
            		}
            	  // Runs after the pair branch, so for a pair the stored key is that of the pair
            	  // itself, overwriting the key the recursive call stored.
            	  AssetId_ = App.Db.Helper.GetObjectKey(value);}
        }

		/// <summary>
		/// The strike currency.
		/// </summary>
        public CCurrency StrikeCurrency {
            get { return App.Db.Caches.GetCurrency(StrikeCurrencyId_);}
            set { StrikeCurrencyId_ = App.Db.Helper.GetObjectKey(value);}
        }
		        
        /// <summary>
        /// Checks if the option expired.
        /// </summary>
        /// <param name="date">Date of check.</param>
        public bool HasExpired(DateTime date) {
            // Strictly earlier: on the expiry date itself the option has not expired.
            return DateExpiry < date;
        }

		/// <summary>
		/// Returns Call/Put string considering the current culture.
		/// </summary>
        public string CallPutString {
            get { string u = CTradeOption.enmCallPutStrings.GetString(IsCall);
                return u;}
        }

		/// <summary>
		/// Returns American/European string considering the current culture.
		/// </summary>
        public string AmerEuroString {
            get { string u = CTradeOption.enmAmericanEuropeanStrings.GetString(IsEuropean);
                return u;}
        }

        #region Overrides
        public override string DescriptionAuto {
            get { string u = CFormats.Formats.FormatString("{0} {1} Option {2}", CallPutString, AmerEuroString, Strike);
                  return u;}
        }

        public override string ParametersDescription {
            get { 
            	string u2 = "{0} x {1} {2} {3} @ {4}, {5}";
            	CFormats i = CFormats.Instance;
            	string u = i.FormatString(u2, Quantity, Asset, CallPutString, AmerEuroString, Strike, DateExpiry);
                 return u;}
        }
        		        
        #endregion

        #region Overloads
        public override bool Equals(object obj) {
            bool u = false;
            COptionFlow i = obj as COptionFlow;
            if (i != null) 
            {
                // Equality uses the stored keys, not the resolved objects, together with the base
                // flow fields.
                u = base.Equals(i) && i.Strike_ == Strike_ && i.IsCall_ == IsCall_ && i.IsEuropean_ == IsEuropean_ && i.AssetId_ == AssetId_ && i.StrikeCurrencyId_ == StrikeCurrencyId_;
            }
            return u;
        }
        #endregion 
        #region CProperties

        /// <summary>
        /// Extends the base property list with the option fields under the "Main" group for
        /// property editing.
        /// </summary>
        public override CPropertyInfoCollection PropertiesInfo 
        {
        	get { CPropertyInfoCollection u = base.PropertiesInfo;
        		  u.Add("Asset", "Asset", "", "Main", typeof(CAsset), true);
                  u.Add("IsCall", "Is Call", "", "Main", typeof(bool), true);
                  u.Add("IsEuropean", "Is European", "", "Main", typeof(bool), true);
                  u.Add("Strike", "Strike", "", "Main", typeof(double), true);
                  u.Add("StrikeCurrency", "Strike Currency", "", "Main", typeof(CCurrency), true);
                  return u;
            }
        }
        #endregion

    }
}
