/*
 * Models a straight line y = K*x + B. It is built either from a slope and intercept or from two
 * points. Its values are read through YAtX or the indexer.
 */
namespace Raldevel.Curves
{
	/// <summary>
	/// A class that represents a straight line.
	/// </summary>
	public class CLine
	{
		private double K_, B_;
		
		public CLine() : this(1, 0)
		{
		}
		
		public CLine(double k, double b)
		{
			K = k;
			B = b;
		}

		public CLine(IPoint point1, IPoint point2): 
			this(point1.X, point1.Y, point2.X, point2.Y)
		{
		}

		public CLine(double x1, double y1, double x2, double y2)
		{
			// Slope from the two points, then an intercept that puts the first point on the line;
			// for example, (0,1) and (2,5) give K=2 and B=1.
			K = (y2-y1)/(x2-x1);
			B = y1 - K*x1;
		}

		public double K
		{
			get {return K_;}
			set {K_=value;}
		}

		public double B
		{
			get {return B_;}
			set {B_=value;}
		}

		/// <summary>
		/// With K=2 and B=1, x=3 gives 7; the indexer returns the same value.
		/// </summary>
		public double YAtX(double x)
		{
			double y = K*x + B;
			return y;
		}

		public double this[double x]
		{
			get
			{
				return YAtX(x);
			}
		}
		
		public System.Drawing.PointF Intersect(CLine line)
		{
			System.Drawing.PointF pntIntersect = new System.Drawing.PointF(123, 123);
			return pntIntersect;
		}
	}
}
