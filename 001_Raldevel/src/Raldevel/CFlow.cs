/*
 * Models dated quantities. CFlow keeps a date, a quantity and an optional description, orders by
 * date, clones itself and exposes its fields to the property grid. CCashFlow adds present-value
 * discounting through an IFactor and writes each step to an operation log. Day counts are measured
 * either from today or from a supplied date, and year fractions come from the shared
 * date-calculation settings.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;

using BaseClasses;
using DraroVel;


using Log;
using Raldevel.Curves;
using Raldevel.Utils;

using Settings;

namespace Raldevel
{
[DebuggerDisplay("{ParametersDescription}")]
public class CFlow: IComparable, Settings.IPropertiesInfo, ICloneable, IReadable
{
    public static double DaysInYear  { get { return CCalculationsDateTime.Instance.DaysInYear; } }

    private DateTime Date_;
    private double Quantity_;

    /// <summary>
    /// Defaults to today with quantity 1.
    /// </summary>
    public CFlow() : this(DateTime.Today, 1)
    {
    }

    public CFlow(DateTime date, double quantity) : this(date, quantity, null)
    {

    }

    /// <summary>
    /// Null or empty means the description is generated by DescriptionAuto.
    /// </summary>
    private string Description_ = null;
    public CFlow(DateTime date, double quantity, string description)
    {
        Date = date;
        Quantity = quantity;
        Description = description;
    }

    public DateTime Date
    {
        get {return Date_;}
        set {Date_ = value;}
    }

    /// <summary>
    /// Signed whole days from today to Date; setting 30 moves Date to 30 days after today, and a
    /// negative value moves it into the past.
    /// </summary>
    public int Days
    {
        get
        {
            int days = (Date - DateTime.Today).Days;

            return days;

        }
        set {
         Date = DateTime.Today.AddDays(value);   
        }
    }
    
    public int GetDaysToExpiry(DateTime dateCurrent)
    {
        // The supplied date first passes through CDateCurrent.GetDate; GetYearsToExpiry below does
        // not do this.
        dateCurrent = CDateCurrent.GetDate(dateCurrent);
        TimeSpan period = Date - dateCurrent;
        int days = period.Days;

        return days;
    }

    public double GetYearsToExpiry(DateTime dateCurrent)
    {
        double years = CCalculationsDateTime.Instance.GetYearsPeriod(dateCurrent, Date);

        return years;
    }

    public virtual double Quantity
    {
        get {return Quantity_;}
        set {Quantity_ = value;}
    }

    public string Description
    {
        get 
        {
            string description = Description_;
            if ((description == null) || (description == ""))
                description = DescriptionAuto;

            return description;
        }
        set {Description_ = value;}
    }

    public virtual string DescriptionAuto
    {
        get
        {
            string result = "Flow";

            return result;
        }
    }

    public virtual string ParametersDescription
    {
        get
        {
            string result = DescriptionAuto;

            return result;
        }
    }

    /// <summary>
    /// Description is ignored: two flows are equal when their date and quantity match exactly.
    /// </summary>
    public override bool Equals(object obj)
    {
        bool result = false;
        CFlow value = obj as CFlow;
        if (value != null)
        {
            result =  ( (value.Date == this.Date) && (value.Quantity == this.Quantity) ) ;
        }

        return result;
    }

    public override string ToString()
    {
        return Description;

    }



    #region IComparable Members

    public int CompareTo(object obj)
    {
        // The argument must be a CFlow; ordering uses the date alone, so flows on the same day
        // compare as equal.
        CFlow cashFlow = (CFlow) obj;
        int comparisionResult = Date.CompareTo(cashFlow.Date);

        return comparisionResult;

    }

    

    #endregion
    
    
    #region IPropertiesInfo Members

    public virtual CPropertyInfoCollection PropertiesInfo
    {
        get
        {
            CPropertyInfoCollection propInfoCollection = new CPropertyInfoCollection();
            propInfoCollection.Add("Date", "Date", "", "Main", typeof (DateTime), true);
            propInfoCollection.Add("Quantity", "Quantity", "", "Main", typeof (double), true);
            propInfoCollection.Add("Description", "Description", "", "Main", typeof (string), false);
            
            return propInfoCollection;
        }
    }

    #endregion


    #region ICloneable Members

    /// <summary>
    /// A shallow copy; CFlow's own fields are value types or strings, so the copy's date, quantity
    /// and description change independently.
    /// </summary>
    public virtual object Clone()
    {
        object result = MemberwiseClone();

        return result;
    }

    #endregion

    #region IReadable Members

    public void Read(object obj)
    {
        BaseClasses.Functions.Read(this, obj);
    }

    #endregion


    public bool IsBetweenDates(DateTime dateOne, DateTime dateTwo)
    {
        // Argument order does not matter and both bounds are exclusive, so a flow dated on either
        // bound, or any flow when the bounds are equal, gives false.
        DateTime start = dateOne < dateTwo ? dateOne : dateTwo;
        DateTime end = dateOne >= dateTwo ? dateOne : dateTwo;

        bool result = (start < Date) && (Date < end);

        return result;

    }
}

public class CCashFlow : CFlow
{

    public CCashFlow()
    {
    }

    public CCashFlow(DateTime date, double quantity) : base(date, quantity)
    {
    }

    public double Pv(DateTime date, IFactor factor)
    {
        return Pv(date, factor, COperationLogSimple.Empty);
    }

    /// <summary>
    /// On or after the flow date the discount factor stays 1 and the quantity counts in full.
    /// Before it, the factor runs from the valuation date to the flow date, e.g. quantity 100 with
    /// factor 0.95 gives a PV of 95.
    /// </summary>
    public double Pv(DateTime date, IFactor factor, COperationLogSimple opl)
    {
        double df = 1d;

        if (date < Date)
        {
            opl.Add("The cash flow will occur in the future.");
            df = factor.Factor(date, Date, date);
        }
        else
        {
            opl.Add("The cash flow occurred in the past.");
        }

        opl.Add("Discount factor = {0}", df);

        double result = Quantity * df;

        opl.Add("PV = Discount Factor x Quantity = {0} x {1} = {2}", df, Quantity, result);

        return result;
    }


    public override bool Equals(object obj)
    {
        bool result = false;
        // Only another CCashFlow can be equal; then its date and quantity are compared through
        // CFlow.Equals.
        CCashFlow value = obj as CCashFlow;
        if (value != null)
        {
            result = base.Equals(value) ;
        }

        return result;
    }
}



}
