/*
 * Declares an internal disposable command starter: queue or start a command line, wait up to a
 * timeout for an ExitCode, then kill or reset.
 */
namespace Solrato.Platform20.Control.MethodRun.Instrument {
    using System;
    using Solrato.InstrumentCommunication;

    internal interface IInstrumentStart : IDisposable {
        bool IsRunning { get; }

        void QueueOrStartCommand(string commandLine);

        ExitCode WaitUntilReady(int timeoutMilliseconds);

        void Kill();

        void Reset();
    }
}
