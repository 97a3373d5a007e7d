using System;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    /// <summary>
    /// Indicates whether Rmax was fitted or was a certain value (<c>0</c>=fitted, <c>1</c>=certain).
    /// Ranking: 13
    /// Layer: 4
    /// </summary>
    internal sealed class RmaxFittedOrConst : Interfaces.IFeature
    {
        /// <summary>
        /// Feature identity string; keep it stable for the model's feature matching.
        /// </summary>
        public const string NameConst = "Rmax fitted or constant";

        public string Name => NameConst;
        /// <summary>
        /// Calculates if Rmax was fitted or was a certain value.
        /// </summary>
        /// <param name="seriesModel">Input model.</param>
        /// <returns></returns>
        public static double? Calculate(Interfaces.IFeatureSeriesModel seriesModel)
        {
            // Fixed Rmax maps to 1 and fitted Rmax to 0. The result is never null.
            return Convert.ToInt32(MachineLearningFitHelper.IsFixed(seriesModel.CurrentFitModelAffinity,
                MachineLearningFitParameter.Rmax));
        }
    }
}
