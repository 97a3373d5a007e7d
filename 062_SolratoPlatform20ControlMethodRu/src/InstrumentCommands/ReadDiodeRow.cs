/*
 * Selects which diode rows a read covers: current, multiple, all or selected.
 */
namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands {
    public enum ReadDiodeRow {
        Current,
        Multiple,
        All,
        Selected,
    }
}
