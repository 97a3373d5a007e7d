namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces
{
    /// <summary>
    /// Represents a predict output with hash code of train input
    /// </summary>
    public interface IPredictOutputWithHashCode : IPredictOutput
    {
        /// <summary>
        /// Gets the closest train input hash code.
        /// </summary>
        /// <value>
        /// The closest train input hash code.
        /// </value>
        string ClosestTrainInputHashCode { get; }
    }
}
