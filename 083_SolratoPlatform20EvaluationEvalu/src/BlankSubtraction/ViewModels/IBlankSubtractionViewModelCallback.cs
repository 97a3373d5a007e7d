/*
 * Callback notified when the selected blank definition changes.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.ViewModels
{
    public interface IBlankSubtractionViewModelCallback
    {
        void SelectedBlankDefinitionChanged();
    }
}
