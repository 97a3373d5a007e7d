using System.Collections.Generic;
using System.Threading.Tasks;

namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces
{
    /// <summary>
    /// Provides methods for calculating the distance between predict inputs and known train inputs
    /// </summary>
    public interface IDistanceToTrainingDataCalculator
    {
        /// <summary>
        /// calculates the distance to training data.
        /// If the distance is too high for a given predict input, then the metric becomes very high (e.g. A 15).
        /// </summary>
        /// <param name="predictInputs">The predict inputs.</param>
        /// <param name="predictOutputs">The predict outputs.</param>
        /// <returns></returns>
        Task<IReadOnlyList<IPredictOutputWithHashCode>> Calculate(IReadOnlyList<IPredictInput> predictInputs, IReadOnlyList<IPredictOutputWithHashCode> predictOutputs);
    }
}
