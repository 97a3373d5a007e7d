/*
 * Notifies the owner after the selected response or variable injection changes, passing the
 * previous selection.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.ViewModels
{
    public interface IInjectionViewModelCallback
    {
        void UpdateAfterSelectedResponseChanged(InjectionTypeAndIndexAndSubInjectionModel oldValue);
        void UpdateAfterSelectedVariableChanged(InjectionTypeAndIndexAndSubInjectionModel oldValue);
    }
}
