/*
 * Computes one interpolated value at (x, y) from a surface grid, using the WebCab interpolation
 * library, and picks the method from the grid's shape. A single grid point is returned as is. A
 * grid with only one X or only one Y value is treated as a curve and fitted with a one-dimensional
 * cubic spline. A full grid is evaluated with a bicubic spline, and the library object is created
 * on first use and then reused.
 */
using System;
using System.Windows.Forms;
using WebCab.Libraries.Math.Interpolation;

namespace Charting3D
{
	public class CInterpolationCalculationWebCab :  CInterpolationCalculation
	{
		public CInterpolationCalculationWebCab()
		{
		}

		#region Public Members

		public	override double	CalculateInterpolatedValue(double x, double y, CSurfaceGridData data)
		{
			// Empty axes are rejected up front, since every branch below reads at least data[0,0].
			if (data.XValues.Length == 0 || data.YValues.Length == 0)
				throw (new ArgumentException("Invalid surface grid data."));

			double	value	= Double.NaN;

			if (data.XValues.Length == 1 && data.YValues.Length == 1)
			{
				value	= data[0,0];
			}
			else if (data.XValues.Length == 1 && data.YValues.Length > 1)
			{
				// With a single X column the surface is a curve in Y, so the Y axis becomes the
				// spline abscissa and y is the point evaluated; x is ignored.
				double[] x1	= data.YValues;
				int		n1	= x1.Length;
				double[]y1	= new double[n1];
								
				for (int i=0; i<n1; i++)
					y1[i] = data[0, i];

				// End slopes for the clamped spline come from the first two and last two points,
				// and this branch guarantees at least two. Example: abscissas {0,1,2} with values
				// {0,2,6} give yp1 = 2 and ypn = 4.
				double	yp1	= (y1[1]-y1[0])/(x1[1]-x1[0]);
				double	ypn	= (y1[n1-1]-y1[n1-2])/(x1[n1-1]-x1[n1-2]);
				double	xx	= y;

				value	= Interpolation.CubicSplinePointwise(x1, y1, yp1, ypn, xx);
			}
			else if (data.XValues.Length > 1 && data.YValues.Length == 1)
			{
				// Mirror of the branch above: a single Y row makes a curve in X, evaluated at x,
				// with y ignored.
				double[] x1	= data.XValues;
				int		n1	= x1.Length;
				double[]y1	= new double[n1];
								
				for (int i=0; i<n1; i++)
					y1[i] = data[i, 0];

				double	yp1	= (y1[1]-y1[0])/(x1[1]-x1[0]);
				double	ypn	= (y1[n1-1]-y1[n1-2])/(x1[n1-1]-x1[n1-2]);
				double	xx	= x;

				value	= Interpolation.CubicSplinePointwise(x1, y1, yp1, ypn, xx);
			}
			else
			{
				double[]	x1	= data.XValues;
				double[]	y1	= data.YValues;
				// The grid is copied into a jagged array indexed [x][y] for the bicubic call.
				double[][]	z1	= new double[x1.Length][];

				for (int i=0; i<x1.Length; i++)
				{
					z1[i] = new double[y1.Length];
				
					for (int j=0; j<y1.Length; j++)
						z1[i][j] = data[i, j];
				}
								
				double xx = x;
				double yy = y;

				value	  = Interpolation.BicubicSplinePointwiseEvaluation(x1, y1, z1, xx, yy);
			}
			
			return value;
		}
		
		#endregion

		#region Private Members

		private Interpolation		Interpolation
		{
			get
			{
				if (Interpolation_ == null)
					Interpolation_	= new Interpolation();

				return Interpolation_;
			}
		}
		

		#endregion

		#region Public Overridable Members

		public override string ToString()
		{
			return "Bicubic (WebCab)";
		}
		#endregion

		#region Private Fields

		Interpolation			Interpolation_;

		#endregion
	}


}
