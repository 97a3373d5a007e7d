using System.Collections.Generic;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Serializers;

namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Helpers
{
    /// <summary>
    /// Defines methods for calculating performance measures.
    /// </summary>
    public interface IPerformanceMeasureProvider
    {
        /// <summary>
        /// Calculates performance measures for the prediction making use of the training data.
        /// </summary>
        /// <param name="trainingData">The training data.</param>
        /// <param name="predictData">The prediction data.</param>
        /// <param name="labelNames">The label names.</param>
        /// <returns>The error message and performance data.</returns>
        (string errorMessages, List<PerformanceData> performanceData) CalculateMeasures(
            IReadOnlyList<ITrainInputWithId> trainingData,
            IReadOnlyList<IPredictOutputWithHashCode> predictData, IReadOnlyList<string> labelNames);
    }
}
