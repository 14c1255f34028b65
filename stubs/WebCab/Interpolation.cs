// Stand-in for the WebCab interpolation library (WebCab.Libraries.Math.Interpolation), as
// Charting3D/CInterpolationCalculationWebCab.cs calls it: a clamped cubic spline through points
// (x[i], y[i]) with given end slopes, and a bicubic spline over a grid z[i][j] at (x1[i], x2[j]).
// The knots of each axis are in increasing order; outside the knots the end polynomial piece is
// extended.

using System;

namespace WebCab.Libraries.Math.Interpolation
{
	/// <summary>
	/// Cubic and bicubic spline interpolation.
	/// </summary>
	public class Interpolation
	{
		/// <summary>
		/// Value at x0 of the cubic spline through (x[i], y[i]) whose first derivative is yp1 at
		/// the first knot and ypn at the last.
		/// </summary>
		public double CubicSplinePointwise(double[] x, double[] y, double yp1, double ypn, double x0)
		{
			double[] secondDerivatives = SecondDerivatives(x, y, true, yp1, ypn);
			return Evaluate(x, y, secondDerivatives, x0);
		}

		/// <summary>
		/// Value at (x, y) of the bicubic spline through z[i][j] at (x1[i], x2[j]): a natural
		/// cubic spline along x2 for each row, evaluated at y, then a natural cubic spline of those
		/// values along x1, evaluated at x.
		/// </summary>
		public double BicubicSplinePointwiseEvaluation(double[] x1, double[] x2, double[][] z, double x, double y)
		{
			int m = x1.Length;
			double[] column = new double[m];
			for (int i = 0; i < m; i++)
			{
				double[] rowSecondDerivatives = SecondDerivatives(x2, z[i], false, 0, 0);
				column[i] = Evaluate(x2, z[i], rowSecondDerivatives, y);
			}
			double[] columnSecondDerivatives = SecondDerivatives(x1, column, false, 0, 0);
			return Evaluate(x1, column, columnSecondDerivatives, x);
		}

		#region Spline helpers

		/// <summary>
		/// Second derivatives of the cubic spline at the knots, from the tridiagonal system that
		/// makes the first derivative continuous. Clamped: the end slopes are yp1 and ypn;
		/// otherwise natural (zero second derivative at both ends).
		/// </summary>
		private static double[] SecondDerivatives(double[] x, double[] y, bool clamped, double yp1, double ypn)
		{
			int n = x.Length;
			double[] m = new double[n];
			if (n < 2)
				return m;

			// Rows: lower[i] m[i-1] + diagonal[i] m[i] + upper[i] m[i+1] = rhs[i].
			double[] lower = new double[n];
			double[] diagonal = new double[n];
			double[] upper = new double[n];
			double[] rhs = new double[n];

			if (clamped)
			{
				double h0 = x[1] - x[0];
				diagonal[0] = h0 / 3;
				upper[0] = h0 / 6;
				rhs[0] = (y[1] - y[0]) / h0 - yp1;

				double hn = x[n - 1] - x[n - 2];
				lower[n - 1] = hn / 6;
				diagonal[n - 1] = hn / 3;
				rhs[n - 1] = ypn - (y[n - 1] - y[n - 2]) / hn;
			}
			else
			{
				diagonal[0] = 1;
				diagonal[n - 1] = 1;
			}

			for (int i = 1; i < n - 1; i++)
			{
				double hLeft = x[i] - x[i - 1];
				double hRight = x[i + 1] - x[i];
				lower[i] = hLeft / 6;
				diagonal[i] = (hLeft + hRight) / 3;
				upper[i] = hRight / 6;
				rhs[i] = (y[i + 1] - y[i]) / hRight - (y[i] - y[i - 1]) / hLeft;
			}

			// Thomas algorithm.
			for (int i = 1; i < n; i++)
			{
				double factor = lower[i] / diagonal[i - 1];
				diagonal[i] -= factor * upper[i - 1];
				rhs[i] -= factor * rhs[i - 1];
			}
			m[n - 1] = rhs[n - 1] / diagonal[n - 1];
			for (int i = n - 2; i >= 0; i--)
				m[i] = (rhs[i] - upper[i] * m[i + 1]) / diagonal[i];
			return m;
		}

		/// <summary>
		/// Value at x0 of the spline with knot second derivatives m; the piece of the interval
		/// holding x0 (the first or last piece outside the knots).
		/// </summary>
		private static double Evaluate(double[] x, double[] y, double[] m, double x0)
		{
			int n = x.Length;
			if (n == 1)
				return y[0];

			int low = 0;
			int high = n - 1;
			while (high - low > 1)
			{
				int middle = (low + high) / 2;
				if (x[middle] > x0)
					high = middle;
				else
					low = middle;
			}

			double h = x[high] - x[low];
			double a = (x[high] - x0) / h;
			double b = (x0 - x[low]) / h;
			return a * y[low] + b * y[high] + ((a * a * a - a) * m[low] + (b * b * b - b) * m[high]) * h * h / 6;
		}

		#endregion
	}
}
