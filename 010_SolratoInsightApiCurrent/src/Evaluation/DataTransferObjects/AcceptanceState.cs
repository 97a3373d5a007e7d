/*
 * Five acceptance outcomes for a result, from NotApplicable (0) through Uncertain (4).
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects
{
    /// <summary>
    /// Silences the named code-analysis naming rule for this enum.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
    public enum AcceptanceState
    {
        NotApplicable,
        Undecided,
        Accepted,
        Rejected,
        Uncertain
    }
}
