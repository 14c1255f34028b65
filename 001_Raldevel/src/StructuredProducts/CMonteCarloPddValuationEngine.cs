/*
 * Prices path-dependent derivatives and their sensitivities by Monte Carlo simulation.
 * CalculatePathDependentDerivativeFunction looks up a per-path calculator for the requested
 * function and runs it once per iteration on a simulated price path extended with realized
 * history. It then averages the results and discounts the mean with exp(-rT). Sensitivities are
 * finite differences taken on paths that share one seed, so the bumped and unbumped paths see the
 * same random draws. The shared CMonteCarloValuationEngine supplies the normal generator whose
 * Random is swapped and restored around each difference, and the path generator is built lazily
 * from that engine.
 */
using System;
using System.Collections.Generic;
using Raldevel;

namespace StructuredProducts
{
    public class CMonteCarloPddValuationEngine
    {
        #region Private Fields

        private static CMonteCarloPddValuationEngine Instance_;

        /// <summary>
        /// Common signature for all per-path calculators so they can share one map. Each calculator
        /// uses only the parameters it needs: CalculatePremium ignores deltaX, and CalculateTheta
        /// ignores it and always shifts by one day.
        /// </summary>
        private delegate double CalculateDelegate(
            CPathDependentDerivativePayoff payoff, CRandomPricePathGenerator pathGenerator,
            List<DateTime> timeSeriesDates, CovariancesCalculation.TimeSeries.CTimeSeries realizedPrices,
            DateTime currentDate, double  risklessRate, double currentPrice, double volatility, double deltaX);

        #region Fields For Internal Usage

        private Dictionary<CCalculationsOptions.enmFunctions, CalculateDelegate> FunctionsMap_;
        private CMonteCarloValuationEngine MonteCarloValuationEngine_;
        private CRandomPricePathGenerator RandomPricePathGenerator_;

        #endregion

        #endregion

        #region Constructor

        public CMonteCarloPddValuationEngine() { }

        #endregion

        #region Properties

        /// <summary>
        /// Lazily created shared instance. The public constructor still allows separate instances,
        /// each with its own engine and path generator.
        /// </summary>
        public static CMonteCarloPddValuationEngine Instance
        {
            get
            {
                if (Instance_ == null)
                    Instance_ = new CMonteCarloPddValuationEngine();

                return Instance_;
            }
        }

        public CMonteCarloValuationEngine MonteCarloValuationEngine
        {
            // Creates a default engine on first read if none has been set.
            get
            {
                if (MonteCarloValuationEngine_ == null)
                    MonteCarloValuationEngine_ = new CMonteCarloValuationEngine();

                return MonteCarloValuationEngine_;
            }
            set
            {
                MonteCarloValuationEngine_ = value;
                // Replacing the engine drops the cached path generator, so the next read rebuilds
                // it around the new engine.
                RandomPricePathGenerator_ = null;
            }
        }

        public CRandomPricePathGenerator RandomPricePathGenerator
        {
            get
            {
                if (RandomPricePathGenerator_ == null)
                    RandomPricePathGenerator_ = new CRandomPricePathGenerator (MonteCarloValuationEngine);

                return RandomPricePathGenerator_;
            }
        }

        private Dictionary<CCalculationsOptions.enmFunctions, CalculateDelegate> FunctionsMap
        {
            get
            {
                // Built once on first use. The three market-value functions share
                // CalculatePremium. A function missing from this map makes the indexer lookup
                // throw KeyNotFoundException.
                if (FunctionsMap_ == null)
                {
                    FunctionsMap_ = new Dictionary<CCalculationsOptions.enmFunctions, CalculateDelegate>();
                    FunctionsMap_.Add (CCalculationsOptions.enmFunctions.FullMV, CalculatePremium);
                    FunctionsMap_.Add (CCalculationsOptions.enmFunctions.ClassicMV, CalculatePremium);
                    FunctionsMap_.Add (CCalculationsOptions.enmFunctions.OptionsMV, CalculatePremium);
                    FunctionsMap_.Add (CCalculationsOptions.enmFunctions.Delta, CalculateDelta);
                    FunctionsMap_.Add (CCalculationsOptions.enmFunctions.Gamma, CalculateGamma);
                    FunctionsMap_.Add (CCalculationsOptions.enmFunctions.Vega, CalculateVega);
                    FunctionsMap_.Add (CCalculationsOptions.enmFunctions.Theta, CalculateTheta);
                    FunctionsMap_.Add (CCalculationsOptions.enmFunctions.Rho, CalculateRho);
                }

                return FunctionsMap_;
            }
        }

        #endregion

        #region Methods

        public double CalculatePathDependentDerivativeFunction(CPathDependentDerivativePayoff payoff, DateTime currentDate,
            double risklessRate, double currentPrice, double volatility, int iterationsNumber, double deltaX, 
            CovariancesCalculation.TimeSeries.CTimeSeries realizedPrices, CCalculationsOptions.enmFunctions function)
        {
            // Realized history must lie strictly before the valuation date; the simulated path
            // supplies the valuation date and everything after it.
            if (realizedPrices.ContainsDatesGreaterOrEqualThan (currentDate))
                throw new ApplicationException("The 'realizedPrices' time series contains dates greater or equal than the valuation date.");

            // The path dates are the payoff's monitoring dates plus the valuation date and the
            // following day.
            List<DateTime> timeSeriesDates = new List<DateTime>();
            timeSeriesDates.AddRange (payoff.GetMonitoringDates());
            // We must add (d + 1) because we need the previous day of the valuation date to generate an initial price
            timeSeriesDates.Add (currentDate);
            timeSeriesDates.Add (currentDate.AddDays(1));

            // The calculator is chosen once, outside the loop. Each iteration yields one sample,
            // and for Greeks that sample is already a difference quotient for a single seed.
            CalculateDelegate calculator = FunctionsMap [function];

            double sum = 0.0D;

            for (int i = 0; i < iterationsNumber; i++)
            {
                double value = calculator (payoff, RandomPricePathGenerator, timeSeriesDates,
                    realizedPrices, currentDate, risklessRate, currentPrice, volatility, deltaX);

                sum += value;
            }

            // A plain average. With zero iterations it is 0.0/0, which is NaN.
            double value2 = sum / iterationsNumber;
            // T is measured from the valuation date to the payoff's expiry. The unbumped rate is
            // used here for every function, including rho. Example: a mean of 10 with r = 0.05 and
            // T = 1 gives 10 × e^-0.05 ≈ 9.512.
            double T = CCalculationsDateTime.Instance.GetTimeToExpiry(currentDate, payoff.DateExpiry);
            double erT = Math.Exp(-risklessRate * T);
            double value3 = value2 * erT;
            return value3;
        }

        public double CalculatePathDependentDerivativeFunction(CPathDependentDerivativePayoff payoff, DateTime currentDate,
                                                               double risklessRate, double currentPrice, double volatility,
                                                               int iterationsNumber, CovariancesCalculation.TimeSeries.CTimeSeries realizedPrices,
                                                               CCalculationsOptions.enmFunctions function)
        {
            // Uses the engine's DefaultDeltaX as the bump size.
            return CalculatePathDependentDerivativeFunction(payoff, currentDate, risklessRate, currentPrice, volatility, iterationsNumber,
                MonteCarloValuationEngine.DefaultDeltaX, realizedPrices, function);
        }

        public double CalculatePathDependentDerivativeValue(CPathDependentDerivativePayoff payoff, DateTime currentDate,
            double risklessRate, double currentPrice, double volatility, int iterationsNumber,
            CovariancesCalculation.TimeSeries.CTimeSeries realizedPrices)
        {
            // Value shortcut through FullMV; ClassicMV and OptionsMV reach the same calculator.
            return CalculatePathDependentDerivativeFunction(payoff, currentDate, risklessRate, currentPrice, volatility,
                iterationsNumber, realizedPrices, CCalculationsOptions.enmFunctions.FullMV);
        }

        public double CalculatePathDependentDerivativeDelta(CPathDependentDerivativePayoff payoff, DateTime currentDate,
            double risklessRate, double currentPrice, double volatility, int iterationsNumber, double deltaX,
            CovariancesCalculation.TimeSeries.CTimeSeries realizedPrices)
        {
            return CalculatePathDependentDerivativeFunction(payoff, currentDate, risklessRate, currentPrice, volatility,
                iterationsNumber, deltaX, realizedPrices, CCalculationsOptions.enmFunctions.Delta);
        }

        public double CalculatePathDependentDerivativeDelta(CPathDependentDerivativePayoff payoff, DateTime currentDate,
            double risklessRate, double currentPrice, double volatility, int iterationsNumber,
            CovariancesCalculation.TimeSeries.CTimeSeries realizedPrices)
        {
            // Falls back to the engine's DefaultDeltaX as the spot bump.
            return CalculatePathDependentDerivativeDelta(payoff, currentDate, risklessRate, currentPrice, volatility,
                iterationsNumber, MonteCarloValuationEngine.DefaultDeltaX, realizedPrices);
        }

        #region Calculations

        private double CalculatePremium(CPathDependentDerivativePayoff payoff, CRandomPricePathGenerator pathGenerator,
            List<DateTime> timeSeriesDates, CovariancesCalculation.TimeSeries.CTimeSeries realizedPrices,
            DateTime currentDate, double  risklessRate, double currentPrice, double volatility, double deltaX)
        {
            // One simulated path from the valuation date to expiry on the prepared dates, starting
            // at currentPrice and driven by volatility and the riskless rate.
            CovariancesCalculation.TimeSeries.CTimeSeries path =
                pathGenerator.GenerateRandomPricePath (currentDate, payoff.DateExpiry, timeSeriesDates, volatility, risklessRate, currentPrice);
            // Realized prices are added to the simulated path so the payoff sees past fixings as
            // well as simulated ones.
            path.Add (realizedPrices, false);
            double value = payoff.GetPayoff (path);
            return value;
        }

        private double CalculateDelta(CPathDependentDerivativePayoff payoff, CRandomPricePathGenerator pathGenerator,
            List<DateTime> timeSeriesDates, CovariancesCalculation.TimeSeries.CTimeSeries realizedPrices,
            DateTime currentDate, double  risklessRate, double currentPrice, double volatility, double deltaX)
        {
            // Forward difference in spot, (V(S + deltaX) − V(S)) / deltaX, taken on one shared
            // seed.
            double firstDerivative = FirstDerivative (payoff, pathGenerator, timeSeriesDates, realizedPrices, currentDate,
                currentDate, risklessRate, risklessRate, currentPrice, currentPrice + deltaX, volatility, volatility, deltaX);

            return firstDerivative;
        }

        private double CalculateGamma(CPathDependentDerivativePayoff payoff, CRandomPricePathGenerator pathGenerator,
            List<DateTime> timeSeriesDates, CovariancesCalculation.TimeSeries.CTimeSeries realizedPrices,
            DateTime currentDate, double  risklessRate, double currentPrice, double volatility, double deltaX)
        {
            // Keeps the engine's current generator and draws one seed from it. All three paths
            // reuse that seed, so they differ only in the starting price.
            Random random = MonteCarloValuationEngine.NormalGenerator.Random;
            int seed = random.Next();
            // The bump is fixed at 0.1, whatever deltaX the caller passed.
            deltaX = 0.1D;

            //GAMMA - f1
            MonteCarloValuationEngine.NormalGenerator.Random = new Random (seed);
            CovariancesCalculation.TimeSeries.CTimeSeries path =
                pathGenerator.GenerateRandomPricePath (currentDate, payoff.DateExpiry, timeSeriesDates, volatility, risklessRate, currentPrice);
            path.Add (realizedPrices, false);
            double f1 = payoff.GetPayoff (path);

            //GAMMA - f2
            MonteCarloValuationEngine.NormalGenerator.Random = new Random (seed);
            CovariancesCalculation.TimeSeries.CTimeSeries path2 =
                pathGenerator.GenerateRandomPricePath (currentDate, payoff.DateExpiry, timeSeriesDates, volatility, risklessRate, currentPrice + deltaX);
            path2.Add (realizedPrices, false);
            double f2 = payoff.GetPayoff (path2);

            //GAMMA - f3
            MonteCarloValuationEngine.NormalGenerator.Random = new Random (seed);
            CovariancesCalculation.TimeSeries.CTimeSeries path3 =
                pathGenerator.GenerateRandomPricePath (currentDate, payoff.DateExpiry, timeSeriesDates, volatility, risklessRate, currentPrice + deltaX * 2);
            path3.Add (realizedPrices, false);
            double f3 = payoff.GetPayoff (path3);

            // Putting the original generator back lets it advance by one draw per call, so the
            // next iteration gets a different seed.
            MonteCarloValuationEngine.NormalGenerator.Random = random;

            // Forward second difference, (f(S+2h) − 2f(S+h) + f(S)) / h². With h = 0.1 the
            // numerator is divided by 0.01.
            double gamma = (f3 - 2 * f2 + f1) / (deltaX * deltaX);
            return gamma;
        }

        private double CalculateVega(CPathDependentDerivativePayoff payoff, CRandomPricePathGenerator pathGenerator,
            List<DateTime> timeSeriesDates, CovariancesCalculation.TimeSeries.CTimeSeries realizedPrices,
            DateTime currentDate, double  risklessRate, double currentPrice, double volatility, double deltaX)
        {
            double firstDerivative = FirstDerivative (payoff, pathGenerator, timeSeriesDates, realizedPrices, currentDate,
                currentDate, risklessRate, risklessRate, currentPrice, currentPrice, volatility, volatility + deltaX, deltaX);

            // Dividing by 100 turns the slope per unit of volatility into the change for a 0.01
            // volatility move.
            return firstDerivative / 100.0D;
        }

        /// <remarks>
        /// The deltaX parameter is assumend to be 1 day.
        /// </remarks>
        private double CalculateTheta(CPathDependentDerivativePayoff payoff, CRandomPricePathGenerator pathGenerator,
            List<DateTime> timeSeriesDates, CovariancesCalculation.TimeSeries.CTimeSeries realizedPrices,
            DateTime currentDate, double  risklessRate, double currentPrice, double volatility, double deltaX)
        {
            // Moves the valuation date one day forward and uses a divisor of 1, so each path
            // contributes V(t+1) − V(t). The deltaX argument is not used.
            double firstDerivative = FirstDerivative (payoff, pathGenerator, timeSeriesDates,
                realizedPrices, currentDate, currentDate.AddDays(1), risklessRate, risklessRate,
                currentPrice, currentPrice, volatility, volatility, 1);

            return firstDerivative;
        }

        private double CalculateRho(CPathDependentDerivativePayoff payoff, CRandomPricePathGenerator pathGenerator,
            List<DateTime> timeSeriesDates, CovariancesCalculation.TimeSeries.CTimeSeries realizedPrices,
            DateTime currentDate, double  risklessRate, double currentPrice, double volatility, double deltaX)
        {
            double firstDerivative = FirstDerivative (payoff, pathGenerator, timeSeriesDates, realizedPrices, currentDate,
                currentDate, risklessRate, risklessRate + deltaX, currentPrice, currentPrice, volatility, volatility, deltaX);

            // Same scaling as vega: the change for a 0.01 move in the rate.
            return firstDerivative / 100.0D;
        }

        /// <summary>
        /// Generic forward difference. It prices once with the first parameter set and once with
        /// the second, both from the same seed, then divides by deltaX. Each caller changes exactly
        /// one parameter: price, volatility, date or rate.
        /// </summary>
        private double FirstDerivative(CPathDependentDerivativePayoff payoff, CRandomPricePathGenerator pathGenerator,
            List<DateTime> timeSeriesDates, CovariancesCalculation.TimeSeries.CTimeSeries realizedPrices,
            DateTime currentDate1, DateTime currentDate2, double  risklessRate1, double  risklessRate2, double currentPrice1,
            double currentPrice2, double volatility1, double volatility2, double deltaX)
        {
            // Same seed handling as CalculateGamma: one seed is drawn here, and the original
            // generator is restored before returning.
            Random random = MonteCarloValuationEngine.NormalGenerator.Random;
            int seed = random.Next ();

            //DERIVATE - f1
            MonteCarloValuationEngine.NormalGenerator.Random = new Random (seed);
            CovariancesCalculation.TimeSeries.CTimeSeries path1 =
                pathGenerator.GenerateRandomPricePath (currentDate1, payoff.DateExpiry, timeSeriesDates, volatility1, risklessRate1, currentPrice1);
            path1.Add (realizedPrices, false);
            double f1 = payoff.GetPayoff (path1);

            //DERIVATE - f2
            MonteCarloValuationEngine.NormalGenerator.Random = new Random (seed);
            CovariancesCalculation.TimeSeries.CTimeSeries path2 =
                pathGenerator.GenerateRandomPricePath (currentDate2, payoff.DateExpiry, timeSeriesDates, volatility2, risklessRate2, currentPrice2);
            path2.Add (realizedPrices, false);

            // When the valuation date is shifted, the original date and price are added to the
            // second path so it still has a value on the original valuation date.
            if (currentDate1 != currentDate2)
                path2.Add (currentDate1, currentPrice1);

            double f2 = payoff.GetPayoff (path2);
            
            MonteCarloValuationEngine.NormalGenerator.Random = random;
            double firstDerivative = (f2 - f1) / deltaX;
            return firstDerivative;
        }

        #endregion

        #endregion
    }
}
