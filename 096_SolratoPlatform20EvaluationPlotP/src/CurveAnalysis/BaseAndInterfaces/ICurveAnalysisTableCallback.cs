/*
 * Lets a curve analysis table tell its owner that group selection, normalization or relative
 * potency changed. The selection call passes the table as sender.
 */
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces
{
    public interface ICurveAnalysisTableCallback
    {
        void UpdateAfterGroupSelectionChangedFromCurveAnalysisTable(CurveAnalysisTableBaseViewModel sender);

        void UpdateAfterNormalizationChanged();

        void UpdateAfterRelativePotencyChanged();
    }
}
