/*
 * Single notification raised when a report point adjustment changes.
 */
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment
{
    public interface IReportPointAdjustmentUpdateCallback
    {
        void ReportPointAdjustmentChanged();
    }
}
