/*
 * An internal callback through which a section item reports update work, and passes itself when
 * its include status changes.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.ViewModels
{
    internal interface ICurveFilterSectionItemCallback
    {
        void UpdateWorkInitialized();
        void IncludeStatusChanged(CurveFilterSectionItemViewModel item);
    }
}
