/*
 * Divides the fitted KD by the highest concentration among the included curves, giving null when
 * no curves are included.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    using System.Linq;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

    internal sealed class KDByMaxConc : IFeature
    {
        public const string NameConst = "KD / Max conc";

        public string Name => NameConst;

        public static double? Calculate(SeriesDataModel seriesData, FitDataModel fitData)
        {
            var includedCurves = seriesData.IncludedCurves;

            // This returns early so Max is never called on an empty sequence.
            if (!includedCurves.Any())
            {
                return null;
            }

            var max = includedCurves.Max(c => c.ConcentrationInMolar);
            // Example: a KD of 1e-7 with a top concentration of 1e-6 gives 0.1;
            // MathProvider.Divide supplies the nullable result.
            return MathProvider.Divide(fitData.KD, max);
        }
    }
}
