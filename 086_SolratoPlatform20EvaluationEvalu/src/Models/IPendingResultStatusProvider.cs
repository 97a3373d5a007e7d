/*
 * Tells whether result updates are still pending.
 */
namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models
{
    public interface IPendingResultStatusProvider
    {
        bool HasPendingResultUpdates { get; }
    }
}
