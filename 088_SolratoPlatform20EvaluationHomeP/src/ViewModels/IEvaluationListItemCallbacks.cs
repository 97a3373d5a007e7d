/*
 * Declares two callback contracts. In the first, a list item reports a change of its active state
 * and passes itself as sender. The second is asked, for each EvaluationToolType, to show an
 * existing tool or create a new one, and whether pending changes or result updates remain.
 */
namespace Solrato.Platform20.Evaluation.HomePresentation.ViewModels
{
    public interface IEvaluationListItemActiveChangedCallback
    {
        void IsActiveChanged(EvaluationItemListItemViewModel sender);
    }

    public interface IShowEvaluationToolCallback
    {
        bool HasPendingEvaluationToolChangesThatTheUserWantsToPreserve();
        bool ShowEvaluationToolIfExisting(EvaluationToolType evaluationToolType);
        void CreateNewEvaluationTool(EvaluationToolType evaluationToolType);
        bool HasPendingResultUpdatesThatMustBeReviewed(EvaluationToolType evaluationToolType);
    }
}
