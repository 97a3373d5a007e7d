/*
 * Lets a filter section report initialized update work and changed include status.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.ViewModels
{
    public interface ICurveFilterSectionCallback
    {
        void UpdateWorkInitialized();
        void IncludeStatusChanged();
    }
}
