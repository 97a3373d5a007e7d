using System.Collections.Generic;
using System.Threading.Tasks;

namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces
{
    /// <summary>
    /// Provides the algorithms and sequences for training
    /// </summary>
    public interface ITrainer
    {
        /// <summary>
        /// Train the specified train inputs.
        /// </summary>
        /// <param name="trainInputs">The train inputs.</param>
        Task Train(IReadOnlyList<ITrainInput> trainInputs);
    }
}
