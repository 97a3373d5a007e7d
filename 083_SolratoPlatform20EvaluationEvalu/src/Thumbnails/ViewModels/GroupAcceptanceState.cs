using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels
{
    /// <summary>
    /// Defines group level curve acceptance state.
    /// </summary>
    [SuppressMessage(
        "Microsoft.Design",
        "CA1027:MarkEnumsWithFlags", // False warning.
        Justification = "States are not flags.")]
    public enum GroupAcceptanceState
    {
        /// <summary>
        /// No evaluated curve in group, or curves within group are both accepted and rejected.
        /// </summary>
        Undecided,

        /// <summary>
        /// All evaluated curves within group are accepted.
        /// </summary>
        Accepted,

        /// <summary>
        /// All evaluated curves within group are rejected.
        /// </summary>
        Rejected,

        /// <summary>
        /// Any evaluated curve within group is uncertain.
        /// </summary>
        Uncertain
    }
}
