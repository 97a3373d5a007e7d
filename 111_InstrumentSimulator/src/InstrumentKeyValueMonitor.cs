/*
 * Runs an instrument command through InstrumentBackgroundRun and parses each output line of the
 * form key=value. The value is passed to the handler registered for that key, with keys compared
 * case-insensitively. After each handled value an "updated" callback fires, and it can be held
 * back until a "Go" line arrives. A command queued with StartWhenOnline starts once the connection
 * reports Online. When a run ends, Ready is raised, and an aborted command can be restarted.
 * Public methods and callbacks all lock on the instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using Solrato.InstrumentCommunication;

namespace InstrumentSimulator
{
    public class InstrumentKeyValueMonitor : IInstrumentKeyValueMonitor, IDisposable
    {
        /// <summary>
        /// Used with Split and a limit of 2, so only the first '=' separates key from value.
        /// </summary>
        private static readonly char[] _equalArray= {'='};
        private InstrumentBackgroundRun _backgroundRun;

        /// <summary>
        /// Reports false after disposal, when _backgroundRun is null.
        /// </summary>
        public bool IsBusy => _backgroundRun?.IsBusy ?? false;

        public InstrumentKeyValueMonitor(InstrumentAddress address, bool synchronizedReplies,
            Dispatcher useDispatcher, [CallerFilePath] string sourceFile = "", [CallerLineNumber] int sourceLine = 0)
        {
            _backgroundRun = new InstrumentBackgroundRun(address, synchronizedReplies, useDispatcher, sourceFile,
                sourceLine);
            _backgroundRun.InstallConnectionStateMonitor(OnConnectionStateChanged);
        }

        /// <summary>
        /// Uses synchronized replies and the dispatcher of the calling thread.
        /// </summary>
        public InstrumentKeyValueMonitor(InstrumentAddress address, [CallerFilePath] string sourceFile = "",
            [CallerLineNumber] int sourceLine = 0)
            : this(address, true, Dispatcher.CurrentDispatcher, sourceFile, sourceLine)
        {
        }

        ~InstrumentKeyValueMonitor()
        {
            Dispose(false);
        }

        private void CheckIfDisposed()
        {
            if (_backgroundRun == null)
            {
                throw new ObjectDisposedException("InstrumentKeyValueMonitor");
            }
        }

        public void Start(string commandLine)
        {
            lock (this)
            {
                CheckIfDisposed();
                // Each start re-arms the Go wait, so per-value updates stay suppressed again until
                // the next Go line.
                _currentlyWaitingForGo = _waitForGo;
                _backgroundRun.Start(commandLine, OnOutput, OnReady);
            }
        }

        /// <summary>
        /// Stores the command so OnConnectionStateChanged can start it later. It starts at once
        /// only when the state is Online or higher and the online callback has already been seen.
        /// </summary>
        public void StartWhenOnline(string commandLine, bool restartIfAborted)
        {
            lock (this)
            {
                _startWhenOnline = commandLine;
                _restartIfAborted = restartIfAborted;
                if (_backgroundRun.ConnectionData.State >= ConnectionState.Online && _gotOnline)
                {
                    Start(commandLine);
                }
            }
        }

        /// <summary>
        /// Clearing the queued command stops reconnection or an abort from restarting it.
        /// </summary>
        public void Kill()
        {
            lock (this)
            {
                CheckIfDisposed();
                _backgroundRun.KillCommand();
                _startWhenOnline = null;
                _restartIfAborted = false;
            }
        }

        #region IInstrumentKeyValueMonitor Members

        public event EventHandler<Solrato.InstrumentCommunication.EventArgs.ReadyEventArgs> Ready;

        private Dictionary<string, Action<string>> _lookupTable =
            new Dictionary<string, Action<string>>(StringComparer.OrdinalIgnoreCase);

        private const string GoMarker = "Go";

        #region public legacy interface

        public void AddKeyHandler(string key, Action<string> valueChangedHandler)
        {
            lock (this)
            {
                CheckIfDisposed();
                // Dictionary.Add throws on a duplicate key, and keys that differ only in case
                // count as duplicates.
                _lookupTable.Add(key, valueChangedHandler);
            }
        }

        public void InstallUpdatedHandler(Action updatedAction, bool waitForGo)
        {
            lock (this)
            {
                CheckIfDisposed();
                // With waitForGo true, updatedAction fires once when Go arrives and after each
                // handled value from then on. With false, it fires after every handled value.
                _updatedAction = updatedAction;
                _waitForGo = waitForGo;
                _currentlyWaitingForGo = waitForGo;
            }
        }

        #endregion

        #endregion

        #region Private Methods

        private void OnConnectionStateChanged(ConnectionState state)
        {
            lock (this)
            {
                _gotOnline = state >= ConnectionState.Online;
                // The busy check avoids starting a second run while one is still active.
                if (_gotOnline && !_backgroundRun.IsBusy && !string.IsNullOrWhiteSpace(_startWhenOnline))
                {
                    Start(_startWhenOnline);
                }
            }
        }

        private void OnOutput(string text)
        {
            lock (this)
            {
                // For example, "temp=25=x" splits into key "temp" and value "25=x". A line with no
                // '=' gives one element.
                string[] split = text.Split(_equalArray, 2);
                if (split.Length != 2)
                {
                    // The Go line is matched ignoring case. It ends the wait, but it triggers
                    // updatedAction only when waitForGo was requested.
                    if (text.Equals(GoMarker, StringComparison.OrdinalIgnoreCase))
                    {
                        _currentlyWaitingForGo = false;
                        if (_waitForGo)
                        {
                            _updatedAction?.Invoke();
                        }
                    }

                    return;
                }

                // Unknown keys are ignored and do not trigger updatedAction.
                if (_lookupTable.TryGetValue(split[0], out var action))
                {
                    action(split[1]);
                    if (_updatedAction != null && !_currentlyWaitingForGo)
                    {
                        _updatedAction();
                    }
                }
            }
        }

        private void OnReady(ExitCode exitCode)
        {
            lock (this)
            {
                Ready?.Invoke(this, new Solrato.InstrumentCommunication.EventArgs.ReadyEventArgs(exitCode));
                // An offline exit is not restarted here. OnConnectionStateChanged starts the
                // queued command again when the connection comes back online.
                if (exitCode.IsOffline)
                {
                    return;
                }

                if (exitCode.IsAborted && _restartIfAborted && !string.IsNullOrWhiteSpace(_startWhenOnline))
                {
                    Start(_startWhenOnline);
                }
            }
        }

        #endregion

        #region IDispose members

        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (_backgroundRun == null)
                {
                    return;
                }

                // The finalizer path (disposing false) leaves all fields untouched.
                if (disposing)
                {
                    _backgroundRun.Dispose();
                    _backgroundRun = null;
                    _lookupTable.Clear();
                }
            }
        }
        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        #endregion IDispose members

        private Action _updatedAction;
        private bool _gotOnline;
        private string _startWhenOnline;
        private bool _restartIfAborted;
        private bool _waitForGo;
        private bool _currentlyWaitingForGo;
    }
}
