/*
 * Buffer bottle states: inactivated, activated but not in use, or currently used.
 */
namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentStatusPanel.ViewModels
{
    public enum BufferBottleStatus
    {
        Inactivated,
        ActivatedNotCurrentlyUsed,
        CurrentlyUsed
    }
}
