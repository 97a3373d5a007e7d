/*
 * Lets an EC50 table report group selection, normalization or relative potency changes to its
 * parent. The selection method passes the originating table as sender.
 */
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.Ec50
{
    public interface IEc50TableParentCallback
    {
        void UpdateAfterGroupSelectionChangedFromCurveAnalysisTable(CurveAnalysisTableBaseViewModel sender);
        
        void UpdateAfterNormalizationChanged();

        void UpdateAfterRelativePotencyChanged();
    }
}
