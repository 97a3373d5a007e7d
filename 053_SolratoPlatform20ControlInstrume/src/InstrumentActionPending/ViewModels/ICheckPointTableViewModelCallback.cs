/*
 * Callback through which an implementer is told that settings have changed.
 */
namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionPending.ViewModels
{
    public interface ICheckPointTableViewModelCallback
    {
        void SettingsChanged();
    }
}
