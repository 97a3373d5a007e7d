/*
 * Scales the series' max-minus-min included affinity range by the expected Rmax, so it can be
 * compared across series.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

    internal sealed class MaxAffinityRangeByExpectedRmaxForAR : IFeature
    {
        public const string NameConst = "(Max - Min affinity range) / Expected Rmax";

        public string Name => NameConst;

        public static double? Calculate(SeriesDataModel seriesData, double? expectedRmax)
        {
            // The quotient comes from MathProvider.Divide; a null range or a null expected Rmax
            // goes into that call.
            return MathProvider.Divide(seriesData.MaxSubtractedWithMinIncludedAffinityRangeResponse, expectedRmax);
        }
    }
}
