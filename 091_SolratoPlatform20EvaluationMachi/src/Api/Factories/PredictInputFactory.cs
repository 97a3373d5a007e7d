using System.Collections.Generic;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using Solrato.Platform20.Evaluation.MachineLearning.Component.DataStructures;

namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Factories
{
    /// <summary>
    /// Provides methods for creating predict inputs
    /// </summary>
    public static class PredictInputFactory
    {
        /// <summary>
        /// Creates a predict input.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="features">The features.</param>
        /// <returns></returns>
        public static IPredictInput Create(IPredictKey key, IReadOnlyList<float> features)
        {
            // The key identifies the input so that outputs can be matched back to it; the features
            // are handed over as given, without any check on their count.
            return new PredictInput(key, features);
        }
    }
}
