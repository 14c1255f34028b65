/*
 * Piecewise curve over an ArrayList of IPoint objects, read by x, with flat values beyond the
 * first and last points. Shifting, scaling and rotating change the stored Y values in place. The +
 * and * operators instead work on a deep copy made by Clone through Read. Evaluation and rotation
 * sort the points in place first. Binary serialization stores the point list and the interpolation
 * method under fixed names.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Collections.Generic;
using DraroVel.Validation;
namespace Raldevel.Curves
{
  [Serializable]
  public class CCurve : System.ICloneable, ISerializable
  {
    protected ArrayList Points_;
    protected enmInterpolationMethod InterpolationMethod_;

    public CCurve()
    {
      Points_ = new ArrayList();
      InterpolationMethod_ = enmInterpolationMethod.Linear;
    }

    public ArrayList Points
    {
      get { return Points_; }
    }

    public enmInterpolationMethod InterpolationMethod
    {
      get { return InterpolationMethod_; }
      set { InterpolationMethod_ = value; }
    }

    public double YAtX(double x)
    {
      if (Points_.Count == 0)
        return double.NaN;

      // Sorting in place on each call puts the points in the order the bracket search relies on.
      // With X values 0, 2 and 5, x = 3 falls between the points at 2 and 5, and x = 5 or beyond
      // returns the last Y.
      Points_.Sort();
      CLine biss;
      IPoint p1 = (IPoint)Points[0];
      // Below the first point, its Y is returned unchanged.
      if (x < p1.X)
        return p1.Y;

      for (int i = 1; i < Points.Count; i++)
      {
        IPoint p2 = (IPoint)Points[i];
        if (p1.X <= x && x < p2.X)
        {
          biss = new CLine(p1, p2);
          return biss[x];
        }
        p1 = p2;
      }
      return p1.Y;
    }

    public double this[double x] { get { return YAtX(x); } }

    public double AverageValue
    {
      get
      {
        // Averages the curve's value at x = 0 and at the X of the last stored point, read before
        // YAtX sorts the list: points (0, 2) and (10, 6) give 4. An empty curve throws here.
        IPoint p = (IPoint)Points[Points.Count - 1];
        double firstX = p.X;
        double firstY = this[0];
        double lastY = this[firstX];
        double midY = (firstY + lastY) / 2.0;
        return midY;
      }
    }

    public void Shift(double value, bool isFactor)
    {
      if (isFactor)
        Multiply(value);
      else
        Add(value);
    }

    public void Add(double value)
    {
      foreach (IPoint p in Points)
        p.Y = p.Y + value;
    }

    public void Multiply(double factor)
    {
      foreach (IPoint p in Points)
        p.Y = p.Y * factor;
    }

    public void Rotate(double value, bool isFactor)
    {
      Points_.Sort();
      IPoint firstPoint = (IPoint)Points[0];
      IPoint lastPoint = (IPoint)Points[Points.Count - 1];
      CLine oldLine = new CLine(firstPoint, lastPoint);

      //Now update first and last point to make condition of rotation by a "value" multiplier or shift
      if (isFactor)
      {
        // Factor rotation moves the ends in opposite directions: with value 2, a first Y of 1
        // becomes 2 and a last Y of 8 becomes 4. Additive rotation adds to the first Y and
        // subtracts from the last.
        lastPoint.Y = lastPoint.Y / value;
        firstPoint.Y = firstPoint.Y * value;
      }
      else
      {
        lastPoint.Y = lastPoint.Y - value;
        firstPoint.Y = firstPoint.Y + value;
      }

      CLine newLine = new CLine(firstPoint, lastPoint);
      for (int i = 1; i < Points.Count - 1; i++)
      {
        // Now we have to recalculate all points accordingly to the new line 
        // having the original first and second points
        IPoint p = (IPoint)Points[i];
        // Each inner point is scaled by the new end line over the old one at the same x.
        p.Y = p.Y * (newLine[p.X] / oldLine[p.X]);
      }
    }

    public static CCurve operator +(CCurve curve, double value)
    {
      // Cloning first leaves the operand curve untouched.
      CCurve result = (CCurve)curve.Clone();
      result.Add(value);
      return result;
    }

    public static CCurve operator *(CCurve curve, double value)
    {
      CCurve result = (CCurve)curve.Clone();
      result.Multiply(value);
      return result;
    }

		public virtual object Clone()
		{
			CCurve result = new CCurve();
			result.Read(this);
			return result;
		}

    public virtual void Read(object obj)
    {
      CCurve curve = (CCurve)obj;
      InterpolationMethod = curve.InterpolationMethod;
      Points_ = new ArrayList();
      foreach (IPoint point in curve.Points)
      {
        IPoint p = (IPoint)point.Clone();
        Points.Add(p);
      }
    }

    public virtual void ReadPoints(CCurve curve)
    {
      // Unlike Read, this keeps the existing point objects and copies X and Y pairwise in list
      // order; differing counts throw.
      if (Points.Count != curve.Points.Count)
        throw new ApplicationException("Curves must have the same number of points.");
      IEnumerator ie1 = Points.GetEnumerator();
      IEnumerator ie2 = curve.Points.GetEnumerator();
      while (ie1.MoveNext() && ie2.MoveNext())
      {
        IPoint p1 = (IPoint)ie1.Current;
        IPoint p2 = (IPoint)ie2.Current;
        p1.X = p2.X;
        p1.Y = p2.Y;
      }
    }

    protected CCurve(SerializationInfo info, StreamingContext context)
    {
      Points_ = (ArrayList)info.GetValue("Points_", typeof(ArrayList));
      InterpolationMethod_ = (enmInterpolationMethod)info.GetValue("InterpolationMethod_", typeof(enmInterpolationMethod));
    }

    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      info.AddValue("Points_", Points_);
      info.AddValue("InterpolationMethod_", InterpolationMethod_);
    }
  }
}
