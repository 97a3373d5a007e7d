namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces
{
    /// <summary>
    /// Provides methods for reading/updating a model
    /// </summary>
    public interface IModelProvider : IReadOnlyModelProvider
    {
        /// <summary>
        /// Assigns all models by byte array.
        /// </summary>
        /// <param name="byteArray">The byte array.</param>
        void AssignByteArray(byte[] byteArray);

        /// <summary>
        /// Adds or overwrites the trainer model for a given label index.
        /// </summary>
        /// <param name="labelIndex">Index of the label.</param>
        /// <param name="byteArray">The byte array.</param>
        void AddTrainerModel(int labelIndex, byte[] byteArray);

        /// <summary>
        /// Adds or overwrites the probability calibrator model for a given label index.
        /// </summary>
        /// <param name="labelIndex">Index of the label.</param>
        /// <param name="byteArray">The byte array.</param>
        void AddCalibratorModel(int labelIndex, byte[] byteArray);

        /// <summary>
        /// Clears this instance.
        /// </summary>
        void Clear();
    }
}
