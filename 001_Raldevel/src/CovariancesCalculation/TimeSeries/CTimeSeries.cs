/*
 * Keeps one double per date in a SortedDictionary keyed by date, so each date appears at most once
 * and Values enumerates in ascending date order. Add either keeps or overwrites the value of a
 * date already present, and the series-merging overload sends every entry of another series
 * through that same rule. Lookups return NaN or throw a UserException for a missing date, and
 * Multiply works on the CValueAtDate objects the dictionary holds, so scaling changes the stored
 * values in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DraroVel.Validation;

namespace CovariancesCalculation.TimeSeries
{
  public class CTimeSeries
  {
    public CTimeSeries() : this(null)
    { }

    /// <summary>
    /// Keying by date means a second value for the same date either replaces the first or is
    /// dropped; it never creates a second entry.
    /// </summary>
    private SortedDictionary<DateTime, CValueAtDate> Dictionary_ = new SortedDictionary<DateTime, CValueAtDate>();
    public CTimeSeries(object variable)
    {
      Variable = variable;
    }

    public ICollection Values
    {
      get
      {
        return Dictionary_.Values;
      }
    }

    /// <summary>
    /// With replaceExisting false the first value stored for a date wins: adding 5 and then 7 for
    /// one date leaves 5, while passing true leaves 7.
    /// </summary>
    public void Add(DateTime date, double value, bool replaceExisting)
    {
      //Try to find if the date has been already added
      CValueAtDate idx = null;
      Dictionary_.TryGetValue(date, out idx);
      if (idx != null)
      {
        //Dates coincide
        if (replaceExisting)
          idx.Value = value;
      }
      else
      {
        //Dates differ
        idx = new CValueAtDate(date, value);
        Dictionary_.Add(date, idx);
      }
    }

    public void Add(DateTime date, double value)
    {
      Add(date, value, false);
    }

    public void Add(CTimeSeries timeSeries, bool replaceExistingDates)
    {
      foreach (CValueAtDate v in timeSeries.Values)
      {
        Add(v.Date, v.Value, replaceExistingDates);
      }
    }

    public void Sort()
    {
    }
    public DateTime DateMinimum
    {
      get
      {
        // On an empty series the loop never runs and DateTime.MaxValue is returned; DateMaximum
        // likewise returns DateTime.MinValue.
        DateTime d = DateTime.MaxValue;
        foreach (object value in Values)
        {
          CValueAtDate v = ((CValueAtDate)value);
          if (d > v.Date)
            d = v.Date;
        }
        return d;
      }
    }
    public DateTime DateMaximum
    {
      get
      {
        DateTime d = DateTime.MinValue;
        foreach (object value in Values)
        {
          CValueAtDate v = ((CValueAtDate)value);
          if (d < v.Date)
            d = v.Date;
        }
        return d;
      }
    }
    private object Variable_;
    public object Variable
    {
      get { return Variable_; }
      set { Variable_ = value; }
    }
    public double GetValueAtDate(DateTime date, bool throwException)
    {
      double result = Double.NaN;
      CValueAtDate v = null;
      Dictionary_.TryGetValue(date, out v);
      if (v != null)
        result = v.Value;
      // A date stored with a NaN value is treated the same as a missing date.
      if (throwException && Double.IsNaN(result))
        throw new UserException(String.Format("The time series does not contain a value for date {0}", date));
      return result;
    }
    public double GetValueAtDate(DateTime date)
    {
      return GetValueAtDate(date, true);
    }
    public bool Contains(DateTime date)
    {
      bool result = Dictionary_.ContainsKey(date);
      return result;
    }
    public bool ContainsDatesGreaterOrEqualThan(DateTime date)
    {
      bool result = DateMaximum >= date;
      return result;
    }
    public bool DoesContainDuplicateDates()
    {
      return false;
    }
    public string GetDescription(string delimiter)
    {
      string result = "";
      foreach (CValueAtDate col in Values)
      {
        string s = col.GetDescription(delimiter);
        result += s + "\r\n";
      }
      return result;
    }
    public string GetDescription()
    {
      return GetDescription(", ");
    }
    public void Multiply(double factor)
    {
      foreach (CValueAtDate valueAtDate in Values)
      {
        valueAtDate.Value *= factor;
      }
    }
  }
}
