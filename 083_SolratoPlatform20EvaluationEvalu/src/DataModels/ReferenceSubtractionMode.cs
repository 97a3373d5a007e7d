namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    /// <summary>
    /// Specifies which reference sensorgram is chosen for reference subtraction that should be applied
    /// </summary>
    public enum ReferenceSubtractionMode
    {
        /// <summary>
        /// Used for all non-HTC instrument types or if HTC importerType is old.
        /// The HTC legacy system only allows to use the next preceding one from the run.
        /// </summary>
        FromTheRunOrNotSupported,
        /// <summary>
        /// A custom reference sensorgram is used from another run
        /// </summary>
        Custom,
    }
}
