/*
 * Tells the analysis temperature apart from the tray temperature.
 */
namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionPending.ViewModels
{
    public enum TemperatureType
    {
        Analysis,
        Tray
    }
}
