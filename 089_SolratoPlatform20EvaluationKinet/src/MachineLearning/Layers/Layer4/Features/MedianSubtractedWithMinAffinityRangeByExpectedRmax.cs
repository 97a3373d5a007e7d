/*
 * Divides the series' MaxSubtractedWithMinIncludedAffinityRangeResponse by the expected Rmax
 * through MathProvider.Divide and returns that nullable quotient.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

    internal sealed class MedianSubtractedWithMinAffinityRangeByExpectedRmax : IFeature
    {
        public const string NameConst = "(Median - Min affinity range) / Expected Rmax";

        public string Name => NameConst;

        public static double? Calculate(SeriesDataModel seriesData, double? expectedRmax)
        {
            return MathProvider.Divide(seriesData.MaxSubtractedWithMinIncludedAffinityRangeResponse, expectedRmax);
        }
    }
}
