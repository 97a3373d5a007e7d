/*
 * Keeps an in-memory copy of the instrument's configuration and status as one sectioned string
 * dictionary, and raises EnvironmentChanged whenever that copy is rebuilt. On connect, two
 * background runs fetch "config -a" and "status -f=" in parallel. Each completion callback stores
 * its raw text, rebuilds the whole dictionary from both cached strings, and completes a
 * TaskCompletionSource that callers can wait on. StartRefreshingInstrumentEnvironment and
 * CollectRefreshedInstrumentEnvironment split a refresh into a start step and a wait step. Abort
 * and Disconnect complete any pending waits with ConnectionLostError so that waiters are released,
 * and an abort makes the next Connect skip fetching.
 */
namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Solrato.InstrumentCommunication;
    using Solrato.Platform20.Common.Collections;
    using Solrato.Platform20.Common.Logging;
    using Solrato.Platform20.Control.Interfaces;
    using Solrato.Platform20.Control.MethodRun.Instrument;
    using Solrato.Platform20.Control.InstrumentManagement.Interfaces;
    using IInstrumentBackgroundRun = Solrato.Platform20.Control.MethodRun.Instrument.IInstrumentBackgroundRun;
    using InstrumentBackgroundRun = Solrato.Platform20.Control.MethodRun.Instrument.InstrumentBackgroundRun;

    internal class ConfigHandler : IInstrumentModuleHandler
    {
        public event EventHandler EnvironmentChanged;
        private SerializableSectionStringDictionary _environment;
        private bool _isAborting;
        private InstrumentRun _runner;
        private IInstrumentBackgroundRun _configFetcher;
        private IInstrumentBackgroundRun _statusFetcher;
        private System.Threading.Tasks.TaskCompletionSource<ExitCode> _configUploadedTask;
        private System.Threading.Tasks.TaskCompletionSource<ExitCode> _statusUploadedTask;
        private string _configData;
        private string _statusData;

        /// <summary>
        /// _configUploadedTask is null until the first fetch starts, so reading this before Connect
        /// throws.
        /// </summary>
        internal System.Threading.Tasks.Task<ExitCode> ConfigHasBeenLoadedTask => _configUploadedTask.Task;

        internal ConfigHandler()
        {
            Logger = LogManager.GetLogger<ConfigHandler>(this);
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug(FormattableString.Invariant($"Create {nameof(ConfigHandler)}"));
            }

            Environment = new SerializableSectionStringDictionary();
        }

        ILogger Logger { get; set; }

        internal SerializableSectionStringDictionary Environment
        {
            get
            {
                return _environment;
            }
            private set
            {
                // This is a reference comparison, and BuildEnvironmentDictionary always returns a
                // new instance, so every rebuild raises EnvironmentChanged even when the contents
                // are equal.
                if (_environment != value)
                {
                    _environment = value;

                    OnEnvironmentChanged();
                }
            }
        }

        public SerializableSectionStringDictionary StartRefreshingInstrumentEnvironment()
        {
            FetchInstrumentStatusAndConfiguration();
            // Returns the current, not yet refreshed dictionary; call
            // CollectRefreshedInstrumentEnvironment to wait for the new one.
            return Environment;
        }

        public SerializableSectionStringDictionary CollectRefreshedInstrumentEnvironment()
        {
            // Blocks until both fetches are completed, including completion by Abort or
            // Disconnect, then returns whatever was built last.
            _configUploadedTask?.Task.Wait();
            _statusUploadedTask?.Task.Wait();
            return Environment;
        }

        public bool IsOnline { get; private set; }

        public ModuleHandlerState ModuleHandlerState { get; set; }

        public void InitializeAfterConstruction(ModuleHandlerManager handlerManager, List<IInitializationError> connectionInitializationErrors)
        {
        }

        void IInstrumentModuleHandler.Connect(InstrumentAddress address, List<IInitializationError> connectionInitializationErrors)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug(FormattableString.Invariant($"Connect {nameof(ConfigHandler)}")); // used to see what is connected
            }
            // Connect must run before any fetch, because FetchInstrumentStatusAndConfiguration
            // calls Start on these fetchers without a null check.
            _configFetcher = new InstrumentBackgroundRun(address);
            _statusFetcher = new InstrumentBackgroundRun(address);
            _runner = new InstrumentRun(address);

            // After an Abort no new fetch is started: any still-pending waits are completed with
            // NoError, and the handler goes online with the environment it already has.
            if (_isAborting)
            {
                _configUploadedTask?.TrySetResult(ExitCode.NoError);
                _statusUploadedTask?.TrySetResult(ExitCode.NoError);
                IsOnline = true;
            }
            else
            {
                FetchInstrumentStatusAndConfiguration();
            }

            // Reset here so that later connects fetch normally.
            _isAborting = false;
        }

        public void SetupAfterConnect(InstrumentProperties instrumentData, ModuleHandlerManager handlerManager, List<IInitializationError> connectionInitializationErrors)
        {
        }

        void IInstrumentModuleHandler.Disconnect()
        {
            IsOnline = false;
            // Releases waiters in CollectRefreshedInstrumentEnvironment; TrySetResult does nothing
            // for a task that has already finished.
            _configUploadedTask?.TrySetResult(ExitCode.ConnectionLostError);
            _statusUploadedTask?.TrySetResult(ExitCode.ConnectionLostError);
            if (_runner != null)
            {
                _runner.Dispose();
                _runner = null;
            }

            if (_configFetcher != null)
            {
                _configFetcher.Dispose();
                _configFetcher = null;
            }

            if (_statusFetcher != null)
            {
                _statusFetcher.Dispose();
                _statusFetcher = null;
            }
        }

        bool IInstrumentModuleHandler.Abort()
        {
            // The flag makes later fetch callbacks return without storing their text, and it makes
            // the next Connect skip fetching.
            _isAborting = true;
            _configUploadedTask?.TrySetResult(ExitCode.ConnectionLostError);
            _statusUploadedTask?.TrySetResult(ExitCode.ConnectionLostError);
            return true;
        }

        private void FetchInstrumentStatusAndConfiguration()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("->Fetching instrument Config fil and status");
            }

            // Waits for the previous fetches to finish, so at most one config fetch and one status
            // fetch run at a time.
            _configUploadedTask?.Task.Wait();
            _statusUploadedTask?.Task.Wait();

            // The new source is assigned before Start because the callback reads the field when it
            // fires, so it completes this fetch and not the previous one.
            _configUploadedTask = new System.Threading.Tasks.TaskCompletionSource<ExitCode>();
            _configFetcher.Start("config -a",
                                                FetchInstrumentConfigurationReady);

            _statusUploadedTask = new System.Threading.Tasks.TaskCompletionSource<ExitCode>();
            _statusFetcher.Start("status -f=",
                                                FetchInstrumentStatusReady);
        }

        private SerializableSectionStringDictionary BuildEnvironmentDictionary(string configData, string statusData)
        {
            // Empty or whitespace config text gives an empty dictionary instead of being parsed.
            SerializableSectionStringDictionary data = string.IsNullOrWhiteSpace(configData) ?
                                                       new SerializableSectionStringDictionary() :
                                                       new SerializableSectionStringDictionary(configData);

            // This key is only logged; the dictionary is still used as parsed.
            if (data.Keys.Contains("Failed to read data"))
            {
                Logger.Error("Failed to read data from instrument config file.");
            }

            if (!string.IsNullOrWhiteSpace(statusData))
            {
                char[] equalCharacter = { '=' };

                // Example: "Temp=25\nMode=a=b\nNoValue" splits into three lines. Temp gets "25".
                // Mode gets "a=b", because the split stops at the first '='. NoValue has no '='
                // and is skipped. Entries go into the "Status-Data" section and replace older
                // values that have the same key.
                string[] splitTransferStringByNewline = statusData.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
                foreach (string line in splitTransferStringByNewline)
                {
                    string[] keyValuePair = line.Split(equalCharacter, 2);
                    if (keyValuePair.Length == 2)
                    {
                        data.AddOrReplace("Status-Data", keyValuePair[0], keyValuePair[1]);
                    }
                }
            }

            return data;
        }

        private void DoFetchInstrumentData(ExitCode exitCode, string instrumentData, System.Threading.Tasks.TaskCompletionSource<ExitCode> fetcherTask,
                               Action<string> setData, string description)
        {
            try
            {
                // An abort leaves the cached text unchanged, but the finally block still rebuilds
                // the environment, completes the task and sets the handler online.
                if (exitCode.IsAborted || _isAborting)
                {
                    // here we can't change our state - we don't know why we were aborted
                    return;
                }

                // A null or already completed task means the wait was already released, for
                // example by Abort or Disconnect, so the late text is dropped.
                if (fetcherTask?.Task.IsCompleted ?? true)
                {
                    return;
                }

                // On error the previous text for this part is kept, so the rebuilt environment
                // combines old data for this part with the latest data for the other part.
                if (exitCode.IsError)
                {
                    Logger.Error(FormattableString.Invariant($"Error fetching instrument {description}: {exitCode}"));
                    RunTimeError.ReportError("Fetching instrument " + description, exitCode);
                    return;
                }

                setData(instrumentData);

                if (Logger.IsDebugEnabled)
                {
                    Logger.Debug("<-Instrument " + description + " fetched");
                }
            }
            finally
            {
                // Runs on every path, so each callback rebuilds the environment from both cached
                // strings and raises EnvironmentChanged; TrySetResult leaves an already completed
                // task as it is.
                this.Environment = BuildEnvironmentDictionary(_configData, _statusData);
                fetcherTask?.TrySetResult(exitCode);
                IsOnline = true;
            }
        }

        private void FetchInstrumentConfigurationReady(ExitCode exitCode, string configData)
        {
            try
            {
                // The lambda writes the field, so the rebuild in the finally block sees this text.
                DoFetchInstrumentData(exitCode, configData, _configUploadedTask, t => _configData = t, "configuration file");
            }
            finally
            {
                IsOnline = true;
            }
        }

        private void FetchInstrumentStatusReady(ExitCode exitCode, string statusData)
        {
            DoFetchInstrumentData(exitCode, statusData, _statusUploadedTask, t => _statusData = t, "status");
        }

        private void OnEnvironmentChanged()
        {
            EnvironmentChanged?.Invoke(this, EventArgs.Empty);
        }
        protected void Dispose(bool disposing)
        {
            // Releases the same resources as Disconnect, but does not complete pending waits.
            if (disposing)
            {
                if (_runner != null)
                {
                    _runner.Dispose();
                    _runner = null;
                }

                if (_configFetcher != null)
                {
                    _configFetcher.Dispose();
                    _configFetcher = null;
                }

                if (_statusFetcher != null)
                {
                    _statusFetcher.Dispose();
                    _statusFetcher = null;
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
