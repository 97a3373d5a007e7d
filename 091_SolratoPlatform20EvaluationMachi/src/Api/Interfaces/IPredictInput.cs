namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces
{
    /// <summary>
    /// Represents a predict input
    /// </summary>
    public interface IPredictInput : IFeaturesAsProperty
    {
        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <value>
        /// The key.
        /// </value>
        IPredictKey Key { get; }
    }
}
