// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// MachineLearning feature entity enumeration.
    /// </summary>
    public enum MachineLearningFeatureEntityValue : byte
    {
        /// <summary>
        /// Prediction model editor.
        /// </summary>
        PredictionModelsEditor
    }
}
