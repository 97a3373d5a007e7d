/*
 * Lets a single row report a change to its report point, positive or negative control, or positive
 * or negative fit, with one method for each choice.
 */
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.AdjustmentForControl
{
    public interface IAdjustedRowSelectionCallback
    {
        void RowSelectedReportPointChanged();
        void RowSelectedPositiveControlChanged();
        void RowSelectedPositiveFitChanged();
        void RowSelectedNegativeControlChanged();
        void RowSelectedNegativeFitChanged();
    }
}
