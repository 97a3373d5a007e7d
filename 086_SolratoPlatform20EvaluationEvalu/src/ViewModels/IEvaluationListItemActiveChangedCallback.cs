/*
 * Tells the owner that a list item's active state changed, and passes that item.
 */
namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels
{
    public interface IEvaluationListItemActiveChangedCallback
    {
        void IsActiveChanged(EvaluationItemListItemViewModel sender);
    }
}
