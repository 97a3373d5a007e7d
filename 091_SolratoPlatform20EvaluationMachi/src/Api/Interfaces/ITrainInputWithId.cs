namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces
{
    /// <summary>
    /// Represents a train input with id
    /// </summary>
    public interface ITrainInputWithId : ITrainInput
    {
        /// <summary>
        /// Gets the run id.
        /// </summary>
        /// <value>
        /// The run id.
        /// </value>
        string RunId { get; }

        /// <summary>
        /// Gets the point id.
        /// </summary>
        /// <value>
        /// The point id.
        /// </value>
        string PointId { get; }
    }
}
