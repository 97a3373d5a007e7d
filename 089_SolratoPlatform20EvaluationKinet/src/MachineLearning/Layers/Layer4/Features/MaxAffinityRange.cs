/*
 * Exposes the series' precomputed max-minus-min range of included affinity responses as a feature,
 * unchanged and possibly null.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

    internal sealed class MaxAffinityRange : IFeature
    {
        public const string NameConst = "Max - Min affinity range";

        public string Name => NameConst;

        public static double? Calculate(SeriesDataModel seriesData)
        {
            return seriesData.MaxSubtractedWithMinIncludedAffinityRangeResponse;
        }
    }
}
