using System.Collections.Generic;

using BaseClasses;
using Settings;
using Log;

namespace StructuredProducts
{
    /// <summary>
    /// A general derivative payoff object.
    /// </summary>
    public abstract class CDerivativePayoff
    {
        /// <summary>
        /// IsBuy property backing field.
        /// </summary>
        private bool IsBuy_ = true;
        /// <summary>
        /// Quantity property backing field.
        /// </summary>
        private double Quantity_ = 1;
       
        /// <summary>
        /// Constructor.
        /// </summary>
        public CDerivativePayoff(){}
        /// <summary>
        /// Gets the payoff for the given value of the basic security's price.
        /// </summary>
        /// <param name="finalPrice">Basic security's price.</param>
        /// <returns>Derivative payoff.</returns>
        public abstract double GetPayoff(double finalPrice);

        /// <summary>
        /// Returns a describing string.
        /// </summary>
        public virtual string Description
        {
            get
            {
                return "Derivative";
            }
        }

        /// <summary>
        /// Determines whether the option is bought (long).
        /// </summary>
        public bool IsBuy
        {
            get
            {
                return this.IsBuy_;
            }
            set
            {
                this.IsBuy_ = value;
            }
        }
        /// <summary>
        /// Sign is +1 for a bought derivative and -1 for a sold one.
        /// </summary>
        public double Sign
        {
            get
            {
                return this.IsBuy ? 1 : -1;
            }
        }
        /// <summary>
        /// Returns Buy or Sell subject to the IsBuy property.
        /// </summary>
        public string BuySellString
        {
            get
            {
                return IsBuy ? "Buy" : "Sell";
            }
        }

        /// <summary>
        /// Determines quantity of the derivative.
        /// </summary>
        public double Quantity
        {
            get
            {
                return this.Quantity_;
            }
            set
            {
                this.Quantity_ = value;
            }
        }
        /// <summary>
        /// Returns quantity which is shown for the derivative. For vanilla options, it is absolute quantity.
        /// </summary>
        public virtual double ShownQuantity
        {
            get
            {
                return this.Quantity;
            }
        }
        /// <summary>
        /// Returns sign multiplied by quantity.
        /// </summary>
        public double QuantitySign
        {
            get
            {
                // The quantity carries the sign of the side. For example, a sale of 3 gives -3.
                return this.IsBuy ? this.Quantity : -this.Quantity;
            }
        }
        /// <summary>
        /// Returns a describing string.
        /// </summary>
        public virtual string ParametersDescription
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Minimum price, at which the derivative payoff is defined. The value is determined as a minimum special price.
        /// </summary>
        public virtual double MinimumSpecialPrice
        {
            get
            {
                // The range comes from GetSpecialPrices. The base class returns an empty list, so
                // subclasses must override it to give the approximation a usable range.
                IList<double> specialPrices = GetSpecialPrices();

                // Analyze minimum price.
                double minimum = Functions.GetMinimumCollectionValue(specialPrices);
                return minimum;
            }
        }
        /// <summary>
        /// Maximum price, at which the derivative payoff is defined.
        /// </summary>
        public virtual double MaximumSpecialPrice
        {
            get
            {
                IList<double> specialPrices = GetSpecialPrices();

                // Analyze maximum price.
                double maximum = Functions.GetMaximumCollectionValue(specialPrices);
                return maximum;
            }
        }
        /// <summary>
        /// Gets list of special prices for a derivative payoff.
        /// </summary>
        /// <returns>List of special prices for a derivative payoff.</returns>
        public virtual IList<double> GetSpecialPrices()
        {
            // An empty array by default. What the minimum and maximum become for it depends on the
            // Functions helpers.
            return new double[0];
        }

        public static CPropertyInfoCollection PropertyInfoCollection
        {
            get
            {
                // The first argument of each entry must match a property name on this class, or
                // the column cannot bind.
                CPropertyInfoCollection result = new CPropertyInfoCollection(typeof(CDerivativePayoff));
                result.Add("Description", "Description", "", "Main", typeof(string), false);
                result.Add("BuySellString", "Buy / Sell", "", "Main", typeof(string), false);
                result.Add("Quantity", "Quantity", "", "Main", typeof(double), false);
                result.Add("ParametersDescription", "Other Parameters", "", "Main", typeof(string), false);
                return result;
            }
        }

        /// <summary>
        /// Returns ParametersDescription.
        /// </summary>
        /// <returns>ParametersDescription.</returns>
        public override string ToString()
        {
            // The payoff is written into log messages through this, for example the '{0}' in the
            // strategy manager's logging.
            return ParametersDescription;
        }

    }
}
