/*
 * Lets a tool launcher check for pending tool changes, results needing review and unsaved
 * evaluation changes, and then show an existing tool of a type or create a new one.
 */
namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels
{
    public interface IShowEvaluationToolCallback
    {
        bool HasPendingEvaluationToolChangesThatTheUserWantsToPreserve();
        bool ShowEvaluationToolIfExisting(EvaluationToolType evaluationToolType);
        void CreateNewEvaluationTool(EvaluationToolType evaluationToolType);
        bool HasPendingResultUpdatesThatMustBeReviewed(EvaluationToolType evaluationToolType);
        bool HasUnsavedEvaluationChangesThatMustBeSaved(EvaluationToolType evaluationToolType);
    }
}
