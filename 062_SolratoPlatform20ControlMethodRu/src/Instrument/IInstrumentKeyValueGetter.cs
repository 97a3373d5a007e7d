/*
 * Declares a disposable getter that runs instrument commands with a millisecond timeout and reads
 * values by key as string, bool or int.
 */
namespace Solrato.Platform20.Control.MethodRun.Instrument {
    using System;
    using Solrato.InstrumentCommunication;

    public interface IInstrumentKeyValueGetter : IDisposable {
        void RunCommand(string commandLine, int timeoutMilliseconds);

        /// <summary>
        /// The Try form returns bool and passes the exit code back through an out parameter.
        /// </summary>
        bool TryRunCommand(string commandLine, int timeoutMilliseconds, out ExitCode exitCode);

        bool TryGetValue(string key, out string value);

        bool TryGetValue(string key, out bool value);

        bool TryGetValue(string key, out int value);
    }
}
