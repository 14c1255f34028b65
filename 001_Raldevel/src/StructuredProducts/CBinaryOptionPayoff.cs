using System;
using System.Collections.Generic;

namespace StructuredProducts
{
    /// <summary>
    /// Payoff of a cash-or-nothing binary call or put option: Payment is paid at expiry when the
    /// price finishes beyond the strike.
    /// </summary>
    public class CBinaryOptionPayoff : CDerivativePayoff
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
        /// <summary>
        /// Payment property backing field: the cash paid for one option.
        /// </summary>
        private double Payment_ = 1;

        #endregion

        #region Constructors

        public CBinaryOptionPayoff() { }

        public CBinaryOptionPayoff(bool isCall, double strike)
        {
            IsCall = isCall;
            Strike = strike;
        }

        /// <summary>
        /// With the default Payment of 1, quantity is the height of the payoff jump at the strike.
        /// </summary>
        public CBinaryOptionPayoff(bool isCall, double strike, double quantity)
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

        /// <summary>
        /// Cash paid for one option when it finishes in the money.
        /// </summary>
        public double Payment
        {
            get { return Payment_; }
            set { Payment_ = value; }
        }

        public override string Description
        {
            get
            {
                return IsCall ? "Binary Call Option" : "Binary Put Option";
            }
        }

        public override string ParametersDescription
        {
            get
            {
                string result = string.Format("{0} Binary {1}, Strike {2}, Payment {3}, Quantity {4}",
                    BuySellString, IsCall ? "Call" : "Put", Strike, Payment, Quantity);

                return result;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Payment multiplied by QuantitySign when a call finishes above the strike or a put below
        /// it, otherwise 0.
        /// </summary>
        public override double GetPayoff(double finalPrice)
        {
            bool inTheMoney = IsCall ? finalPrice > Strike : finalPrice < Strike;

            double result = inTheMoney ? Payment * QuantitySign : 0;
            return result;
        }

        /// <summary>
        /// The payoff jumps only at the strike.
        /// </summary>
        public override IList<double> GetSpecialPrices()
        {
            return new double[] { Strike };
        }

        #endregion
    }
}
