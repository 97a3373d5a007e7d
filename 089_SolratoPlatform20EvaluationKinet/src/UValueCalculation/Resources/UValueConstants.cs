/*
 * Constants for the U value calculation. The fit model identifier is public; the start, increment
 * and stop values and the squared residuals limit are internal to this assembly.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Resources
{
    /// <summary>
    /// Values needed for calculating the U values.
    /// </summary>
    public static class UValueConstants
    {
        public const string FitModelIdentifier = "OneToOne";

        internal const double UValueStart = 0.005;
        internal const double UValueIncrement = 1.3;
        internal const double UValueStop = 0.9;
        internal const double SquaredResidualsLimit = 1.005;
    }
}
