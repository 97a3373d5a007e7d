/*
 * Open outcome: None is the zero default, OK means success, and other members name cancel or
 * failure causes.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public enum OpenResult
    {
        None,
        OK,
        Cancel,
        NoCurves,
        NoSensorgrams,
        UnrecognizedFormat,
        IncompatibleFormat,
        IncompatibleInstrument,
        UnavailableFeaturesUsed,
        VersionNotSupported
    }
}
