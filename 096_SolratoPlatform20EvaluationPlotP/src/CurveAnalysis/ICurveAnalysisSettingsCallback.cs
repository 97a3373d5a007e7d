/*
 * Single notification raised when the curve analysis mode changes.
 */
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis
{
    public interface ICurveAnalysisSettingsCallback
    {
        void CurveAnalysisModeChanged();
    }
}
