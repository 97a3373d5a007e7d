/*
 * Computes a feature as the response difference between the maximum and minimum affinity range,
 * taken from the series data model factory, divided by the expected Rmax stored in the series'
 * machine learning data.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Factories;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer3.Features
{
    /// <summary>
    /// Returns the response difference between AffinityRangeMax and AffinityRangeMin, which are Rmax based concentrations,
    /// divided by ExpectedRmax.
    /// </summary>
    internal sealed class MaxMinAffinityRangeByExpectedRmaxForCR : IFeature
    {
        public const string NameConst = "Max - min affinity range / Expected Rmax";
        public string Name => NameConst;

        public static double? Calculate(IFeatureSeriesModel seriesModel)
        {
            var responseDiff = SeriesDataModelFactory.CalculateMaxSubtractedWithMinAffinityRangeResponse(seriesModel);
            var expectedRmax = seriesModel.MachineLearning.ExpectedRmax;

            // No cap is applied here, and a null result from Divide is passed back unchanged.
            return MathProvider.Divide(responseDiff, expectedRmax);
        }
    }
}
