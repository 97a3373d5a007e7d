/*
 * Single notification raised when an axis setting changes.
 */
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public interface IAxisChangedCallback
    {
        void SettingChanged();
    }
}
