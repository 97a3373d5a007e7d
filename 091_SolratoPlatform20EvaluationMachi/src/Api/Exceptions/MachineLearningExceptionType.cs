namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Exceptions
{
    /// <summary>
    /// enum for exception related to the machine learning.
    /// </summary>
    public enum MachineLearningExceptionType
    {
        /// <summary>
        /// no machine learning exception.
        /// </summary>
        None,

        /// <summary>
        /// The prediction model is not compatible with the software.
        /// </summary>
        PredictionModelNotCompatible
    }
}
