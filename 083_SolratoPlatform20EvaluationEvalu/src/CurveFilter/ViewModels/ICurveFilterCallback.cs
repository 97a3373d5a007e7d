/*
 * Lets the filter notify its owner when update work is initialized and after the filter has
 * changed.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.ViewModels
{
    public interface ICurveFilterCallback
    {
        void UpdateWorkInitialized();
        void UpdateAfterFilterChanged();
    }
}
