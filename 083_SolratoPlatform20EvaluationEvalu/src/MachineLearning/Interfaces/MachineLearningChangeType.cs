namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces
{
    /// <summary>
    /// Kinds of changes that affect accept state suggestions.
    /// </summary>
    public enum MachineLearningChangeType
    {
        /// <summary>
        /// Each value names one kind of change; IMachineLearningChanges keeps a set of these per
        /// changed entity.
        /// </summary>
        AcceptanceState,

        Classification,

        Exclude,

        Fit
    }
}
