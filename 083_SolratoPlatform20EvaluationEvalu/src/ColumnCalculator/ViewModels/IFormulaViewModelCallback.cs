/*
 * Notifies the owner that the formula has changed.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels
{
    public interface IFormulaViewModelCallback
    {
        void FormulaChanged();
    }
}
