using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces
{
    /// <summary>
    /// Represents a train input
    /// </summary>
    public interface ITrainInput : IFeaturesAsProperty
    {
        /// <summary>
        /// Gets the labels.
        /// </summary>
        /// <value>
        /// The labels.
        /// </value>
        IReadOnlyList<bool> Labels { get; }
    }
}
