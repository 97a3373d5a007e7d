/*
 * Holds shared default bounds for several numeric parameters as Range values, created once when
 * the class is first used.
 */
using Solrato.Platform16.Common.Validation;
using Solrato.Platform16.Common.Validation.DefaultRanges;

namespace Solrato.Platform16.Common.Validation.DefaultRanges
{
    public static class ParameterRanges
    {
        /// <summary>
        /// Each Range constructor checks that min is not above max, so an edit with reversed bounds
        /// makes the first access to this class throw.
        /// </summary>
        public static Range<double> DefaultConcentrationRange { get; } = new Range<double>(min: 0, max: 1E30);
        public static Range<double> DefaultDilutionRange { get; } = new Range<double>(min: 1, max: 1E6);
        public static Range<double> DefaultMolecularWeightRange { get; } = new Range<double>(min: 0, max: 1E9);
        public static Range<int> DefaultStabilizationPeriodRange { get; } = new Range<int>(min: 0, max: 100);
        public static Range<double> DefaultCustomParameterRange { get; } = new Range<double>(min: -1E30, max: 1E30);
    }
}
