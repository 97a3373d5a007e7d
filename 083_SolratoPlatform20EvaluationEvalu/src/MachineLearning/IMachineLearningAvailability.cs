namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning
{
    /// <summary>
    /// Interface that can be used to make it possible to check whether machine
    /// learning support is enabled or not.
    /// </summary>
    public interface IMachineLearningAvailability
    {
        /// <summary>
        /// Gets a value indicating whether the machine learning support is enabled or not.
        /// </summary>
        bool IsMachineLearningSupportEnabled { get; }
    }
}
