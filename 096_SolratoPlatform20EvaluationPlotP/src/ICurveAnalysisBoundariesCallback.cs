/*
 * Single notification raised when a boundary connection changes.
 */
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public interface ICurveAnalysisBoundariesCallback
    {
        void UpdateAfterBoundaryConnectionChanged();
    }
}
