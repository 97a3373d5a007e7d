/*
 * Declares a disposable monitor started with a command line, either at once or when online. It
 * reports key value changes through per-key handlers and events, and Kill stops it.
 */
namespace Solrato.Platform20.Control.MethodRun.Instrument {
    using System;
    using Solrato.InstrumentCommunication.EventArgs;

    public interface IInstrumentKeyValueMonitor : IDisposable {
        void Start(string commandLine);

        void StartWhenOnline(string commandLine);

        void AddKeyHandler(string key, Action<string> valueChangedHandler);

        void Kill();

        event EventHandler<ReadyEventArgs> Ready;

        event EventHandler<System.EventArgs> GoReceived;

        event EventHandler<KeyValueUpdateEventArgs> KeyValueUpdate;
    }
}
