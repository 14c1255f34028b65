/*
 * A serializable point with X, Y and Z coordinates that sorts by X through IComparable. A nested
 * comparer can order points by X, by Y, by Z, or by X and then Y. Its constructor is private, so
 * callers get comparers only through four static properties, each of which builds and caches its
 * instance on first use.
 */
using System;

namespace Charting3D
{
	/// <summary>
	/// This structure represents surface point.
	/// </summary>
	[Serializable]
	public class CSurfacePoint : System.IComparable
	{
		/// <summary>
		/// Coordinates start at 0, matching the DefaultValue attributes on the properties.
		/// </summary>
		private double X_ = 0;
		private double Y_ = 0;
		private double Z_ = 0;

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public CSurfacePoint()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="x">X coord.</param>
		/// <param name="y">Y coord.</param>
		/// <param name="z">Z coord.</param>
		public CSurfacePoint(double x, double y, double z)
		{
			X_ = x;
			Y_ = y;
			Z_ = z;
		}

		#region Properties

		/// <summary>
		/// DefaultValue(0d) declares 0 as the default, so tools that honour the attribute treat 0
		/// as unchanged.
		/// </summary>
		[System.ComponentModel.DefaultValue(0d)]
		public double X { set { X_ = value; } get { return X_; } }
		[System.ComponentModel.DefaultValue(0d)]
		public double Y { set { Y_ = value; } get { return Y_; } }
		[System.ComponentModel.DefaultValue(0d)]
		public double Z { set { Z_ = value; } get { return Z_; } }

		#endregion

		#region Methods

		/// <summary>
		/// Returns type desription.
		/// </summary>
		public override string ToString()
		{
			// Formats as, for example, (1; 2.5; -3), using the current culture for each number.
			return string.Format( "({0}; {1}; {2})", X_, Y_, Z_ );
		}

		#endregion

		#region IComparable members

		/// <summary>
		/// Only X is compared, so (1, 5, 0) and (1, 2, 9) compare as equal. Null arguments and
		/// arguments that are not a CSurfacePoint throw instead of returning a result.
		/// </summary>
		public int CompareTo(object obj)
		{
			if( obj == null )
				throw new ArgumentNullException( "obj" );

			if( ! (obj is CSurfacePoint) )
				throw new ArgumentException( "Type of argument must be 'CSurfacePoint'.", "obj" );

			CSurfacePoint point = (CSurfacePoint) obj;
			return X_.CompareTo( point.X_ );
		}

		#endregion

		#region CoordComparer

		internal class CoordComparer : System.Collections.IComparer
		{
			#region Private fields

			/// <summary>
			/// Selects which coordinate, or pair of coordinates, Compare uses; it is fixed at
			/// construction.
			/// </summary>
			private CoordType Type_;

			#endregion

			#region Constructors

			private CoordComparer( CoordType type )
			{
				this.Type_ = type;
			}

			#endregion

			#region Public methods

			/// <summary>
			/// Built on first read and reused afterwards; the Y, Z and XY properties follow the
			/// same pattern.
			/// </summary>
			internal static System.Collections.IComparer XCoordComparer
			{
				get {
					if( XComparer_ == null )
						XComparer_ = new CoordComparer( CoordType.X );
					return XComparer_;
				}
			}

			internal static System.Collections.IComparer YCoordComparer
			{
				get {
					if( YComparer_ == null )
						YComparer_ = new CoordComparer( CoordType.Y );
					return YComparer_;
				}
			}
			internal static System.Collections.IComparer ZCoordComparer
			{
				get {
					if( ZComparer_ == null )
						ZComparer_ = new CoordComparer( CoordType.Z );
					return ZComparer_;
				}
			}
			internal static System.Collections.IComparer XYCoordComparer
			{
				get {
					if( XYComparer_ == null )
						XYComparer_ = new CoordComparer( CoordType.XY );
					return XYComparer_;
				}
			}

			#endregion

			#region IComparer members

			int System.Collections.IComparer.Compare( object x, object y )
			{
				CSurfacePoint pointX = x as CSurfacePoint;
				CSurfacePoint pointY = y as CSurfacePoint;

				switch( Type_ )
				{
				case CoordType.X: return pointX.X_.CompareTo( pointY.X_ );
				case CoordType.Y: return pointX.Y_.CompareTo( pointY.Y_ );
				case CoordType.Z: return pointX.Z_.CompareTo( pointY.Z_ );
				// Only XY reaches this branch. X decides unless the two are equal, and then Y
				// breaks the tie, so (1, 5, _) against (1, 2, _) compares 5 with 2 and returns a
				// positive number.
				default: 
						int compRes = pointX.X_.CompareTo( pointY.X_ );
						if( compRes == 0 )
							return pointX.Y_.CompareTo( pointY.Y_ );
						else
							return compRes;
				}
			}

			#endregion

			#region enum CoordType

			private enum CoordType
			{
				X,
				Y,
				Z,
				XY,
			}

			/// <summary>
			/// One cached comparer per CoordType, shared by all callers.
			/// </summary>
			private static System.Collections.IComparer XComparer_;
			private static System.Collections.IComparer YComparer_;
			private static System.Collections.IComparer ZComparer_;
			private static System.Collections.IComparer XYComparer_;


			#endregion
		}

		#endregion
	}
}
