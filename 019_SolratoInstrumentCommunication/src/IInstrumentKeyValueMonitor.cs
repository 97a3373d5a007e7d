using System;
using Solrato.InstrumentCommunication.EventArgs;

namespace Solrato.InstrumentCommunication
{
    /// <summary>
    /// This class is usefull for running commands on the instrument that continously reports key=value pairs.
    /// The monitor will watch the command output for a specific key. If the key is detected then it will
    /// keep the corresponding value and call the keys handler if the value changed.
    /// </summary>
    public interface IInstrumentKeyValueMonitor : IDisposable
    {
        /// <summary>
        /// True while a monitored command is running.
        /// </summary>
        bool IsBusy { get; }
        /// <summary>
        /// Becomes true when the go signal is received; GoReceived fires at the same point.
        /// </summary>
        bool IsGoReceived { get; }
        void Start(string commandLine);
        /// <summary>
        /// Unlike Start, this waits for the instrument to be online before starting the command.
        /// </summary>
        void StartWhenOnline(string commandLine);
        /// <summary>
        /// A handler is called only when the value of its key changes, not on every report.
        /// </summary>
        void AddKeyHandler(string key, Action<string> valueChangedHandler);
        void Kill();
        event EventHandler<KeyValueUpdateEventArgs> KeyValueUpdate;
        event EventHandler<System.EventArgs> GoReceived;
        event EventHandler<ReadyEventArgs> Ready;
    }
}
