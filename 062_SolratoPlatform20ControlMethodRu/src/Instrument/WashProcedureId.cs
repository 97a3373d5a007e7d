/*
 * Identifies wash procedures with fixed values 0 to 3, so reordering the members keeps their
 * numbers.
 */
namespace Solrato.Platform20.Control.MethodRun.Instrument {
    public enum WashProcedureId {
        MethPrep = 0,
        MethEnd = 1,
        AprgPrep = 2,
        AprgEnd = 3,
    }
}
