/*
 * Lets a PLA table report group selection, normalization and relative potency changes to its
 * parent. It also reports boundary updates, split by whether the chart or the table made them.
 */
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.PLA
{
    public interface IPlaTableParentCallback
    {
        void UpdateAfterGroupSelectionChangedFromCurveAnalysisTable(CurveAnalysisTableBaseViewModel sender);
        
        void UpdateAfterNormalizationChanged();

        void UpdateAfterRelativePotencyChanged();

        void CurveAnalysisBoundariesUpdatedFromChart();
        void CurveAnalysisBoundariesUpdatedFromTable();
    }
}
