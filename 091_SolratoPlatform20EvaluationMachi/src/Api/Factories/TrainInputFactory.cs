using System.Collections.Generic;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using Solrato.Platform20.Evaluation.MachineLearning.Component.DataStructures;

namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Factories
{
    /// <summary>
    /// Provides methods for creating train inputs
    /// </summary>
    public static class TrainInputFactory
    {
        /// <summary>
        /// Creates a train input.
        /// </summary>
        /// <param name="labels">The labels.</param>
        /// <param name="features">The features.</param>
        /// <returns></returns>
        public static ITrainInput Create(IReadOnlyList<bool> labels, IReadOnlyList<float> features)
        {
            // Labels hold one entry per label index, the same indexes the model provider stores
            // models under.
            return new TrainInput(labels, features);
        }
    }
}
