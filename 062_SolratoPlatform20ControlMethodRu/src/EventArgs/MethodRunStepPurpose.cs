/*
 * Lists the purposes a method run step can have, with implicit values counting up from None at
 * zero.
 */
namespace Solrato.Platform20.Control.MethodRun.EventArgs {
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Values are sequential rather than bit flags, so they are not meant to be combined.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum MethodRunStepPurpose {
        None,
        Startup,
        Analysis,
        SolventCorrection,
        RmaxControl,
        ChannelNormalization,
        Conditioning,
        General,
        Immobilization,
        Calibration,
    }
}
