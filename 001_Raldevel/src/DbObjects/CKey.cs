/*
 * Identifies a record by asset id, dataset id and date, where MaxDate marks the current entry.
 * Equality and hashing use all three fields.
 */
using System;

namespace DbObjects
{
	public class CKey
	{
		public CKey()
		{
		}
		public CKey(int assetId, int datasetId, DateTime date)
		{
			AssetId = assetId;
			DatasetId = datasetId;
			Date = date;
		}
		public CKey(int assetId, int datasetId) : this(assetId, datasetId, MaxDate)
		{
		}


		public static DateTime MaxDate = new DateTime(9999, 1, 1);
		private int AssetId_ = 0;
		private int DatasetId_ = 0;
		private DateTime Date_ = MaxDate;


		public int AssetId
		{
			get { return AssetId_; }
			set { AssetId_ = value; }
		}
		public int DatasetId
		{
			get { return DatasetId_; }
			set { DatasetId_ = value; }
		}
		public DateTime Date
		{
			get { return Date_; }
			set { Date_ = value; }
		}
		public bool IsCurrent
		{
			get
			{
				bool isCurrent = Date.Equals(MaxDate);

				return isCurrent;
			}
			// Setting false turns a current key into one dated today. On a key that is already
			// dated, setting false changes nothing.
			set
			{
				if (value)
					Date = MaxDate;
				else
					if (IsCurrent)
						Date = DateTime.Today;
			}
		}


		public override bool Equals(object obj)
		{
			CKey key = obj as CKey;
			if (key == null)
			{
				return false;
			}
			else
			{
				if ((AssetId_ == key.AssetId) && (Date_ == key.Date) && (DatasetId_ == key.DatasetId))
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		public override int GetHashCode()
		{
			return AssetId_ ^ DatasetId_ ^ Date_.GetHashCode();
		}

		public override string ToString()
		{
			// The year is printed with two digits, so a current key ends in "01.01.99".
			return AssetId_ + ";" + DatasetId_ + ";" + Date_.ToString("dd.MM.yy");
		}
	}
}
