/*
 * Gives fit details access to the last selected series view model.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public interface IDashboardFitDetailsViewModelCallback
    {
        SeriesViewModel LastSelectedSeriesViewModel { get; }
    }
}
