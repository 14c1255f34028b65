/*
 * Adds a price currency id to the asset, dataset and date key from CKey, using 0 when a
 * constructor omits it. Equality and hashing are overridden over all four parts.
 */
using System;
using DevExpress.Xpo;

namespace DbObjects
{
	public class CPriceKey : CKey
	{
		public const int PRICECCYIDDEFAULT = 0;

		int PriceCcyId_;

		public CPriceKey()
		{
		}

		public CPriceKey(int AssetId, int PriceCcyId, int DatasetId, DateTime Date)
		: base(AssetId, DatasetId, Date)
		{
			PriceCcyId_ = PriceCcyId;
		}

		public CPriceKey(int AssetId, int PriceCcyId, int DatasetId)
		: base(AssetId, DatasetId)
		{
			PriceCcyId_ = PriceCcyId;
		}

		public CPriceKey(int AssetId, int DatasetId, DateTime Date)
		: base(AssetId, DatasetId, Date)
		{
			PriceCcyId_ = PRICECCYIDDEFAULT;
		}

		public CPriceKey(int AssetId, int DatasetId)
		: base(AssetId, DatasetId)
		{
			PriceCcyId_ = PRICECCYIDDEFAULT;
		}

		public int PriceCcyId
		{
			get
			{
				return PriceCcyId_;
			}
		}

		/// <summary>
		/// A null or non-CPriceKey argument is never equal; a subclass instance passes the type
		/// test.
		/// </summary>
		public override bool Equals(object Key)
		{
			if (Key == null)
			{
				return false;
			}
			else
			{
				if (!(Key is CPriceKey))
				{
					return false;
				}
				else
				{
					// Two keys are equal only when asset, date, currency and dataset all match.
					if ((AssetId == ((CPriceKey)Key).AssetId) && 
						(Date == ((CPriceKey)Key).Date) && 
						(PriceCcyId_ == ((CPriceKey)Key).PriceCcyId) && 
						(DatasetId == ((CPriceKey)Key).DatasetId))
					{
						return true;
					}
					else
					{
						return false;
					}
				}
			}
		}

		public override int GetHashCode()
		{
			// XOR keeps equal keys on equal hashes, but swapped ids collide: asset 3 with dataset
			// 5 hashes like asset 5 with dataset 3.
			return DatasetId ^ PriceCcyId_ ^ AssetId ^ Date.GetHashCode();
		}

		public override string ToString()
		{
			// Text order is asset, dataset, currency, then the date with a two-digit year, which
			// differs from the constructor order of asset, currency, dataset.
			return AssetId + ";" + DatasetId + ";" + PriceCcyId_ + ";" + Date.ToString("dd.MM.yy");
		}
	}
}
