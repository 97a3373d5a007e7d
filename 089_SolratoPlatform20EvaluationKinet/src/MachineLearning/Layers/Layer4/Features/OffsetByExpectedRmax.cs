// ReSharper disable once CheckNamespace
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    /// <summary>
    /// Offset normalized by expected Rmax.
    /// Ranking: -
    /// Layer: 4
    /// </summary>
    internal sealed class OffsetByExpectedRmax : Interfaces.IFeature
    {
        /// <summary>
        /// Display and lookup name; keep in step with the feature set the model was trained on.
        /// </summary>
        public const string NameConst = "Offset / Expected Rmax";

        public string Name => NameConst;

        /// <summary>
        /// Calculates normalized offset value.
        /// </summary>
        /// <param name="seriesModel">Input model.</param>
        /// <param name="expectedRmax">Expected Rmax value.</param>
        /// <returns></returns>
        public static double? Calculate(Interfaces.IFeatureSeriesModel seriesModel, double? expectedRmax)
        {
            var offset = MachineLearningFitHelper.GetValue(seriesModel.CurrentFitModelAffinity, MachineLearningFitParameter.offset);
            // Lifted nullable division: a null offset or null expectedRmax yields null. A zero
            // expectedRmax is not guarded here and gives infinity or NaN under double rules, e.g.
            // 5 / 0 = +Infinity.
            return offset / expectedRmax;
        }
    }
}
