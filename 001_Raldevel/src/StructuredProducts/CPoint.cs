/*
 * Two-coordinate point that can be ordered, compared and cloned, and shown in a property editor
 * described by a static property-info collection.
 */
using Settings;

namespace StructuredProducts
{
	/// <summary>
	/// Summary description for CPoint.
	/// </summary>
	public class CPoint: System.IComparable, IPropertiesInfo,IFormTitleText
	{
		private double X_ = 0.0;
		private double Y_ = 0.0;
		/// <summary>
		/// Shared by all points; filled from DefaultPropertiesInfo on first read unless set.
		/// </summary>
		private static CPropertyInfoCollection CurrentPropertiesInfo_;

		#region Constructors and Destructor

		public CPoint() {}
		public CPoint(double x, double y)
		{
			X_ = x;
			Y_ = y;
		}
		#endregion

		#region Properties

		public double X
		{
			get => X_;
			set => X_ = value;
		}
		public double Y
		{
			get => Y_;
			set => Y_ = value;
		}

		#endregion

		#region ICloneable Members

		public object Clone()
		{
			var clone = new CPoint(X, Y);
			return clone;
		}
		#endregion

		#region OrderedHashtable

		public int CompareTo(object obj)
		{
			var a = (CPoint) obj;
			 
			// Orders by X, then by Y, so (1,5) against (1,3) gives 1. A null argument gives 0, and
			// an object of another type throws on the cast.
			var result = a == null ? 0 : X < a.X ? -1 : X > a.X ? 1 : Y < a.Y ? -1 : Y > a.Y ? 1 : 0;
			return result;
		}
		#endregion

		#region IPropertiesInfo Members

		public CPropertyInfoCollection PropertiesInfo => CurrentPropertiesInfo;

		public static CPropertyInfoCollection CurrentPropertiesInfo
		{
			get => CurrentPropertiesInfo_ ?? (CurrentPropertiesInfo_ = DefaultPropertiesInfo);
			set => CurrentPropertiesInfo_ = value;
		}

		/// <summary>
		/// Builds a new collection on every read, listing X and Y as double.
		/// </summary>
		public static CPropertyInfoCollection DefaultPropertiesInfo
		{
			get 
			{
				var propertiesInfo = new CPropertyInfoCollection(typeof(CPoint));
				propertiesInfo.Add("X", "X", typeof(double), true);
				propertiesInfo.Add("Y", "Y", typeof (double), true);
				return propertiesInfo;
			}
		}
		#endregion

		#region IFormTitleText

		public string FormTitleText => "Point";

		#endregion

		public override string ToString()
		{
			var str = $"X = {X}, Y = {Y}";
			return str;
		}

		public override bool Equals(object obj)
		{
			var point = obj as CPoint;
			// Exact comparison of both coordinates.
			var result = point != null && X == point.X && Y == point.Y;

			return result;
		}
	}
}
