/*
 * Declares a disposable background run started with a command line, reporting through callbacks,
 * and stoppable with Kill.
 */
namespace Solrato.Platform20.Control.MethodRun.Instrument {
    using System;
    using Solrato.InstrumentCommunication;

    public interface IInstrumentBackgroundRun : IDisposable {
        void Start(string commandLine, Action<string> outputHandler, Action<ExitCode> readyHandler);

        /// <summary>
        /// This overload reports the exit code and output together through one delegate.
        /// </summary>
        void Start(string commandLine, ReadyCallbackHandler readyHandler);

        void Kill();
    }
}
