using System;
using System.Collections.Generic;

namespace StructuredProducts
{
    /// <summary>
    /// Payoff of a vanilla (European) call or put option at expiry.
    /// </summary>
    public class CVanillaOptionPayoff : CDerivativePayoff
    {
        #region Fields

        /// <summary>
        /// IsCall property backing field.
        /// </summary>
        private bool IsCall_ = true;
        /// <summary>
        /// Strike property backing field.
        /// </summary>
        private double Strike_ = 100;

        #endregion

        #region Constructors

        public CVanillaOptionPayoff() { }

        public CVanillaOptionPayoff(bool isCall, double strike)
        {
            IsCall = isCall;
            Strike = strike;
        }

        /// <summary>
        /// The quantity is kept as given; a negative quantity of a bought option gives a negative
        /// QuantitySign, as the butterfly strategy builds it.
        /// </summary>
        public CVanillaOptionPayoff(bool isCall, double strike, double quantity)
            : this(isCall, strike)
        {
            Quantity = quantity;
        }

        #endregion

        #region Properties

        /// <summary>
        /// <b>True</b> if call, <b>false</b> if put.
        /// </summary>
        public bool IsCall
        {
            get { return IsCall_; }
            set { IsCall_ = value; }
        }

        /// <summary>
        /// Strike price of the option.
        /// </summary>
        public double Strike
        {
            get { return Strike_; }
            set { Strike_ = value; }
        }

        public override string Description
        {
            get
            {
                return IsCall ? "Call Option" : "Put Option";
            }
        }

        public override string ParametersDescription
        {
            get
            {
                string result = string.Format("{0} {1}, Strike {2}, Quantity {3}",
                    BuySellString, IsCall ? "Call" : "Put", Strike, Quantity);

                return result;
            }
        }

        /// <summary>
        /// For vanilla options the shown quantity is the absolute quantity.
        /// </summary>
        public override double ShownQuantity
        {
            get
            {
                return Math.Abs(Quantity);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Intrinsic value at expiry multiplied by QuantitySign; e.g. a bought call with strike 100
        /// pays 12 at 112 and nothing at 90.
        /// </summary>
        public override double GetPayoff(double finalPrice)
        {
            double intrinsic = IsCall ? finalPrice - Strike : Strike - finalPrice;
            if (intrinsic < 0)
                intrinsic = 0;

            double result = intrinsic * QuantitySign;
            return result;
        }

        /// <summary>
        /// The payoff bends only at the strike.
        /// </summary>
        public override IList<double> GetSpecialPrices()
        {
            return new double[] { Strike };
        }

        #endregion
    }
}
