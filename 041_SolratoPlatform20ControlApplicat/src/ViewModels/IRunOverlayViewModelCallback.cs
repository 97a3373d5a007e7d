/*
 * Callback contract with one method that receives the new visibility of the command sequence.
 */
using Solrato.Platform20.Control.ApplicationManagement.ViewModels.Sensorgram;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
    public interface IRunOverlayViewModelCallback
    {
        void IsCommandSequenceVisibleChanged(bool isVisible);
    }
}
