/*
 * Computes a feature for the highest concentration curves: the mean stability late relative
 * response divided by the affinity amplitude, or null when there is no response or no amplitude.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
    using System;
    using System.Linq;

    internal sealed class StabilityLateByAffinityRange : IFeature
    {
        public const string NameConst = "Stability late / Affinity amplitude";

        public string Name => NameConst;

        public static double? Calculate(SeriesDataModel seriesData)
        {
            var sampleReportPoints =
                from curve in seriesData.GetCurvesWithMaxConcentration()
                select curve.SampleReportPoints;

            // Curves whose stability late point has no relative response are dropped rather than
            // counted as zero.
            var responses = sampleReportPoints
                .Select(r => r.StabilityLate)
                .Where(p => p.RelativeResponse != null)
                .Select(p => p.RelativeResponse.Value)
                .ToList();

            if (!responses.Any())
            {
                return null;
            }

            var affinityAmplitude = seriesData.MaxSubtractedWithMinIncludedAffinityRangeResponse;

            // The divisor is at least 1, so small amplitudes do not inflate the result; responses
            // 2 and 4 with amplitude -0.5 give 3, and with amplitude 6 give 0.5.
            return affinityAmplitude == null
                ? (double?)null
                : responses.Average() / Math.Max(1, Math.Abs(affinityAmplitude.Value));
        }
    }
}
