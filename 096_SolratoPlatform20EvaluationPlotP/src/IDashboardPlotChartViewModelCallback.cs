/*
 * Lets the dashboard plot chart report changes to curve selection, data label selection and curve
 * analysis mode.
 */
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public interface IDashboardPlotChartViewModelCallback
    {
        void SelectedCurvesChangedFromChart();

        void DataLabelSelectionChanged();

        void CurveAnalysisModeChanged();
    }
}
