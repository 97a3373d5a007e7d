using System.Collections.Generic;
using System.Threading.Tasks;

namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces
{
    /// <summary>
    /// Provides methods for updating train inputs
    /// </summary>
    public interface ITrainInputProvider : IReadOnlyTrainInputProvider
    {
        /// <summary>
        /// Assigns the byte arrays.
        /// </summary>
        /// <param name="trainInputGroupByteArrays">The train input group byte arrays.</param>
        void AssignByteArrays(IEnumerable<byte[]> trainInputGroupByteArrays);

        /// <summary>
        /// Adds new data points.
        /// </summary>
        /// <param name="newDataPoints"></param>
        /// <returns></returns>
        Task AddDataPoints(IEnumerable<ITrainInput> newDataPoints);
    }
}
