using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using System;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    /// <summary>
    /// Indicates whether offset was fitted or was a certain value (<c>0</c>=fitted, <c>1</c>=certain).
    /// Ranking: 23
    /// Layer: 4
    /// </summary>
    internal sealed class OffsetFittedOrConst : Interfaces.IFeature
    {
        /// <summary>
        /// Name used to identify this feature; changing it breaks matching against stored feature
        /// sets.
        /// </summary>
        public const string NameConst = "Offset fitted or constant";
        public string Name => NameConst;
        /// <summary>
        /// Calculates if offset was fitted or was a certain value
        /// </summary>
        /// <param name="seriesModel">Input model.</param>
        /// <returns></returns>
        public static double? Calculate(Interfaces.IFeatureSeriesModel seriesModel)
        {
            // Boolean to integer: true (offset fixed) becomes 1, false (fitted) becomes 0. The
            // result is never null even though the return type allows it.
            return Convert.ToInt32(MachineLearningFitHelper.IsFixed(seriesModel.CurrentFitModelAffinity,
                MachineLearningFitParameter.offset));
        }
    }
}
