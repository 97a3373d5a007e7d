/*
 * Reports the model's count of included curves as a fraction of the caller's total.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

    internal sealed class NumberOfIncludedDividedWithTotal : IFeature
    {
        public const string NameConst = "Number of included sensorgrams / total";

        public string Name => NameConst;

        public static double? Calculate(IFeatureSeriesModel seriesModel, double totalNumberOfCurves)
        {
            var numberIncluded = seriesModel.TotalNoIncludedCurves;
            // Dividing by a double gives a fractional result. Example: 6 included of 8 gives 0.75.
            return numberIncluded / totalNumberOfCurves;
        }
    }
}
