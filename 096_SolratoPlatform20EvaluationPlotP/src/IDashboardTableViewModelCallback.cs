/*
 * Lets the dashboard table report column changes together with the added point source. It also
 * reports curve and group selection changes and curve analysis updates, with boundary updates
 * split by chart or table, and a request to hide the table.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public interface IDashboardTableViewModelCallback
    {
        void ColumnsChanged(ICurvePointSource formulaPointSourceAdded);

        void SelectedCurvesChangedFromTable();

        void SelectedGroupsChanged();

        void UpdateAfterGroupSelectionChangedFromCurveAnalysisTable();

        void UpdateAfterNormalizationChanged();

        void CurveAnalysisBoundariesUpdatedFromChart();

        void CurveAnalysisBoundariesUpdatedFromTable();

        void HideTable();
    }
}
