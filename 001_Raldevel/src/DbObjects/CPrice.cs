using System;
using BaseClasses;

namespace DbObjects
{
	//V1.0.0
	/// <summary>
	/// цена
	/// </summary>
	[Serializable]
	public class CPrice
	{
		#region private members
		/// <summary>
		/// NaN means the side is not set; BidSet and AskSet test for it.
		/// </summary>
		private double Bid_ = Double.NaN;
		private double Ask_ = Double.NaN;
		#endregion
		#region ctors
		public CPrice()
		{
		}
		public CPrice(double Bid, double Ask)
		{
			Bid_ = Bid;
			Ask_ = Ask;
		}
		#endregion

		#region
		public double Bid {get {return Bid_;} set { Bid_ = value;}}
		public double Ask {get {return Ask_;} set { Ask_ = value;}}
		[DevExpress.Xpo.NonPersistent]
        public double Middle 
		{
			get 
			{
				double ret;
				// When one side is missing the other is used alone; bid 1.20 and ask 1.30 give a
				// middle of 1.25, and with both missing the result is NaN.
				if (Double.IsNaN(Ask_)) ret = Bid_;
				else if (Double.IsNaN(Bid_)) ret = Ask_;
				else ret = (Ask_ + Bid_) / 2;
				return ret;
			}
			set
			{
				// Setting the middle collapses the spread, so bid and ask both become the value
				// given.
				Ask = value;
				Bid = value;
			}
		}
		public double Value {get {return Middle;} set {Middle = value;}}

		public bool BidSet{get{if(Double.IsNaN(Bid_))return false; return true;}}
		public bool AskSet{get{if(Double.IsNaN(Ask_))return false; return true;}}
		public bool MiddleSet{get{if(Double.IsNaN(Ask_) && Double.IsNaN(Bid_))return false; return true;}}
		/// <summary>
		/// A null price throws NullReferenceException when converted.
		/// </summary>
		public static implicit operator double(CPrice price)
		{
			return price.Middle;
		}
		#endregion
	}
}
