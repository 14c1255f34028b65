/*
 * Options for the Monte Carlo simulation type and for an absolute or relative epsilon.
 */
namespace Calculators
{
	public enum enmMonteCarloSimulationType
	{
		Manual = 0,
		Smart = 1
	}

	public enum enmSimulationEpsilonType
	{
		Absolute,
		Relative
	}
}
