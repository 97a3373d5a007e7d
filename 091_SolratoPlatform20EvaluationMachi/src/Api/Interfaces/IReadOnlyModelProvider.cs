using System;

namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces
{
    /// <summary>
    /// Represents a model provider with read-only access
    /// </summary>
    public interface IReadOnlyModelProvider
    {
        /// <summary>
        /// Gets the count of label indexes with trainer assigned.
        /// </summary>
        /// <value>
        /// The count of label indexes with trainer assigned.
        /// </value>
        int Count { get; }

        /// <summary>
        /// Gets the trainer model for a given label index.
        /// </summary>
        /// <param name="labelIndex">Index of the label.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">thrown if trainer for this label index is unknown or byte array is null, or empty</exception>
        byte[] GetTrainerModel(int labelIndex);

        /// <summary>
        /// Gets the probability calibrator model for a given label index or null if unknown.
        /// </summary>
        /// <param name="labelIndex">Index of the label.</param>
        /// <returns></returns>
        byte[] GetCalibratorModel(int labelIndex);

        /// <summary>
        /// Converts to byte array.
        /// </summary>
        /// <returns></returns>
        byte[] ToByteArray();
    }
}
