/*
 * Tells how a value was obtained: interpolated, extrapolated before, extrapolated after, or exact.
 */
namespace Solrato.Platform20.Control.MethodRun.SignalProcessing {
    internal enum Interpolation { Interpolated, ExtrapolatedBefore, ExtrapolatedAfter, Exact }
}
