using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    /// <summary>
    /// Offset value from selected fitting model.
    /// Ranking: -
    /// Layer: 4
    /// </summary>
    internal sealed class Offset : Interfaces.IFeature
    {
        /// <summary>
        /// Feature name string; other features and the model may look features up by this text, so
        /// renaming changes the feature identity.
        /// </summary>
        public const string NameConst = "Offset";

        public string Name => NameConst;

        /// <summary>
        /// Calculates offset from fitting model.
        /// </summary>
        /// <param name="seriesModel">Input model.</param>
        /// <returns></returns>
        public static double? Calculate(Interfaces.IFeatureSeriesModel seriesModel)
        {
            // Returns whatever the helper gives for the offset parameter of the current affinity
            // fit; null passes through unchanged, so callers must accept a missing offset.
            return MachineLearningFitHelper.GetValue(seriesModel.CurrentFitModelAffinity, MachineLearningFitParameter.offset);
        }
    }
}
