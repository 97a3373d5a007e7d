/*
 * Two states: no pending result updates, or some pending.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public enum PendingResultUpdatesStatus
    {
        None,
        PendingResultUpdates
    }
}
