using System.Collections.Generic;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using Solrato.Platform20.Evaluation.MachineLearning.Component.DataStructures;

namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Factories
{
    /// <summary>
    /// Provides methods for creating train inputs with id as file locator
    /// </summary>
    public static class TrainInputWithIdFactory
    {
        /// <summary>
        /// Creates a train input.
        /// </summary>
        /// <param name="runId">The run id.</param>
        /// <param name="pointId">The point id.</param>
        /// <param name="labels">The labels.</param>
        /// <param name="features">The features.</param>
        /// <returns></returns>
        public static ITrainInputWithId Create(string runId, string pointId, IReadOnlyList<bool> labels, IReadOnlyList<float> features)
        {
            // The run id and point id are stored with the point so that it can be found again in
            // files and turned into a prediction key.
            return new TrainInputWithId(runId, pointId, labels, features);
        }
    }
}
