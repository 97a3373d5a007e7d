/*
 * Chooses a normalized or raw form for a dip correction read.
 */
namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands {
    public enum ReadDipCorrection {
        Normalized,
        Raw,
    }
}
