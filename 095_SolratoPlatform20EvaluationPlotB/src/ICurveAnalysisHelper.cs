/*
 * Resets the curve analysis mode and updates the curve analysis model.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public interface ICurveAnalysisHelper
    {
        void ResetCurveAnalysisMode();
        void UpdateCurveAnalysisModel();
    }
}
