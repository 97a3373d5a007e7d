/*
 * Reports that curve analysis boundaries changed, with separate methods for changes made in the
 * chart and in the table.
 */
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces
{
    public interface ICurveAnalysisBoundaryCallback
    {
        void CurveAnalysisBoundariesUpdatedFromChart();
        void CurveAnalysisBoundariesUpdatedFromTable();
    }
}
