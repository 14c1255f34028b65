/*
 * Keeps a collection of trades on one asset, optionally widened to that asset's ADRs. It sums
 * their market value, credit MTM and delta by asking each trade in turn. When validation is on,
 * each added trade must belong to an id in AssetIds. The constructor with arguments sets AssetId
 * and IncludeAdrs before adding trades, because the validation reads both.
 */
using System;
using System.Collections;

namespace Raldevel.Trades
{
	/// <summary>
	/// A collection of trades on one asset.
	/// </summary>
	public class CTradesAsset: CTrades
	{
		private bool ValidationEnabled_;
		private int AssetId_;
		private bool IncludeAdrs_;
		
		public CTradesAsset()
		{
			// With validation off, this constructor accepts trades on any asset.
			ValidationEnabled = false;
		}
		
		public CTradesAsset(int assetId, bool includeAdrs, ICollection trades)
		{
			// Validation is switched on before the trades are added. Adding through List runs each
			// trade through OnValidate.
			ValidationEnabled = true;
			AssetId = assetId;
			IncludeAdrs = includeAdrs;
			if(trades!=null) foreach(object trade in trades) List.Add(trade);
		}
		
		public bool ValidationEnabled
		{
			get
			{
				return ValidationEnabled_;
			}
			set
			{
				ValidationEnabled_ = value;
			}
		}
		
		public int AssetId
		{
			get
			{
				return AssetId_;
			}
			set
			{
				AssetId_ = value;
			}
		}

		public DbObjects.CAsset Asset 
		{
			get 
			{ 
				// Looks the asset up in App.Db on every read; only the id is stored.
				return App.Db.Assets[AssetId]; 
			} 
			set 
			{ 
				// Only the id is kept, and a null value throws NullReferenceException.
				AssetId = value.Id; 
			} 
		}
		
		public bool IncludeAdrs
		{
			get
			{
				return IncludeAdrs_;
			}
			set
			{
				IncludeAdrs_ = value;
			}
		}
		
		public ICollection AssetIds
		{
			get
			{
				ArrayList list = new ArrayList();
				// The list is rebuilt on each call with the asset's own id first; for example,
				// asset 5 with ADRs 7 and 9 gives 5, 7, 9.
				list.Add(AssetId);
				
				if(IncludeAdrs) list.AddRange(App.Db.Adrs.GetAdrIds(AssetId));
				
				return list;
			}
		}
		
		public ICollection Assets
		{
			get
			{
				ArrayList list = new ArrayList();
				foreach(int assetId in AssetIds) list.Add(App.Db.Assets[assetId]); 
				return list;
			}
		}
		
		protected override void OnValidate(object value) 
		{
			base.OnValidate(value);
			if(ValidationEnabled)
			{
				CTrade trade = (CTrade)value;
				int assetId = trade.Asset.Id;
				// Returns as soon as the trade's asset id matches one in AssetIds; otherwise it
				// falls through to the exception. A value that is not a CTrade fails the cast
				// first.
				foreach(int id in AssetIds) if(id==assetId) return;
				throw new ArgumentException("Attempt to add a trade with wrong asset to the collection.");
			}
		}
		
		public double Mv(DateTime dateValuation, double price, double rate, double iv)
		{
			double value = 0;
			// An empty collection gives 0; each trade values itself with the same inputs.
			foreach(CTrade trade in this) value += trade.Mv(dateValuation, price, rate, iv);
			return value;
		}

		public double CreditMtm(DateTime dateValuation, double price, double rate, double volatility, bool asBaseStock)
		{
			double value = 0;
			foreach(CTrade trade in this) value += trade.CreditMtm(dateValuation, price, rate, volatility, asBaseStock);
			return value;
		}

		public double CreditMtm(enmCreditMtmType type, DateTime dateValuation, double price, Curves.CYieldCurve curvePricing, double ratePricing, Curves.CYieldCurve curveDealing, double rateDealing, Curves.CYieldCurve ivCurve, double volatility, bool asBaseStock)
		{
			double value = 0;
			foreach(CTrade trade in this) value += trade.CreditMtm(type, dateValuation, price, curvePricing, ratePricing, curveDealing, rateDealing, ivCurve, volatility, asBaseStock);
			return value;
		}

		public double CreditMtm(DateTime dateValuation, double price, Curves.CYieldCurve curvePricing, double ratePricing, Curves.CYieldCurve curveDealing, double rateDealing, Curves.CYieldCurve ivCurve, double volatility, bool asBaseStock)
		{
			// Delegates with enmCreditMtmType.Both.
			double value = CreditMtm(enmCreditMtmType.Both, dateValuation, price, curvePricing, ratePricing, curveDealing, rateDealing, ivCurve, volatility, asBaseStock);
			return value;
		}

		public double Delta(DateTime dateValuation, double price, double rate, double volatility, bool asBaseStock)
		{
			double value = 0;
			foreach(CTrade trade in this) value += trade.Delta(dateValuation, price, rate, volatility, asBaseStock);
			return value;
		}
		
		public override bool CanAdd(object obj) 
		{
			bool can = base.CanAdd(obj);
			if(can)
			{
				CTrade trade = (CTrade)obj;
				// Compares only with the collection's own AssetId, not the ADR ids that OnValidate
				// also accepts.
				can = (trade.AssetId==AssetId);
			}
			return can;
		}
		
		public override object CreateObject(object objectType) 
		{
			CTrade trade = (CTrade)base.CreateObject(objectType); 
			// The new trade gets this collection's asset, so its asset id matches AssetId.
			trade.Asset = Asset; 
			return trade;
		}
	}
}
