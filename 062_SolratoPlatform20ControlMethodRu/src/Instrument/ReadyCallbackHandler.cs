/*
 * Delegate that receives the exit code and output text when a run is ready.
 */
namespace Solrato.Platform20.Control.MethodRun.Instrument {
    using Solrato.InstrumentCommunication;

    public delegate void ReadyCallbackHandler(ExitCode exitCode, string output);
}
