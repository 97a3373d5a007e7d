/*
 * Reports whether result updates are still pending.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public interface IPendingResultStatusProvider
    {
        bool HasPendingResultUpdates { get; }
    }
}
