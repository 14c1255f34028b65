using System;
using System.Collections.Generic;

using BaseClasses;
using Settings;
using Log;

namespace StructuredProducts
{
    /// <summary>
    /// Manages options strategies, i.e. COptionsStrategy objects.
    /// </summary>
    public class COptionsStrategyManager
    {
        /// <summary>
        /// Singleton.
        /// </summary>
        private static COptionsStrategyManager Instance_;
        /// <summary>
        /// Default number of approximation points.
        /// </summary>
        private int DefaultApproximationPointsNumber_ = 100;

        /// <summary>
        /// Private constructor: the manager is accessed through Instance.
        /// </summary>
        private COptionsStrategyManager() { }
        /// <summary>
        /// Forms an options strategy in which every point is provived with exact quantity of each option.
        /// </summary>
        /// <param name="strategyPoints">Points which form an options strategy, when all options are added with calculated quantities.</param>
        /// <returns>Observed options strategy.</returns>
        public COptionsStrategy CreateOptionsStrategy(CStrategyPoints strategyPoints)
        {
            // Each step reads the slope between neighbouring points, so the points must be in
            // ascending X order. Unsorted input is rejected rather than approximated.
            if (!strategyPoints.IsSorted)
            {
                throw new ArgumentException("The passed strategyPoints collection is not sorted.");
            }
            COptionsStrategy result = new COptionsStrategy();
            // previousPoint starts as null to mark the first pass. previousQuantity holds the
            // slope already built up by the options added so far.
            CPoint previousPoint = null;
            double previousQuantity = 0;
            foreach (CPoint point in strategyPoints.Points)
            {
                if (previousPoint == null)
                {
                    // The first segment is measured from the origin (0, 0). For example, a first
                    // point (10, 5) gives slope 0.5, so 0.5 calls are bought at strike 0.
                    previousPoint = new CPoint(0, 0);
                }

                // Consider vertical jump.
                if (point.X == previousPoint.X)
                {
                    // Consider vertical line segment.
                    if (previousQuantity != 0)
                    {
                        // Equal X marks a vertical jump. The slope carried so far is cancelled by
                        // a call at that X with the opposite sign, so the payoff is flat right
                        // after the jump.
                        CVanillaOptionPayoff vanillaOption = new CVanillaOptionPayoff(true, previousPoint.X, Math.Abs(previousQuantity));
                        vanillaOption.IsBuy = (previousQuantity < 0);
                        result.DerivativesPayoffs.Add(vanillaOption);
                    }

                    // Consider horizontal line segment after vertical gap.
                    double binaryQuantity = point.Y - previousPoint.Y;

                    // A binary option makes up the height of the jump. For example, (20, 3)
                    // followed by (20, 7) buys binary quantity 4 at strike 20, and a fall from 7
                    // to 3 sells 4.
                    double quantity = binaryQuantity;
                    if (quantity != 0)
                    {
                        CBinaryOptionPayoff binaryOption = new CBinaryOptionPayoff(true, previousPoint.X, Math.Abs(quantity));
                        binaryOption.IsBuy = (quantity > 0);
                        result.DerivativesPayoffs.Add(binaryOption);
                    }
                    // The old slope is already cancelled, so the next segment must add its full
                    // slope. Without this reset it would be offset by a slope that no longer
                    // exists.
                    previousQuantity = 0;
                }
                else
                {
                    // X values differ in this branch, so the division inside cannot be by zero.
                    double nextQuantity = CalculateQuantity(previousPoint, point);

                    // Only the change in slope is added at the left end of the segment. For
                    // example, slope 1 followed by slope 3 buys 2 calls at previousPoint.X, and
                    // slope 1 followed by 0 sells 1.
                    double quantity = -previousQuantity + nextQuantity;

                    if (quantity != 0)
                    {
                        CVanillaOptionPayoff vanillaOption = new CVanillaOptionPayoff(true, previousPoint.X, Math.Abs(quantity));
                        vanillaOption.IsBuy = (quantity > 0);
                        result.DerivativesPayoffs.Add(vanillaOption);
                    }
                    
                    // The new slope becomes the running slope for the next point.
                    previousQuantity = nextQuantity;
                }

                // The point is only read here. The following point is compared against this one.
                previousPoint = point;
            }
            return result;
        }

        /// <summary>
        /// Returns an options strategy created from the given strategyPoints: first, the strategy points will be corrected,
        /// then, the options sytrategy will be created.
        /// </summary>
        /// <param name="strategyPoints">Strategy points.</param>
        /// <param name="minimumDistanceBetweenX">Minimum distance between functional points.</param>
        /// <returns>Options strategy based on given strategy points.</returns>
        public COptionsStrategy CreateOptionsStrategy(CStrategyPoints strategyPoints, double minimumDistanceBetweenX)
        {
            // The points are cloned so that sorting and snapping never move the caller's points.
            CStrategyPoints newPoints = (CStrategyPoints) strategyPoints.Clone();
            ChangeNearPointsInStrategyPoints(newPoints, minimumDistanceBetweenX);
            COptionsStrategy result = CreateOptionsStrategy(newPoints);
            return result;
        }
        /// <summary>
        /// Changes points in a CStrategyPoints object.
        /// If a point differs from another point for less than the minimum distance in X, and the difference is not 0, then concedes that this one 
        /// has the same X value as the "near" one does. In this way very fast changes in vertical segments are being omitted, but at the same time, slightly changed ones are taken into account as vertical lines.
        /// This way we can omit calculations which may cause options with infinitesimal expirations.
        /// </summary>
        /// <param name="strategyPoints">Points to be changed.</param>
        /// <param name="minimumDistanceBetweenX">The minimum allowed distance in X.</param>
        public void ChangeNearPointsInStrategyPoints(CStrategyPoints strategyPoints, double minimumDistanceBetweenX)
        {
            // Sorting first makes each point's nearest neighbour the previous one in the loop.
            strategyPoints.Points.Sort();
            CPoint previousPoint = null;
            foreach (CPoint point in strategyPoints.Points)
            {
                if (previousPoint == null)
                {
                    previousPoint = point;
                }
                else
                {
                    // Snapping chains. A moved point becomes the reference for the next one. For
                    // example, with a minimum of 0.5, X values 10, 10.3 and 10.7 become 10, 10 and
                    // 10.7, because 10.7 - 10 = 0.7 is not below 0.5. Exactly equal X values are
                    // left alone, so real jumps stay jumps.
                    if (point.X != previousPoint.X && point.X - previousPoint.X < minimumDistanceBetweenX)
                    {
                        point.X = previousPoint.X;
                    }
                    previousPoint = point;
                }
            }

        }

        /// <summary>
        /// Calculates the required quantity in order to create a segment with vertices at points p1 and p2.
        /// Quantity can be positive (buy option(s)), negative (sell option(s)) or zero (don't use options).
        /// </summary>
        /// <param name="previousPoint">The left point of a segment.</param>
        /// <param name="point">The right point of a segment.</param>
        /// <returns>The quantity.</returns>
        private double CalculateQuantity(CPoint previousPoint, CPoint point)
        {
            // A zero xDifference would give infinity or NaN. The only caller reaches this when the
            // X values differ.
            double xDifference = point.X - previousPoint.X;
            double yDifference = point.Y - previousPoint.Y;
            // For example, (10, 2) to (15, 7) gives 5 / 5 = 1 option per unit of price.
            double result = yDifference / xDifference;
            return result;
        }
        
        /// <summary>
        /// Returns an options strategy built for the given payoff.
        /// </summary>
        /// <param name="payoff">Payoff to form the options strategy for.</param>
        /// <returns>Options strategy built for the given payoff.</returns>
        public COptionsStrategy CreateOptionsStrategy(CDerivativePayoff payoff)
        {
            COptionsStrategy result = null;
            // A strategy payoff is returned as the same strategy object, not a new one. Vanilla
            // and binary payoffs are wrapped in a one-element strategy. Any other payoff is
            // approximated over its special price range.
            if (payoff is COptionsStrategyPayoff)
            {
                result = ((COptionsStrategyPayoff) payoff).OptionsStrategy;
            }
            else if (payoff is CBinaryOptionPayoff || payoff is CVanillaOptionPayoff)
            {
                result = new COptionsStrategy();
                result.DerivativesPayoffs.Add(payoff);
            }
            else
            {
                // DefaultApproximationPointsNumber is an int, so the point-count overload is
                // chosen, not the price-step one.
                result = CreateOptionsStrategyForPayoff(payoff, payoff.MinimumSpecialPrice, payoff.MaximumSpecialPrice, DefaultApproximationPointsNumber);
            }

            return result;
        }
        /// <summary>
        /// Creates a collection of strategy points for given payoff and prices.
        /// </summary>
        /// <param name="payoff">Payoff.</param>
        /// <param name="prices">Prices collection.</param>
        /// <returns>Collection of strategy points.</returns>
        public CStrategyPoints CreateStrategyPointsForPayoffUsingPricesCollection(CDerivativePayoff payoff, List<double> prices)
        {
            CStrategyPoints result = new CStrategyPoints();

            foreach (double price in prices)
            {
                double currentPrice = (double) price;
                CPoint pointToAdd = new CPoint();
                pointToAdd.X = currentPrice;
                // Each sampled price becomes a point with X = price and Y = payoff at that price.
                pointToAdd.Y = payoff.GetPayoff(currentPrice);
                result.Add(pointToAdd);
            }

            return result;

        }
        /// <summary>
        /// Returns an options strategy built for the given payoff using given collection of prices.
        /// </summary>
        /// <param name="payoff">Payoff to form the options strategy for.</param>
        /// <param name="prices">Prices collection.</param>
        /// <returns>Options strategy built for the given payoff.</returns>
        public COptionsStrategy CreateOptionsStrategyForPayoffUsingPricesCollection(CDerivativePayoff payoff, List<double> prices)
        {
            COptionsStrategy result;
                CStrategyPoints strategyPoints = CreateStrategyPointsForPayoffUsingPricesCollection(payoff, prices);
                COptionsStrategy interimResult = CreateOptionsStrategy(strategyPoints);
                result = interimResult;

            return result;
        }
        /// <summary>
        /// Returns an options strategy built for the given payoff.
        /// </summary>
        /// <param name="payoff">Payoff to form the options strategy for.</param>
        /// <param name="minimum">Minimum price.</param>
        /// <param name="maximum">Maximum price.</param>
        /// <param name="priceStep">Step with which to increase prices from minimum to maximum.</param>
        /// <returns>Options strategy built for the given payoff.</returns>
        public COptionsStrategy CreateOptionsStrategyForPayoff(CDerivativePayoff payoff, double minimum, double maximum, double priceStep)
        {
            List<double> prices = CreatePricesCollection(minimum, maximum, priceStep);
            COptionsStrategy result = CreateOptionsStrategyForPayoffUsingPricesCollection(payoff, prices);
            return result;
        }
        /// <summary>
        /// Creates a list of prices using parameters minimum, maximum and prices step.
        /// </summary>
        /// <param name="minimum">Minimum price.</param>
        /// <param name="maximum">Maximum price.</param>
        /// <param name="priceStep">Step with which to increase prices from minimum to maximum.</param>
        /// <returns>List of prices.</returns>
        public List<double> CreatePricesCollection(double minimum, double maximum, double priceStep)
        {
            // A zero step would never move currentPrice, so the loop would not end.
            if (priceStep == 0)
                throw new ArgumentException("Price Step must be a positive number.");
            List<double> prices = new List<double>();
            double currentPrice = minimum;
            // Repeated addition can fall just short of or pass maximum. Maximum is therefore
            // appended below whenever it was not hit exactly.
            while (currentPrice <= maximum)
            {
                prices.Add(currentPrice);
                currentPrice += priceStep;
            }
            if (!prices.Contains(maximum))
                prices.Add(maximum);
            // One extra step beyond each end lets the outer segments continue past the range. The
            // lower extra price is clamped at 0. For example, min 10, max 20 and step 5 give 5,
            // 10, 15, 20, 25.
            prices.Add(maximum + priceStep);
            double lastPrice = minimum - priceStep;
            if (lastPrice < 0)
                lastPrice = 0;
            prices.Add(lastPrice);
            // Sorting moves the lower extra price to the front, so the prices ascend.
            prices.Sort();

            return prices;
        }

        /// <summary>
        /// Returns an options strategy built for the given payoff using given number of approximation points.
        /// </summary>
        /// <param name="payoff">Payoff to form the options strategy for.</param>
        /// <param name="minimum">Minimum price.</param>
        /// <param name="maximum">Maximum price.</param>
        /// <param name="approximationPointsNumber">Number of points, which are created having equal step
        /// between minumum and maximum. Should be at least 3 otherwise function call will produce an error.</param>
        /// <returns>Options strategy built for the given payoff.</returns>
        public COptionsStrategy CreateOptionsStrategyForPayoff(CDerivativePayoff payoff, double minimum, double maximum, int approximationPointsNumber)
        {
            double priceStep = CalculatePriceStep(minimum, maximum, approximationPointsNumber);
            COptionsStrategy result = CreateOptionsStrategyForPayoff(payoff, minimum, maximum, priceStep);
            return result;
        }
        /// <summary>
        /// Calculates price step using minimum, maximum and approximationPointsNumber.
        /// </summary>
        /// <param name="minimum">Minimum price.</param>
        /// <param name="maximum">Maximum price.</param>
        /// <param name="approximationPointsNumber">Number of points, which are created having equal step</param>
        /// <returns>Calculated price step.</returns>
        public double CalculatePriceStep(double minimum, double maximum, int approximationPointsNumber)
        {
            // For example, min 10, max 20 and 3 points give a step of 5. A count of 1 divides by
            // zero and gives an infinite step.
            double result = (maximum - minimum) / (approximationPointsNumber - 1);
            return result;
        }

        /// <summary>
        /// Calculates a derivative payoff value for the given price, volatility and time to expiry, taking to consideration
        /// special prices.
        /// </summary>
        /// <param name="derivativePayoff">DerivativePayoff object.</param>
        /// <param name="minimumPrice">Minimum price.</param>
        /// <param name="maximumPrice">Maximum price.</param>
        /// <param name="priceStep">Price Step.</param>
        /// <param name="price">Price.</param>
        /// <param name="volatility">Volatility.</param>
        /// <param name="rate">Interest rate.</param>
        /// <param name="timeToExpiry">Time to expiry, in years.</param>
        /// <param name="returnIntrinsicValueWhenZeroTimeToExpiry">When true and timeToExpiry = 0, 
        /// intrinsic value is calculated, not options strategy value.</param>
        /// <param name="opl">COperationLogSimple operational log object. </param>
        /// <returns>Derivative payoff value.</returns>
        public double CalculatePayoffValueUsingOptionsStrategyApproximation(CDerivativePayoff derivativePayoff,
            double minimumPrice, double maximumPrice, double priceStep, double price, double volatility, double rate, double timeToExpiry, 
            bool returnIntrinsicValueWhenZeroTimeToExpiry, COperationLogSimple opl)
        {
            opl.Add("Calculating derivative payoff '{0}' value via an approximating options strategy.", derivativePayoff);
            opl.Add("Creating an option strategy which approximates the derivative payoff.");
            // The strategy is built before the expiry test, so its option count is logged on both
            // paths.
            COptionsStrategy approximatingOptionsStrategy = CreateOptionsStrategyForPayoff(derivativePayoff, minimumPrice, maximumPrice, priceStep);
            opl.Add("Number of options in the approximating options strategy = {0}", approximatingOptionsStrategy.DerivativesPayoffs.Count);
            double result;
            // The expiry test is an exact comparison with zero. A tiny positive time still values
            // the options.
            if (returnIntrinsicValueWhenZeroTimeToExpiry && timeToExpiry == 0)
            {
                opl.Add("Returning options strategy intrinsic value.");
                result = approximatingOptionsStrategy.GetPayoff(price);
            }
            else
            {
                result = approximatingOptionsStrategy.GetValue(price, volatility, rate, timeToExpiry, opl);
            }
            opl.Add("Derivative payoff '{0}' MV = {1}", derivativePayoff, result);
            return result;
        }
        /// <summary>
        /// Calculates a derivative payoff value for the given price, volatility and time to expiry, taking to consideration
        /// special prices.
        /// </summary>
        /// <param name="derivativePayoff">DerivativePayoff object.</param>
        /// <param name="priceStep">Price Step.</param>
        /// <param name="price">Price.</param>
        /// <param name="volatility">Volatility.</param>
        /// <param name="rate">Interest rate.</param>
        /// <param name="timeToExpiry">Time to expiry, in years.</param>
        /// <param name="returnIntrinsicValueWhenZeroTimeToExpiry">When true and timeToExpiry = 0, 
        /// intrinsic value is calculated, not options strategy value.</param>
        /// <returns>Derivative payoff value.</returns>
        public double CalculatePayoffValueUsingOptionsStrategyApproximation(CDerivativePayoff derivativePayoff,
            double priceStep, double price, double volatility, double rate, double timeToExpiry, bool returnIntrinsicValueWhenZeroTimeToExpiry)
        {
            // COperationLogSimple.Empty is passed, so this overload logs nowhere.
            return CalculatePayoffValueUsingOptionsStrategyApproximation(derivativePayoff, priceStep, price, volatility, rate, timeToExpiry, returnIntrinsicValueWhenZeroTimeToExpiry, COperationLogSimple.Empty);
        }
        /// <summary>
        /// Calculates a derivative payoff value for the given price, volatility and time to expiry, taking to consideration
        /// special prices.
        /// </summary>
        /// <param name="derivativePayoff">DerivativePayoff object.</param>
        /// <param name="priceStep">Price Step.</param>
        /// <param name="price">Price.</param>
        /// <param name="volatility">Volatility.</param>
        /// <param name="rate">Interest rate.</param>
        /// <param name="timeToExpiry">Time to expiry, in years.</param>
        /// <param name="returnIntrinsicValueWhenZeroTimeToExpiry">When true and timeToExpiry = 0, 
        /// intrinsic value is calculated, not options strategy value.</param>
        /// <param name="opl">COperationLogSimple operational log object. </param>
        /// <returns>Derivative payoff value.</returns>
        public double CalculatePayoffValueUsingOptionsStrategyApproximation(CDerivativePayoff derivativePayoff, double priceStep,
            double price, double volatility, double rate, double timeToExpiry, bool returnIntrinsicValueWhenZeroTimeToExpiry, COperationLogSimple opl)
        {
            // The price range comes from the payoff's own minimum and maximum special prices.
            double result = CalculatePayoffValueUsingOptionsStrategyApproximation(derivativePayoff, derivativePayoff.MinimumSpecialPrice, derivativePayoff.MaximumSpecialPrice,
                            priceStep, price, volatility, rate, timeToExpiry, returnIntrinsicValueWhenZeroTimeToExpiry, opl);

            return result;
        }
        /// <summary>
        /// Calculates a derivative payoff value for the given price, volatility and time to expiry, taking to consideration
        /// special prices.
        /// </summary>
        /// <param name="derivativePayoff">DerivativePayoff object.</param>
        /// <param name="approximationPointsNumber">Number of points in the approximating options strategy.</param>
        /// <param name="price">Price.</param>
        /// <param name="volatility">Volatility.</param>
        /// <param name="rate">Interest rate.</param>
        /// <param name="timeToExpiry">Time to expiry, in years.</param>
        /// <param name="returnIntrinsicValueWhenZeroTimeToExpiry">When true and timeToExpiry = 0, 
        /// intrinsic value is calculated, not options strategy value.</param>
        /// <param name="opl">COperationLogSimple operational log object. </param>
        /// <returns>Derivative payoff value.</returns>
        public double CalculatePayoffValueUsingOptionsStrategyApproximation(CDerivativePayoff derivativePayoff,
            int approximationPointsNumber, double price, double volatility, double rate, double timeToExpiry, bool returnIntrinsicValueWhenZeroTimeToExpiry, COperationLogSimple opl)
        {
            // The step is derived from the special price range. For example, a range of 80 to 120
            // with 41 points gives a step of 1.
            double priceStep = CalculatePriceStep(derivativePayoff.MinimumSpecialPrice, derivativePayoff.MaximumSpecialPrice, approximationPointsNumber);
            double result = CalculatePayoffValueUsingOptionsStrategyApproximation(derivativePayoff, priceStep,
                price, volatility, rate, timeToExpiry, returnIntrinsicValueWhenZeroTimeToExpiry, opl);

            return result;
        }

        /// <summary>
        /// Creates an options strategy which has a butterfly payoff structure.
        /// </summary>
        /// <param name="centralStrike">Central strike.</param>
        /// <param name="lowerStrike">Lower strike.</param>
        /// <param name="upperStrike">Upper strike.</param>
        /// <returns>COptionsStrategy object.</returns>
        public  COptionsStrategy CreateButterflyOptionsStrategy(double centralStrike, double lowerStrike, double upperStrike)
        {
            COptionsStrategy result = new COptionsStrategy();
            double quantity = 1;

            result.DerivativesPayoffs.Add(new CVanillaOptionPayoff(true, centralStrike, quantity));
            result.DerivativesPayoffs.Add(new CVanillaOptionPayoff(false, centralStrike, quantity));
            result.DerivativesPayoffs.Add(new CVanillaOptionPayoff(false, lowerStrike, -quantity));
            result.DerivativesPayoffs.Add(new CVanillaOptionPayoff(true, upperStrike, -quantity));

            return result;
        }

        /// <summary>
        /// Default points number in the approximating options strategy.
        /// </summary>
        public int DefaultApproximationPointsNumber
        {
            get
            {
                return this.DefaultApproximationPointsNumber_;
            }
            set
            {
                this.DefaultApproximationPointsNumber_ = value;
            }
        }
        /// <summary>
        /// Singleton. Referencing instance of the manager.
        /// </summary>
        public static COptionsStrategyManager Instance
        {
            get
            {
                // The instance is created lazily on first access and shared afterwards.
                if (Instance_ == null)
                {
                    Instance_ = new COptionsStrategyManager();
                }
                return Instance_;
            }
        }
    }
}
