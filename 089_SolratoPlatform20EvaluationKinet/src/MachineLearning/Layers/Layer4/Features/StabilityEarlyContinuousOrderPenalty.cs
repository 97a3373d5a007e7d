/*
 * Takes the penalties that ContinuousOrderPenaltyCalculator computes for the stability-early
 * points of the included curves and reports the smallest one.
 */
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    /// <summary>
    /// Layer: 4
    /// </summary>
    internal sealed class StabilityEarlyContinuousOrderPenalty : Interfaces.IFeature
    {
        public const string NameConst = "Min of continuous order stability early";

        public string Name => NameConst;

        public static double?  Calculate(SeriesDataModel seriesData)
        {
            // Only the values of the returned collection are used, and penalties without a value
            // are dropped.
            var stabilityEarlyNormalizedPenalties = ContinuousOrderPenaltyCalculator
                .CalculateStabilityEarly(
                seriesData.IncludedCurves, seriesData.ExpectedRmax).Values.Select(v=>v.Penalty).Where(p => p.HasValue).ToList();
            // Null when no curve produced a penalty value.
            return stabilityEarlyNormalizedPenalties.Any() ? stabilityEarlyNormalizedPenalties.Min() : null;
        }
    }
}
