using System.Collections.Generic;
using System.Threading.Tasks;

namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces
{
    /// <summary>
    /// Provides the algorithms and sequences for prediction
    /// </summary>
    public interface IPredictor
    {
        /// <summary>
        /// Whether the training data is required for prediction or not.
        /// </summary>
        bool IsTrainingDataRequiredForPrediction { get; }

        /// <summary>
        /// Predicts the specified predict inputs.
        /// </summary>
        /// <param name="predictInputs">The predict inputs.</param>
        /// <returns></returns>
        Task<IReadOnlyList<IPredictOutputWithHashCode>> Predict(IReadOnlyList<IPredictInput> predictInputs);
    }
}
