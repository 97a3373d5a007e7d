/*
 * Reports that the selected report point or the response type changed.
 */
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public interface ISelectedReportPointCallback
    {
        void SelectedReportPointChanged();
        void SelectedResponseTypeChanged();
    }
}
