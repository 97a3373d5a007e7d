using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces
{
    /// <summary>
    /// Represents a predict output
    /// </summary>
    public interface IPredictOutput
    {
        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <value>
        /// The key.
        /// </value>
        IPredictKey Key { get; }

        /// <summary>
        /// Gets the predicted labels.
        /// </summary>
        /// <value>
        /// The predicted labels.
        /// </value>
        IReadOnlyList<bool> PredictedLabels { get; }

        /// <summary>
        /// Gets the probabilities.
        /// </summary>
        /// <value>
        /// The probabilities.
        /// </value>
        IReadOnlyList<float> Probabilities { get; }
    }
}
