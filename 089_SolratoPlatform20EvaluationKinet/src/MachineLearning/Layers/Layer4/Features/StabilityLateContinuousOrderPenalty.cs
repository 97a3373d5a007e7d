/*
 * Takes the continuous order penalties for stability late over the included curves, computed
 * against the expected Rmax, and returns the smallest non-null one, or null when there is none.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
    using System.Linq;

    internal sealed class StabilityLateContinuousOrderPenalty : IFeature
    {
        public const string NameConst = "Min of continuous order stability late";

        public string Name => NameConst;

        public static double? Calculate(SeriesDataModel seriesData)
        {
            var stabilityLatePenalties = ContinuousOrderPenaltyCalculator
                .CalculateStabilityLate(seriesData.IncludedCurves, seriesData.ExpectedRmax)
                .Values.Select(v => v.Penalty)
                .Where(p => p != null)
                .ToList();


            // Series with no included curves, or whose penalties are all null, yield null.
            if (!stabilityLatePenalties.Any())
            {
                return null;
            }

            // Penalties are compared numerically; for example 0.4, 0.1 and 0.7 give 0.1.
            return stabilityLatePenalties.Min();
        }
    }
}
