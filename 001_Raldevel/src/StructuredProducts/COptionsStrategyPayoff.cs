using System;
using System.Collections.Generic;
using System.Linq;

using Pl = Raldevel;

namespace StructuredProducts
{
    /// <summary>
    /// Represents options strategy, consisting, possibly, of combinations
    /// of put and call options and bonds.
    /// </summary>
    public class COptionsStrategyPayoff : CDerivativePayoff
    {
        private COptionsStrategy OptionsStrategy_;
        /// <summary>
        /// List of derivative, consisting optins strategy.
        /// </summary>
        public COptionsStrategy OptionsStrategy
        {
            get
            {
                if (OptionsStrategy_ == null)
                    OptionsStrategy_ = new COptionsStrategy();
                return OptionsStrategy_;
            }
            set
            {
                OptionsStrategy_ = value;
            }
        }

        public COptionsStrategyPayoff()
        { }

        public COptionsStrategyPayoff(COptionsStrategy optionsStrategy)
        {
            this.OptionsStrategy = optionsStrategy;
        }

        /// <summary>
        /// Gets special points for all derivatives payoffs, which compose the strategy.
        /// </summary>
        /// <returns>List of special points for all elements of optons strategy. Price 
        /// value is guaranteed to be unique but not guaranteed to be sorted.</returns>
        public override IList<double> GetSpecialPrices()
        {
            List<double> specialPrices = new List<double>();
            foreach (CDerivativePayoff optionsStrategyElement in this.OptionsStrategy.DerivativesPayoffs)
            {
                IList<double> optionsStrategyElementSpecialPricesRef =
                    optionsStrategyElement.GetSpecialPrices();
                // The binary strike is bracketed by points 0.0001 on each side, so the payoff jump
                // is sampled on both sides of the strike. This only happens when the application
                // setting enables it.
                if (optionsStrategyElement is CBinaryOptionPayoff && Pl.App.ApplicationSettings.CalculationSettings.AddAdditionalSpecialPricesForBinaryOptions)
                {
                    CBinaryOptionPayoff binaryOptionPayoff = (CBinaryOptionPayoff)optionsStrategyElement;
                    double addedSpecialStrike1 = binaryOptionPayoff.Strike - 0.0001;
                    double addedSpecialStrike2 = binaryOptionPayoff.Strike + 0.0001;

                    // Bracket points below zero are dropped, so no special price is ever negative.
                    if (addedSpecialStrike1 >= 0d)
                    {
                        if (!specialPrices.Contains(addedSpecialStrike1))
                            specialPrices.Add(addedSpecialStrike1);
                    }
                    if (addedSpecialStrike2 >= 0d)
                    {
                        if (!specialPrices.Contains(addedSpecialStrike2))
                            specialPrices.Add(addedSpecialStrike2);
                    }
                }
                // Duplicates across strategy elements are skipped by exact double equality. The
                // output keeps first-seen order and is not sorted.
                foreach (double optionsStrategyElementSpecialPriceRef in optionsStrategyElementSpecialPricesRef)
                {
                    double optionsStrategyElementSpecialPrice = optionsStrategyElementSpecialPriceRef;
                    if (!specialPrices.Contains(optionsStrategyElementSpecialPrice))
                        specialPrices.Add(optionsStrategyElementSpecialPrice);
                }
            }
            return specialPrices;
        }

        /// <summary>
        /// Returns the value of payoff of the defined options strategy at expiration.
        /// </summary>
        /// <param name="finalPrice">Final price. Either spot price at expiration or average price of the underlying.</param>
        /// <returns>Payoff at expiration.</returns>
        public override double GetPayoff(double finalPrice)
        {
            // Pricing is delegated wholly to the strategy, and the element payoffs are not
            // combined here.
            double payOff = this.OptionsStrategy.GetPayoff(finalPrice);
            return payOff;
        }
    }

}
