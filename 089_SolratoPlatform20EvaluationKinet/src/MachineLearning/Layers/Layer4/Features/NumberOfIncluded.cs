/*
 * Counts the included curves with distinct concentrations, so replicates at one concentration
 * count only once.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    using System.Linq;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

    internal sealed class NumberOfIncluded : IFeature
    {
        public const string NameConst = "Number of included sensorgrams with unique concentration";

        public string Name => NameConst;

        public static double? Calculate(SeriesDataModel seriesData)
        {
            // Example: concentrations 1, 1 and 2 nM form two groups, giving 2. With no included
            // curves, the result is 0 rather than null.
            var distinctConcentrations = seriesData.IncludedCurves.GroupBy(c => c.ConcentrationInMolar).Count();
            return distinctConcentrations;
        }
    }
}
