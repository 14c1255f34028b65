/*
 * Sums margin-call values for a counterparty, optionally narrowed to one underlying, or to one
 * underlying and asset, with each call's amount taken from CMarginCall.Value for the given
 * currency and dataset ids. The items come from the attached IDbCollection when one is set,
 * fetched again through GetAll(null) on every read of Collection. Otherwise they come from the
 * list the Collection setter copied in.
 */
using System.Collections;

using DbCollection;

namespace DbObjects
{
	public class CMarginCalls
	{
		private IDbCollection DbCollection_ = null;
		private ArrayList Collection_ = null;
		
		public CMarginCalls(){}

		public IDbCollection DbCollection
		{
			get{return this.DbCollection_;}
			set{this.DbCollection_ = value;}
		}
		/// <summary>
		/// Once DbCollection is non-null, the setter's list is ignored. With neither one set, this
		/// returns null.
		/// </summary>
		public ICollection Collection
		{	get
			{
				ICollection coll = this.Collection_;
				if(this.DbCollection_!=null)
				{
					IDictionary dic = this.DbCollection.GetAll(null);
					coll = dic.Values;
				}
				return coll;}
			// The passed collection is copied into a new ArrayList, so later changes to the
			// caller's collection are not seen here.
			set{ this.Collection_ = new ArrayList(value);}
		}
		public double MarginPaid(int ctptId, int underlyingId, int assetId,int currencyId ,int datasetId)
		{
			double val = 0.0;
			foreach(CMarginCall mc in this.Collection)
				if(mc.CtptId == ctptId && mc.UnderlyingId == underlyingId && mc.AssetId == assetId)
					val += mc.Value(currencyId,datasetId);
			return val;
		}
		/// <summary>
		/// Matches only on counterparty and underlying, so calls for every asset under that
		/// underlying are added together.
		/// </summary>
		public double MarginPaid(int ctptId, int underlyingId,int currencyId ,int datasetId)
		{
			double val = 0.0;
			foreach(CMarginCall mc in this.Collection)
				if(mc.CtptId == ctptId && mc.UnderlyingId == underlyingId)
					val += mc.Value(currencyId,datasetId);
			return val;
		}
		public double MarginPaid(int ctptId, int currencyId, int datasetId)
		{
			double val = 0.0;
			foreach(CMarginCall mc in this.Collection)
				if(mc.CtptId == ctptId)
					val += mc.Value(currencyId,datasetId);
			return val;
		}
	}
}
