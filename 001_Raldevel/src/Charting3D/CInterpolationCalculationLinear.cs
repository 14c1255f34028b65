/*
 * Computes a value at (x, y) on a surface grid by linear interpolation, chosen by the grid's
 * shape. A single node is returned as it is. A grid with one X or one Y value is treated as a line
 * along the other axis. A full grid uses bilinear interpolation. Both line and grid cases find the
 * bracketing segment with GetIndex and then evaluate a straight line with the five-argument
 * Interpolate.
 */
using System;

namespace Charting3D
{
  public class CInterpolationCalculationLinear : CInterpolationCalculation 
	{
    public CInterpolationCalculationLinear()
      : base()
    {
    }

    public override double CalculateInterpolatedValue(double x, double y, CSurfaceGridData data)
    {
      // Empty axes are rejected before any indexing; data[i, j] takes the X index first and the Y
      // index second.
      if ((data.XValues.Length == 0) || (data.YValues.Length == 0))
        throw new ArgumentException("Invalid surface grid data.");

      double result = double.NaN;

      if ((data.XValues.Length == 1) && (data.YValues.Length == 1))
      {
        result = data[0, 0];
      }
      else if ((data.XValues.Length == 1) && (data.YValues.Length > 1))
      {
        // Одномерная интерполяция цены
        double[] ys = data.YValues;
        double[] vals = new double[ys.Length];

        for (int i = 0; i < vals.Length; i++)
          vals[i] = data[0, i];

        // Интерполяция
        result = this.Interpolate(ys, vals, y);
      }
      else if ((data.XValues.Length > 1) && (data.YValues.Length == 1))
      {
        // Одномерная интерполяция волатильности
        double[] xs = data.XValues;
        double[] vals = new double[xs.Length];

        for (int i = 0; i < vals.Length; i++)
          vals[i] = data[i, 0];

        // Интерполяция
        result = this.Interpolate(xs, vals, x);
      }
      else
      {
        // 2-х мерная интерполяция
        int i = this.GetIndex(data.XValues, x);
        int j = this.GetIndex(data.YValues, y);

        // hy1 and hy2 interpolate along X on grid rows j and j + 1, and the next step blends them
        // along Y.
        double hy1 = this.Interpolate(data.XValues[i], data.XValues[i + 1], data[i, j], data[i + 1, j], x);
        double hy2 = this.Interpolate(data.XValues[i], data.XValues[i + 1], data[i, j + 1], data[i + 1, j + 1], x);

        result = this.Interpolate(data.YValues[j], data.YValues[j + 1], hy1, hy2, y);
      }

      return result;
    }

    /// <summary>
    /// Returns the start i of the segment a[i]..a[i + 1] holding a0, and expects a to be ascending.
    /// Since i stays within 0..Length-2, points outside the range extrapolate from the end
    /// segments. Example: a = {1, 2, 4} and a0 = 3 give i = 1.
    /// </summary>
    private int GetIndex(double[] a, double a0)
    {
      int i = 0;

      if (a.Length > 2)	// Если неодномерная интерполяция, то ищем индеск а с которым работать
				while ((i < a.Length - 2) && (a[i + 1] < a0))
					i++;

			return i;
    }

    private double Interpolate(double[] a, double[] v, double a0)
    {
      // Вычисляем индексы в массивах
      int i = GetIndex(a, a0);

      return Interpolate(a[i], a[i + 1], v[i], v[i + 1], a0);
    }

    private double Interpolate(double a1, double a2, double v1, double v2, double a0)
    {
			// Gives the straight line through (a1, v1) and (a2, v2). For a1 = 2, a2 = 4, v1 = 20,
			// v2 = 40 and a0 = 3 it returns 20 + 20 * 0.5 = 30.
			return v1 + (v2 - v1) * (a0 - a1) / (a2 - a1);
		}

    public override string ToString()
    {
      return "Linear Algorithm";
    }
  }
}
