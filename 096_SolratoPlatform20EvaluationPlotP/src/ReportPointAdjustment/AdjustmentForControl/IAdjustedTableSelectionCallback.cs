/*
 * Table-wide notifications, one each for report point, positive and negative control, and positive
 * and negative fit selection.
 */
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.AdjustmentForControl
{
    public interface IAdjustedTableSelectionCallback
    {
        void TableSelectedReportPointChanged();
        void TableSelectedPositiveControlChanged();
        void TableSelectedPositiveFitChanged();
        void TableSelectedNegativeControlChanged();
        void TableSelectedNegativeFitChanged();
    }
}
