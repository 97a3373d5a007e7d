namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
    /// <summary>
    /// Specifies the type of the <see cref="IDefaultsContainer"/>.
    /// </summary>
    internal enum DefaultsType
    {
        /// <summary>
        /// Kind of default values set for an injection; None means no defaults apply.
        /// </summary>
        None,
        Capture,
        AnalyteOrSimilar,
        Enhancement,
    }
}
