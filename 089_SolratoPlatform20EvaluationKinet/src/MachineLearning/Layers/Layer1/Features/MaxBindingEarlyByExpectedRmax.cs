/*
 * Measures the spread of binding-early relative responses across included and
 * globally-included-but-locally-excluded curves as a fraction of the expected Rmax. For example,
 * responses 5, 20 and 35 with an expected Rmax of 60 give (35 - 5) / 60 = 0.5.
 */
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer1.Features
{
    internal sealed class MaxBindingEarlyByExpectedRmax : IFeature
    {
        public const string NameConst = "Max - Min BE / Expected Rmax";

        public static double? Calculate(SeriesDataModel seriesData)
        {
            var relativeResponses = seriesData.IncludedCurves.Concat(seriesData.GloballyIncludedButLocallyExcludedCurves)
                .Select(c => c.SampleReportPoints.BindingEarly.RelativeResponse)
                .Where(r => r != null)
                .Select(r => r.Value)
                .ToArray();
            // Max and Min throw on an empty array, so series with no non-null response return null
            // first.
            if (!relativeResponses.Any()) return null;

            return MathProvider.Divide(relativeResponses.Max() - relativeResponses.Min(), seriesData.ExpectedRmax);
        }

        public string Name => NameConst;
    }
}
