/*
 * Declares an internal unit of work run from a callback with a RunContext, returning an ExitCode.
 */
namespace Solrato.Platform20.Control.MethodRun.Instrument {
    using Solrato.InstrumentCommunication;

    internal interface IWorkRequest {
        ExitCode DoWorkFromCallBack(RunContext context);
    }
}
