/*
 * Reports changes to the right axis and to the visibility of all axis settings.
 */
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public interface IAxisSettingsChangedCallback
    {
        void RightAxisChanged();

        void AllAxisSettingsVisibleChanged();
    }
}
