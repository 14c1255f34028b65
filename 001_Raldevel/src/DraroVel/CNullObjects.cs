using System;
using DbCollection;

namespace DraroVel
{
	/// <summary>
	/// The values that stand for "nothing": a date that was never set, the key of an object that was
	/// never saved. Tells such values apart from real ones.
	/// </summary>
	public class CNullObjects
	{
		#region Private fields

		private static CNullObjects Instance_;
		/// <summary>
		/// The same value XPO keeps as an empty date, so a null date survives a save and a load.
		/// </summary>
		private DateTime NullDate_ = DateTime.MinValue;
		/// <summary>
		/// The key of an object that has not been saved (CXpoObject.IsNew).
		/// </summary>
		private int NullId_ = 0;

		#endregion

		public CNullObjects()
		{
		}

		#region Properties

		public static CNullObjects Instance
		{
			get
			{
				if (Instance_ == null) Instance_ = new CNullObjects();
				return Instance_;
			}
		}

		public DateTime NullDate
		{
			get { return NullDate_; }
		}

		public int NullId
		{
			get { return NullId_; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// True for a missing value: null, DBNull, a date not later than the null date's year
		/// (as CTrade.IsNullDate counts it) and NaN.
		/// </summary>
		public bool IsNull(object value)
		{
			if (value == null || value is DBNull) return true;
			if (value is DateTime) return ((DateTime)value).Year <= NullDate.Year;
			if (value is double) return double.IsNaN((double)value);
			if (value is float) return float.IsNaN((float)value);
			return false;
		}

		/// <summary>
		/// True for a missing value (IsNull) and for an object that stands for "none": one with a key
		/// that has never been given a database key (the placeholders shown as "&lt;None&gt;").
		/// </summary>
		public bool IsNullObject(object obj)
		{
			if (IsNull(obj)) return true;
			IHasKey objWithKey = obj as IHasKey;
			if (objWithKey != null)
			{
				object key = objWithKey.Key;
				if (key == null) return true;
				if (key is int) return (int)key == NullId;
			}
			return false;
		}

		#endregion
	}
}
