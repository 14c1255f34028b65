/*
 * Persistent dividend of a stock, stored in Dividends with a description that defaults to
 * "Dividend", a date that defaults to today, and a quantity. The Stock property maps a stored null
 * to the shared null stock and back, and Days restates the date as a day offset from today.
 * CashFlow passes the same date, quantity and description on as a cash flow, and instances sort by
 * date.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.Xpo;
using DbCollection;

#pragma warning disable 0649 // Field '...' is never assigned to, and will always have its default value null
//the compiler cannot see that the assignment occurs via reflection
#pragma warning disable 0169 // The private field '***' is never used
//the compiler cannot see that the assignment occurs via reflection

namespace DbObjects
{
	[OwnerName("PersistentStock")]
	[Persistent("Dividends"), DefaultMembersPersistence(DefaultMembersPersistence.Persistent)]
	public class CDividend : DbCollection.CXpoObject, IComparable, Settings.IPropertiesInfo
	{
		[Persistent("StockId"), Association("Stock-Dividends")]
		private CStock Stock_;

		// persistent properties

		[Persistent("Description"), Size(50)]
		private string Description_ = "Dividend";

		[Persistent("Date")]
		private DateTime Date_ = DateTime.Today;

		[Persistent("Quantity")]
		private double Quantity_ = 0;

		// constructor

		public CDividend() : base() { }

		public CDividend(DateTime date, double quantity) : this() { Date = date; Quantity = quantity; }

		public CDividend(Session session)
			: base(session)
		{
		}

		// persistent properties

		public CStock PersistentStock { get { return Stock_; } set { Stock_ = value; } }
		/// <summary>
		/// Assigning the null stock stores null, so PersistentStock sees null while Stock still
		/// returns the null object.
		/// </summary>
		public CStock Stock { get { return Stock_ == null ? Raldevel.CPlNullObjects.Instance.NullStock : Stock_; } set { Stock_ = value == Raldevel.CPlNullObjects.Instance.NullStock ? null : value; } }
		public string Description { get { return Description_; } set { Description_ = value; } }

		// date

		public DateTime Date
		{
			get { return Date_; }
			set { Date_ = value; }
		}

		public int Days
		{
			get
			{
				// Counts whole days from today and is negative for past dates: a date five days
				// ahead gives 5, and truncation drops any time of day, so tomorrow at noon gives
				// 1.
				int days = (this.Date - DateTime.Today).Days;
				return days;
			}
			// The new date falls at midnight, so reading Days back returns the value that was set.
			set { this.Date = DateTime.Today.AddDays(value); }
		}

		public double Quantity
		{
			get { return Quantity_; }
			set { Quantity_ = value; }
		}

		public Raldevel.CCashFlow CashFlow
		{
			get
			{
				// A new CCashFlow is built on every read.
				Raldevel.CCashFlow result = new Raldevel.CCashFlow();
				result.Date = Date;
				result.Quantity = Quantity;
				result.Description = Description;

				return result;
			}
		}

		public override string ToString() { return Description; }

		#region IComparable Members

		public int CompareTo(object obj)
		{
			// Unlike CCalendarDay.CompareTo, an argument of any other type makes this cast throw.
			CDividend d = (CDividend)obj;
			int result = Date.CompareTo(d.Date);

			return result;
		}

		#endregion

		#region IPropertiesInfo Members

		public Settings.CPropertyInfoCollection PropertiesInfo
		{
			get
			{
				Settings.CPropertyInfoCollection Result = new Settings.CPropertyInfoCollection();
				Result.Add("Date", "Date", "", "Dividend", typeof(DateTime), true);
				Result.Add("Days", "Days to Dividend", "", "Dividend", typeof(double), true);
				Result.Add("Quantity", "Quantity", "", "Dividend", typeof(double), true);
				return Result;
			}
		}

		#endregion
	}
}
