/*
 * Receives notice that the included status of a grouping has changed.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels
{
    public interface IGroupingViewModel
    {
        void IncludedChanged();
    }
}
