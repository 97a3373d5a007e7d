/*
 * Wraps an unsaved-changes checker with two user-facing checks, one that shows a message and one
 * that asks about saving.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public interface IEvaluationUnsavedChangesCheckerViewModel
    {
        IEvaluationUnsavedChangesChecker Model { get; }

        bool HasPendingResultUpdatesCheckAndDisplayMessage();
        bool HasUnsavedChangesThatTheUserWantsToSave();
    }
}
