/*
 * Lets a plot table tell its parent that group selection, normalization, relative potency or curve
 * analysis boundaries changed, with boundary changes split by chart or table.
 */
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public interface IPlotTableParentCallback
    {
        void UpdateAfterGroupSelectionChangedFromCurveAnalysisTable();
        void UpdateAfterNormalizationChanged();
        void UpdateAfterRelativePotencyChanged();
        void CurveAnalysisBoundariesUpdatedFromChart();
        void CurveAnalysisBoundariesUpdatedFromTable();
    }
}
