using System.Collections.Generic;
using System.Threading.Tasks;

namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces
{
    /// <summary>
    /// Provides methods for reading train inputs
    /// </summary>
    public interface IReadOnlyTrainInputProvider
    {
        /// <summary>
        /// Reads all data points.
        /// </summary>
        /// <returns></returns>
        Task<IReadOnlyList<ITrainInput>> ReadAllDataPoints();

        /// <summary>
        /// to the byte arrays.
        /// </summary>
        /// <returns></returns>
        IReadOnlyList<byte[]> ToByteArrays();

        /// <summary>
        /// Converts to the last byte array.
        /// </summary>
        /// <returns></returns>
        byte[] ToLastByteArray();
    }
}
