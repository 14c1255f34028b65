using System;
using DbObjects;

namespace Raldevel.Tests
{
    /// <summary>
    /// What several tests need: the normal distribution for expected option values, and currencies in the store.
    /// </summary>
    static class TestData
    {
        /// <summary>
        /// Standard normal distribution function, from Abramowitz-Stegun 7.1.26 for erf(x / sqrt 2).
        /// </summary>
        public static double NormalCdf(double x)
        {
            double z = Math.Abs(x) / Math.Sqrt(2);
            double t = 1 / (1 + 0.3275911 * z);
            double erf = 1 - (((((1.061405429 * t - 1.453152027) * t) + 1.421413741) * t - 0.284496736) * t + 0.254829592) * t * Math.Exp(-z * z);
            return x >= 0 ? 0.5 * (1 + erf) : 0.5 * (1 - erf);
        }

        /// <summary>
        /// The currency of that name in the store, saved there first when it is missing.
        /// </summary>
        public static CCurrency Currency(string name)
        {
            App.Db.LoadCaches(new OperationProgress.COperationProgress());
            foreach (CCurrency c in App.Db.Assets.Currencies)
                if (c.Name == name)
                    return c;
            CCurrency currency = new CCurrency();
            currency.Name = name;
            currency.Save();
            return currency;
        }
    }
}
