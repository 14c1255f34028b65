/*
 * Creates objects by type through the inherited factory and fills them with defaults. Generic
 * defaults come from the default-values factory first, then margin calls and assets get
 * application defaults read from App.Db. A shared instance is exposed through Instance.
 */
#region Using directives

using System;

#endregion

namespace Raldevel
{
	public class CFactoryPl : DraroVel.CFactoryByType
	{
        private static CFactoryPl Instance_;

		public CFactoryPl()
		{
		}

        public static CFactoryPl Instance
        {
            get { if(Instance_==null) Instance_ = new CFactoryPl(); return Instance_; }
        }
        
        public override object CreateObject(System.Type type)
        {
            object tOb = base.CreateObject(type);
            // Every object returned by CreateObject has already passed through SetObject.
            this.SetObject(tOb);
            return tOb;
        }

        public void SetObject(object obj)
        {
			// Generic defaults run first, so the type-specific assignments below overwrite any
			// value they set for the same properties.
			DraroVel.CDefaultValuesFactory.Instance.InitializeObject(obj);
            if(obj is DbObjects.CMarginCall)
            { 
                DbObjects.CMarginCall mc = (DbObjects.CMarginCall)obj ;
                mc.Asset = App.Db.Assets.DefaultCurrency;
                // Beneficiary and Branch both get the default branch.
                mc.Beneficiary = App.Db.Ctpts.DefaultBranch;
                mc.Branch = App.Db.Ctpts.DefaultBranch;
                mc.Ctpt = App.Db.Ctpts.DefaultCtpt;
                mc.Portfolio = App.Db.Caches.DefaultPortfolio;
                mc.Trader = App.Db.Caches.DefaultTrader;
                mc.Underlying = App.Db.Assets.DefaultAsset;                
            }
            else if(obj is DbObjects.CAsset)
            {                        
                DbObjects.CAsset asset = (DbObjects.CAsset)obj;
                asset.CurrencyPricing = App.Db.Assets.DefaultCurrency;
                // A currency pair is also an asset, so it gets the default currency as both its
                // pricing and its dealing currency.
                if(asset is DbObjects.CCurrencyPair)
                { 
                    DbObjects.CCurrencyPair currencyPair = (DbObjects.CCurrencyPair)asset;    
                    currencyPair.CurrencyDealing  = App.Db.Assets.DefaultCurrency;
                }
                
            }               
        }
	}
}
