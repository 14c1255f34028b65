using System;

namespace Raldevel
{
	/// <summary>
	/// Forward price value at a specific date.
	/// </summary>
	public class CForwardPrice
	{
		private DateTime DateValue_;
		private DateTime DateDelivery_;
		private double Price_;
		
		public CForwardPrice() :
			this (DateTime.Today, DateTime.Today, 100)
		{
		}
		
		/// <summary>
		/// A single date is used as both the valuation date and the delivery date.
		/// </summary>
		public CForwardPrice(DateTime date, double price) :
			this (date, date, price)
		{
		}

		public CForwardPrice(DateTime dateValue, DateTime dateDelivery, double price)
		{
			DateValue = dateValue;
			DateDelivery = dateDelivery;
			Price = price;
		}
		
		/// <summary>
		/// Gets or sets the valuation date for the price.
		/// </summary>
		public DateTime DateValue
		{
			get {return DateValue_;}
			set {DateValue_ = value;}
		}

		/// <summary>
		/// Gets or sets the delivery date for the price.
		/// </summary>
		public DateTime DateDelivery
		{
			get {return DateDelivery_;}
			set {DateDelivery_ = value;}
		}

		/// <summary>
		/// Gets or sets both the valuation date and the delivery date for the price.
		/// </summary>
		public DateTime Date
		{
			get {return DateValue;}
			set 
			{
				DateValue = value;
				DateDelivery = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the forward price value at the date.
		/// </summary>
		public double Price
		{
			get {return Price_;}
			set {Price_ = value;}
		}
	}
}
