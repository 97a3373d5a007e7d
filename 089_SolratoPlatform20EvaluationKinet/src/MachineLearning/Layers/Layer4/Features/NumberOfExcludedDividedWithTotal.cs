/*
 * Gives the share of curves that are globally included but locally excluded, relative to the
 * caller's total.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

    internal sealed class NumberOfExcludedDividedWithTotal : IFeature
    {
        public const string NameConst = "Number of excluded sensorgrams / total";

        public string Name => NameConst;

        public static double? Calculate(SeriesDataModel seriesData, double totalNumberOfCurves)
        {
            var numberExcluded = seriesData.GloballyIncludedButLocallyExcludedCurves.Count;
            // Dividing the count by a double makes this floating-point division. Example: 2 of 8
            // gives 0.25; a total of zero gives Infinity, or NaN when the count is also zero.
            return numberExcluded / totalNumberOfCurves;
        }
    }
}
