/*
 * Prices a payoff shaped as the upper half of a circle spanning MinimumX to MaximumX. The payoff
 * is zero outside that span, is scaled so its peak equals MaximumPayoff, and is then multiplied by
 * the base class's QuantitySign. Center and Radius are derived from the two bounds on every read,
 * so changing either bound reshapes the curve at once. The same bounds are reported as the minimum
 * and maximum special prices, and PropertiesInfo lists the settings shown for editing.
 */
using System;

namespace StructuredProducts
{
    public class CCirclePayoff : CDerivativePayoff, Settings.IPropertiesInfo
    {
        /// <summary>
        /// The defaults give a center of 125, a radius of 25 and a peak payoff of 1.
        /// </summary>
        private double  MinimumX_ = 100,
                        MaximumX_ = 150,
                        MaximumPayoff_ = 1;

        #region Constructors
        public CCirclePayoff() { }

        public CCirclePayoff(double minimumX, double maximumX, double maximumPayoff)
        {
            MinimumX = minimumX;
            MaximumX = maximumX;
            MaximumPayoff = maximumPayoff;
        }
        #endregion
        #region Properties
        public override string Description
        {
            get
            {
                return "Circle Option";
            }
        }

        public override string ParametersDescription
        {
            get
            {
                // Numbers are formatted with the current culture.
                string result = string.Format("MinimumX {0}, MaximumX {1}, MaximumPayoff {2}", MinimumX, MaximumX, MaximumPayoff);

                return result;
            }
        }

        public double MinimumX
        {
            get
            {
                return MinimumX_;
            }

            set
            {
                MinimumX_ = value;
            }
        }
        public double MaximumX
        {
            get
            {
                return MaximumX_;
            }

            set
            {
                MaximumX_ = value;
            }
        }
        public double Center
        {
            get
            {
                double result = (MinimumX + MaximumX) / 2;

                return result;
            }
        }
        public double Radius
        {
            get
            {
                double result = (MaximumX - MinimumX) / 2;

                return result;
            }
        }
        public double Diameter
        {
            get
            {
                double result = Radius * 2;

                return result;
            }
        }
        public double MaximumPayoff
        {
            get
            {
                return MaximumPayoff_;
            }

            set
            {
                MaximumPayoff_ = value;
            }
        }
        #endregion
        #region Methods
        public override double GetPayoff(double finalPrice)
        {
            // The raw height runs from 0 at the edges to Radius at the center, so multiplying by
            // MaximumPayoff / Radius maps it onto 0 to MaximumPayoff. E.g. with the defaults, a
            // final price of 140 gives sqrt(625 - 225) = 20, and 20 times 1/25 is 0.8 before the
            // sign is applied.
            double result = GetCircleY(Center, Radius, finalPrice);
            double ratio = MaximumPayoff / Radius; 
            result *= ratio * QuantitySign;

            return result;
        }

        private double GetCircleY(double center, double radius, double x)        
        {
            double result;

            // Prices at or beyond either edge give 0, which also keeps the square root away from
            // negative arguments.
            if (x <= center - radius || x >= center + radius)
                result = 0;
            else
                result = Math.Pow(Math.Pow(radius, 2) - Math.Pow(x - center, 2), 0.5);

            return result;
        }
        #endregion

        #region Validation
        public override double MinimumSpecialPrice
        {
            get
            {
                double result = MinimumX;

                return result;
            }
        }
        public override double MaximumSpecialPrice
        {
            get
            {
                double result = MaximumX;

                return result;
            }
        }
        #endregion

        #region IPropertiesInfo Members

        public Settings.CPropertyInfoCollection PropertiesInfo
        {
            get
            {
                // The collection is built anew on each read against this type. Setup then takes
                // each listed type from the real property and turns editing off wherever a
                // property has no setter.
                Settings.CPropertyInfoCollection result = new Settings.CPropertyInfoCollection(typeof(CCirclePayoff));

                // Description is listed as read-only. IsBuy and Quantity are not declared in this
                // class, so setup relies on GetProperty finding them on a base type.
                result.Add("Description", "Description", "", "Main", typeof(string), false);
                result.Add("IsBuy", "Is Buy", "", "Main", typeof(bool), true);
                result.Add("Quantity", "Quantity", "", "Main", typeof(double), true);
                result.Add("MinimumX", "Minimum X", "", "Main", typeof(double), true);
                result.Add("MaximumX", "Maximum X", "", "Main", typeof(double), true);
                result.Add("MaximumPayoff", "Maximum Payoff", "", "Main", typeof(double), true);

                return result;
            }
        }

        #endregion
    }
}
