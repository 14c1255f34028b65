/*
 * Holds a named date range whose end is checked against its start when it is constructed. The name
 * doubles as its display text through ToString. The start date and the name are read-only, while
 * the end date can be reassigned.
 */
using System;

namespace DbCollection
{
	public class CPeriod
	{
		private string Name_;
		private DateTime DateTill_;
		private DateTime DateFrom_;

		public CPeriod(DateTime dateFrom, DateTime dateTill, string name)
		{
			// Equal dates are accepted, so a period may start and end on the same day.
			if (dateTill < dateFrom)
				throw new ArgumentException("dateTill must be >= dateFrom.");
			else
			{
				DateFrom_ = dateFrom;
				DateTill_ = dateTill;
				Name_ = name;
			}
		}

		public DateTime DateFrom
		{
			get
			{
				return DateFrom_;
			}
		}

		public DateTime DateTill
		{
			get
			{
				return DateTill_;
			}
			set
			{
				DateTill_ = value;
			}
		}

		public string Name
		{
			get
			{
				return Name_;
			}
		}

		public override string ToString()
		{
			return Name_;
		}
	}
}
