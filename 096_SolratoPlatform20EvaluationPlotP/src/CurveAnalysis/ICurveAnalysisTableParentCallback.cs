/*
 * Single notification telling a parent that the selected table changed.
 */
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis
{
    public interface ICurveAnalysisTableParentCallback
    {
        void SelectedTableChanged();
    }
}
