/*
 * Tracks activity usage for a connected instrument, both on the host and on the instrument itself.
 * Per-activity start, ready, fail and abort records are kept in memory, saved to an XML file with
 * a rotating ".bak" copy, and read back to estimate run times; each event is also turned into a
 * mangled "UsageLog" command queued on a dedicated instrument link. On Connect the handler builds
 * monitors that mirror the instrument's usage log, error log and status. SetupAfterConnect then
 * starts those monitors in order once configuration upload finishes, enabling the file backups of
 * the mirrored data as each stage succeeds. A session counter lets a newer Connect or a Disconnect
 * cut that sequence short.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using Solrato.InstrumentCommunication;
using Solrato.InstrumentCommunication.EventArgs;
using Solrato.Platform20.Control.Configuration;
using Solrato.Platform20.Control.Configuration.AssemblyConfiguration;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;
using Solrato.Platform20.Control.InstrumentManagement.Monitors;
using Solrato.Platform20.Control.InstrumentManagement.Utilities;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentDataMonitor;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.MethodRun.Instrument;
using Solrato.Platform20.Control.MethodRun.Utils;
using Viking.Pipeline;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Collections;
using static System.FormattableString;
using InstrumentCommandConfiguration = Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration;
using Solrato.Platform20.Control.InstrumentManagement.Internals;
using InstrumentBackgroundRun = Solrato.Platform20.Control.MethodRun.Instrument.InstrumentBackgroundRun;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    /// <summary>
    /// Records usage events and serves the mirrored usage, status, error-log and configuration text
    /// through IInstrumentData. The expected call order is Connect, then SetupAfterConnect, then
    /// Disconnect; Abort only changes what the next Connect clears.
    /// </summary>
    internal class UsageHandler : IInstrumentModuleHandler, IInstrumentData, IDisposable
    {
        /// <summary>
        /// MangleName removes these from command names: semicolon, comma, asterisk, both slashes,
        /// question mark, any whitespace, and a ".Experiment1" segment when a dot follows it or it
        /// ends the name.
        /// </summary>
        private static readonly Regex BadCharRegex = new Regex(@"[\;\,\*\\\/\?]|\s|(\.Experiment1(?=(\.|$)))", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
        /// <summary>
        /// Matches the first character of the name, or a whitespace character followed by a word
        /// character. MangleName uses it to capitalise each word before the whitespace is stripped.
        /// </summary>
        private static readonly Regex FirstLetterInWordRegex = new Regex(@"(^\w)|(\s\w)", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
        private const string TimeSuffix = "Time";
        /// <summary>
        /// Pairs LogUsageStartTimer with LogUsageStopTimer by name; both apply the same ".Time"
        /// rule to the name, so the keys match.
        /// </summary>
        private readonly UsageLogTimerManager _usageLogTimerManager = new UsageLogTimerManager(new TimekeeperFactory());

        private InstrumentErrorLogMonitor _instrumentErrorLogMonitor;
        /// <summary>
        /// Filled by the status monitor, read by GetStatusData and GetStatusDataUpdate, and cleared
        /// on a Connect that does not follow an Abort.
        /// </summary>
        private readonly InstrumentStatusMirror _instrumentStatusMirrow = new InstrumentStatusMirror();
        private InstrumentUsageLogMonitor _instrumentUsageLogMonitor;
        /// <summary>
        /// The usage log monitor writes into it, and both usage backup files and the usage query
        /// methods read from it. The instance lives as long as the handler and is only cleared,
        /// never replaced.
        /// </summary>
        private readonly Internals.InstrumentUsageLog _instrumentUsage = new Control.InstrumentManagement.Internals.InstrumentUsageLog();
        /// <summary>
        /// Text buffer filled by the error log monitor; it is also passed directly to the error log
        /// BackupManager as its source.
        /// </summary>
        private readonly Internals.InstrumentLogFile _instrumentErrorLog = new Control.InstrumentManagement.Internals.InstrumentLogFile();
        private InstrumentStatusMonitor _instrumentStatusMonitor;
        private BackupManager _instrumentUsageBackup;
        private BackupManager _instrumentUsageHistoryBackup;
        private BackupManager _instrumentErrorLogBackup;
        /// <summary>
        /// Groups the three BackupManagers. It is replaced on every PrepareInstrumentBackups and
        /// set to null by Disconnect, which is why it is accessed with null-conditional calls.
        /// </summary>
        private PeriodicBatchBackup _periodicBackup = new PeriodicBatchBackup(TimeSpan.FromMinutes(2));
        /// <summary>
        /// Null means no usable directory: backups then go to the temp path, and old-file cleanup
        /// is skipped.
        /// </summary>
        private string _backupDirectory;

        /// <summary>
        /// Resolves the configured directory through DirectoryTranslator and creates it if needed.
        /// A blank setting, or any exception while translating or creating, leaves _backupDirectory
        /// null; the exception is only logged, so construction continues.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void SetupBackupDirectory(string backupDirectory)
        {
            if (string.IsNullOrWhiteSpace(backupDirectory))
            {
                _backupDirectory = null;
                return;
            }
            try
            {
                backupDirectory = DirectoryTranslator.Instance.Replace(backupDirectory);
                if (!Directory.Exists(backupDirectory))
                {
                    Directory.CreateDirectory(backupDirectory);
                }
                _backupDirectory = backupDirectory;
            }
            catch (Exception ex)
            {
                _backupDirectory = null;
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Opens a short-lived link only to learn the instrument id, which names the per-instrument
        /// backup files; the link is disposed before returning. The calling Connect waits here
        /// until the link is online or the wait ends.
        /// </summary>
        private void PrepareInstrumentBackups(InstrumentAddress address)
        {
            using (InstrumentLink link = new InstrumentLink())
            {
                link.ConnectAndWaitUntilOnline(address, 35000);
                PrepareInstrumentBackups(link.ConnectionData.InstrumentId);
            }
        }

        private void PrepareInstrumentBackups(uint instrumentId)
        {
            // The previous batch is cleared and disposed before a new one is created, so backups
            // from an earlier connection stop. Both calls tolerate the null left by Disconnect.
            _periodicBackup?.Clear();
            _periodicBackup?.Dispose();
            _periodicBackup = new PeriodicBatchBackup(TimeSpan.FromMinutes(2));

            string backupDirectory = _backupDirectory;
            // Falls back to the system temp directory when no backup directory could be set up.
            if (string.IsNullOrWhiteSpace(backupDirectory))
            {
                backupDirectory = Path.GetTempPath();
            }

            // Example: instrument id 42 gives "UsageLog-42.ini" in the backup directory, so
            // several instruments can share one directory.
            string usageLogFile = Path.Combine(backupDirectory, Invariant($"UsageLog-{instrumentId}.ini"));

            _instrumentUsageBackup = new BackupManager(new Internals.InstrumentUsageLogCurrentStateSource(_instrumentUsage), usageLogFile, Encoding.Unicode, TimeSpan.FromMinutes(10));
            // Each manager starts disabled. RunBackgroundInitializationAtConnection enables it
            // only after the matching monitor has started.
            _instrumentUsageBackup.Enabled = false;
            _periodicBackup.Add(_instrumentUsageBackup);

            string usageLogHistoryFile = Path.Combine(backupDirectory, Invariant($"UsageLogHistory-{instrumentId}.ini"));

            _instrumentUsageHistoryBackup = new BackupManager(new Internals.InstrumentUsageLogHistorySource(_instrumentUsage), usageLogHistoryFile, Encoding.Unicode, TimeSpan.FromMinutes(10));
            _instrumentUsageHistoryBackup.Enabled = false;
            _periodicBackup.Add(_instrumentUsageHistoryBackup);

            // Unlike the usage files, the error log file name carries no instrument id. It is
            // written with code page 1252 on a one-minute interval rather than ten.
            string errorLogFile = Path.Combine(backupDirectory, "InstrumentError.log");

            _instrumentErrorLogBackup = new BackupManager(_instrumentErrorLog, errorLogFile, Encoding.GetEncoding(1252), TimeSpan.FromMinutes(1));
            _instrumentErrorLogBackup.Enabled = false;
            _periodicBackup.Add(_instrumentErrorLogBackup);
        }

        /// <summary>
        ///   Gets the default activity timing values configured for this Session.
        /// </summary>
        /// <value>The default times.</value>
        public InstrumentCommandConfiguration.ActivityTimingConfiguration DefaultTimes
        {
            get
            {
                // Reads the stage's current value on every access rather than caching it.
                return ActivityTimings.GetValue();
            }
        }

        private ILogger Logger { get; set; }

        /// <summary>
        /// In-memory activity records keyed by the unmangled activity name. They are loaded from
        /// FilePath at construction and written back by SaveEstimatedRunTime.
        /// </summary>
        private Dictionary<string, LogItem> UsageLog { get; set; }

        /// <summary>
        /// XML file holding UsageLog; a null or empty path disables saving.
        /// </summary>
        private string FilePath { get; set; }

        /// <summary>
        /// Section names, separated by '|', that are excluded from the GetInstrumentConfig output.
        /// </summary>
        private string ConfigurationSectionFilter { get; set; }

        /// <summary>
        /// True whenever no background initialization is running. It starts true and is set back to
        /// true in that method's finally block.
        /// </summary>
        public bool IsBackgroundInitializationComplete { get; private set; } = true;

        public UsageHandler(UsageConfiguration usageConfiguration, IPipelineStage<InstrumentCommandConfiguration.ActivityTimingConfiguration> activityTimings)
        {
            Logger = LogManager.Instance.GetLogger(GetType());

            // With a null configuration, FilePath, the filter and the backup directory all stay
            // null.
            if (usageConfiguration != null)
            {
                FilePath = usageConfiguration.UsageFilePath;
                SetupBackupDirectory(usageConfiguration.BackupDirectory);
                ConfigurationSectionFilter = usageConfiguration.Filter;
            }

            // Must exist before LoadEstimatedRunTime, which adds the loaded items to it.
            UsageLog = new Dictionary<string, LogItem>();

            LoadEstimatedRunTime(FilePath);

            // The null check runs after loading, so a null stage throws only after the file has
            // been read.
            ActivityTimings = activityTimings ?? throw new ArgumentNullException(nameof(activityTimings));
        }

        /// <summary>
        /// Empty settings give no backup directory and an empty FilePath, so SaveEstimatedRunTime
        /// writes nothing. The constant stage satisfies the constructor's null check.
        /// </summary>
        public UsageHandler() : this(new UsageConfiguration("", "", ""), new ConstantPipelineStage<InstrumentCommandConfiguration.ActivityTimingConfiguration>(null))
        {
        }

        #region IInstrumentModuleHandler Members

        public void InitializeAfterConstruction(ModuleHandlerManager handlerManager, List<IInitializationError> connectionInitializationErrors)
        {
        }

        /// <summary>
        /// Incremented on each Connect; background initialization captures it and stops once it
        /// changes.
        /// </summary>
        private int _currentSession;
        /// <summary>
        /// Set by Abort. When true, the next Connect keeps the mirrored data from the previous
        /// session instead of clearing it.
        /// </summary>
        private bool _isAborted;

        void IInstrumentModuleHandler.Connect(InstrumentAddress address, List<IInitializationError> connectionInitializationErrors)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug(Invariant($"Connect {nameof(UsageHandler)}"));
            }

            // Incrementing the session first invalidates any background initialization still
            // waiting from an earlier connection.
            _currentSession++;
            if (!_isAborted)
            {
                _instrumentErrorLog.Clear();
                _instrumentErrorLog.Clear();
                _instrumentUsage.Clear();
                _instrumentStatusMirrow.Clear();
            }

            _isAborted = false;
            // Dedicated link for the queued "UsageLog" commands; its Ready event reports failures
            // through _updateUsageLink_Ready.
            _updateUsageLink = new InstrumentLink();
            _updateUsageLink.Ready += _updateUsageLink_Ready;
            _updateUsageLink.Connect(address);
            _reusableUploader = new InstrumentBackgroundUploader(address);
            CleanupOldIrrelevantLogFiles();

            IsFullyInitialized = false;
            // Each monitor gets its own InstrumentBackgroundRun on the same address and writes
            // into the long-lived mirror objects, so readers keep the same instances across
            // connections.
            _instrumentUsageLogMonitor = new InstrumentUsageLogMonitor(
                new InstrumentBackgroundRun(address),
                _instrumentUsage);

            _instrumentErrorLogMonitor = new InstrumentErrorLogMonitor(
                new InstrumentBackgroundRun(address),
                _instrumentErrorLog);

            _instrumentStatusMonitor = new InstrumentStatusMonitor(
                new InstrumentBackgroundRun(address),
                _instrumentStatusMirrow);

            // The new backup managers reference the mirrors that the monitors above fill; this
            // call also opens and waits on its own separate link.
            PrepareInstrumentBackups(address);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void CleanupOldIrrelevantLogFiles()
        {
            if (_backupDirectory == null)
            {
                return;
            }

            try
            {
                string bootFile = Path.Combine(_backupDirectory, "InstrumentBoot.log");
                if (File.Exists(bootFile))
                {
                    File.Delete(bootFile);
                }

                string osLogFile = Path.Combine(_backupDirectory, "InstrumentOsLog.log");
                if (File.Exists(osLogFile))
                {
                    File.Delete(osLogFile);
                }
            }
            catch
            {
                // This is a recyle without any evidence that we need to care about the outcome so we just ignore the problem.
            }
        }

#pragma warning disable CA2213 // Disposable fields should be disposed
        private ConfigHandler _configHandler;
#pragma warning restore CA2213 // Disposable fields should be disposed
        public void SetupAfterConnect(InstrumentProperties instrumentData, ModuleHandlerManager handlerManager, List<IInitializationError> connectionInitializationErrors)
        {
            // The config handler supplies the task that signals configuration upload, and later
            // the Environment used by GetInstrumentConfig.
            _configHandler = handlerManager.GetModuleHandler<ConfigHandler>();
            // Not awaited: this is an async void method, so IsOnline is set immediately while the
            // monitors start in the background.
            RunBackgroundInitializationAtConnection(_configHandler.ConfigHasBeenLoadedTask);
            IsOnline = true;
        }

        /// <summary>
        /// Starts the three monitors strictly in order: error log, usage log, status. After most
        /// awaits it compares the captured session with _currentSession and returns if Connect has
        /// moved on. Monitor fields are copied to locals because Disconnect sets them to null. Any
        /// early return leaves IsFullyInitialized false.
        /// </summary>
        private async void RunBackgroundInitializationAtConnection(Task<ExitCode> configHasBeenUploaded)
        {
            IsBackgroundInitializationComplete = false;
            int session = _currentSession;
            try
            {
                ExitCode exitCode = await configHasBeenUploaded;
                // A failed configuration upload stops the whole sequence.
                if (exitCode.IsError || session != _currentSession)
                {
                    return;
                }

                InstrumentErrorLogMonitor errorLogMonitor = _instrumentErrorLogMonitor;
                if (errorLogMonitor == null || session != _currentSession)
                {
                    return;
                }

                exitCode = await errorLogMonitor.Start();
                // For the error log monitor, any error stops the sequence.
                if (exitCode.IsError || session != _currentSession)
                {
                    return;
                }

                // Enabled only after the error log monitor started without error.
                _instrumentErrorLogBackup.Enabled = true;
                _instrumentErrorLogBackup.BackupIfNeeded();


                InstrumentUsageLogMonitor usageLogMonitor = _instrumentUsageLogMonitor;
                if (usageLogMonitor == null || session != _currentSession)
                {
                    return;
                }

                exitCode = await usageLogMonitor.Start();
                // Unlike the error log step, only an aborted or offline result stops here; other
                // errors still go on to the backups and the status monitor.
                if (exitCode.IsAborted || exitCode.IsOffline || session != _currentSession)
                {
                    return;
                }

                // Both usage backups are enabled and written straight away once the usage monitor
                // has started.
                _instrumentUsageBackup.Enabled = true;
                _instrumentUsageBackup.Backup();
                _instrumentUsageHistoryBackup.Enabled = true;
                _instrumentUsageHistoryBackup.Backup();

                InstrumentStatusMonitor statusMonitor = _instrumentStatusMonitor;
                if (statusMonitor == null || session != _currentSession)
                {
                    return;
                }

                exitCode = await statusMonitor.Start();
                // An aborted or offline result leaves IsFullyInitialized false; any other result
                // reaches the assignment below.
                if (exitCode.IsAborted || exitCode.IsOffline)
                {
                    return;
                }

                IsFullyInitialized = true;
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            finally
            {
                // Runs on every exit path, including the early returns.
                IsBackgroundInitializationComplete = true;
            }
        }

#pragma warning disable CA2213 // Disposable fields should be disposed
        /// <summary>
        /// Set to null by Disconnect; RunInstrumentCommandInBackground treats null as not
        /// connected.
        /// </summary>
        private InstrumentLink _updateUsageLink;
        private IInstrumentBackgroundUploader _reusableUploader;
#pragma warning restore CA2213 // Disposable fields should be disposed
        void IInstrumentModuleHandler.Disconnect()
        {
            // Both flags are cleared before the lock is taken, so readers see the handler offline
            // while cleanup runs.
            IsOnline = false;
            IsFullyInitialized = false;
            lock (this)
            {
                // Each field is set to null after disposal, so a second Disconnect finds nothing
                // left to dispose.
                if (_instrumentStatusMonitor != null)
                {
                    _instrumentStatusMonitor.Dispose();
                    _instrumentStatusMonitor = null;
                }

                if (_instrumentUsageLogMonitor != null)
                {
                    _instrumentUsageLogMonitor.Dispose();
                    _instrumentUsageLogMonitor = null;
                }

                if (_instrumentErrorLogMonitor != null)
                {
                    _instrumentErrorLogMonitor.Dispose();
                    _instrumentErrorLogMonitor = null;
                }
                var updateUsageLink = _updateUsageLink;
                // The field is cleared before disposal, and RunInstrumentCommandInBackground reads
                // the field only once, so new commands stop being queued on this link.
                _updateUsageLink = null;
                if (updateUsageLink != null)
                {
                    updateUsageLink.Ready -= _updateUsageLink_Ready;
                    updateUsageLink.Dispose();
                }

                if (_reusableUploader != null)
                {
                    _reusableUploader.Dispose();
                    _reusableUploader = null;
                }

                if (_periodicBackup != null)
                {
                    _periodicBackup.Dispose();
                    _periodicBackup = null;
                }
            }
        }

        bool IInstrumentModuleHandler.Abort()
        {
            // Only records the abort and stops nothing here. Its effect is that the next Connect
            // does not clear the mirrors.
            _isAborted = true;
            return true;
        }

        public bool IsOnline { get; private set; }

        public ModuleHandlerState ModuleHandlerState { get; set; }

        public bool IsFullyInitialized { get; private set; }


        public IPipelineStage<InstrumentCommandConfiguration.ActivityTimingConfiguration> ActivityTimings { get; }

        #endregion

        #region IInstrumentData Members

        public IReadOnlyCollection<UsageDataItem> GetUsageData()
        {
            // An update index of 0 returns the full simplified usage set.
            return _instrumentUsage.GetSimplifiedUsageData(0).Values;
        }

        public IReadOnlyCollection<StatusDataItem> GetStatusData()
        {
            return _instrumentStatusMirrow.StatusData;
        }

        public InstrumentDataUpdate<UsageDataItem> GetUsageDataUpdate(long sinceUpdateIndex)
        {
            return _instrumentUsage.GetSimplifiedUsageData(sinceUpdateIndex);
        }

        public InstrumentDataUpdate<StatusDataItem> GetStatusDataUpdate(long sinceUpdateIndex)
        {
            return _instrumentStatusMirrow.GetStatusDataUpdate(sinceUpdateIndex);
        }

        public string GetInstrumentFormattedUsageData()
        {
            return _instrumentUsage.GetInstrumentFormattedUsageData();
        }

        public string GetInstrumentFormattedUsageHistory()
        {
            return _instrumentUsage.GetInstrumentFormattedUsageHistory();
        }

        public string GetInstrumentErrorLog()
        {
            return _instrumentErrorLog.Text;
        }

        public string GetInstrumentConfig()
        {
            // Null when SetupAfterConnect has not run or the config handler has no environment;
            // both cases give "Not Connected".
            SerializableSectionStringDictionary configuration = _configHandler?.Environment;
            if (configuration != null)
            {
                string[] filters = new string[0];
                if (ConfigurationSectionFilter != null)
                {
                    // Example: a filter of "Network|Users" excludes the sections named Network and
                    // Users; without a filter, no section is excluded.
                    filters = ConfigurationSectionFilter.Split('|');
                }

                return configuration.ExcludeSections(filters).ToIni();
            }

            return "Not Connected";
        }

        #endregion

        /// <summary>
        ///   Logs that an activity has been started by the system.
        /// </summary>
        /// <param name = "name">Name of the activity.</param>
        internal void LogUsageStart(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            // The first event for a name creates its record, so start, ready, fail and abort
            // events may arrive in any order.
            if (!UsageLog.ContainsKey(name))
            {
                UsageLog.Add(name, new LogItem(name));
            }

            // LogUsageReady subtracts this StartDate from its ready date to compute RunTime.
            UsageLog[name].StartDate = DateTime.Now;
            UsageLog[name].StartCount++;
            // Example: "prime pump" is sent as "UsageLog PrimePump.Date -c -vDate".
            LogInstrumentUsageDate(name + ".Date");
        }

        internal void LogUsageStartTimer(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            // Example: "Prime" becomes "Prime.Time", while "PrimeTime" or "prime.time" is kept.
            // LogUsageStopTimer applies the same rule, so the names pair up.
            if (!name.EndsWith(TimeSuffix, StringComparison.OrdinalIgnoreCase))
            {
                name += ".Time";
            }

            _usageLogTimerManager.StartTimer(name);
        }

        internal void LogUsageStopTimer(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            if (!name.EndsWith(TimeSuffix, StringComparison.OrdinalIgnoreCase))
            {
                name += ".Time";
            }

            int time = _usageLogTimerManager.StopTimerAndGetMeasuredTime(name);
            // A measured time of zero sends nothing to the instrument.
            if (time == 0)
            {
                return;
            }
            name = MangleName(name);
            // Example: stopping "wash cycle" sends "UsageLog WashCycle.Time -u" followed by the
            // measured value.
            RunInstrumentCommandInBackground(Invariant($"UsageLog {name} -u{time}"));
        }

        /// <summary>
        ///   Gets the usage start count value associated with the specified name.
        /// </summary>
        /// <param name = "name">Name of the activity.</param>
        /// <returns>The start count value.</returns>
        internal int GetUsageStartCount(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            // Unknown names count as never started.
            if (UsageLog.ContainsKey(name))
            {
                return UsageLog[name].StartCount;
            }

            return 0;
        }

        /// <summary>
        ///   Logs that an activity has been complete by the system.
        /// </summary>
        /// <param name = "name">Name of the activity.</param>
        internal void LogUsageReady(string name, InstrumentActivityState state)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            if (!UsageLog.ContainsKey(name))
            {
                UsageLog.Add(name, new LogItem(name));
            }

            // Only a Ready state updates the dates and RunTime. RunTime is measured from the last
            // LogUsageStart, or from DateTime.MinValue if no start was recorded for the name.
            if (state == InstrumentActivityState.Ready)
            {
                UsageLog[name].ReadyDate = DateTime.Now;
                UsageLog[name].ReadyCount++;
                UsageLog[name].RunTime = UsageLog[name].ReadyDate - UsageLog[name].StartDate;

                IncreaseInstrumentUsageCounter(name + ".SuccessCount");
            }
            else if (state == InstrumentActivityState.Aborted || state == InstrumentActivityState.Aborting ||
                     state == InstrumentActivityState.Aborted || state == InstrumentActivityState.Aborting ||
                     state == InstrumentActivityState.Failed)
            {
                // Aborted, Aborting and Failed states all increment the abort counter; any other
                // non-Ready state changes no counter.
                IncreaseInstrumentUsageCounter(name + ".AbortCount");
            }
            else if (state == InstrumentActivityState.Failed)
            {
                IncreaseInstrumentUsageCounter(name + ".FailCount");
            }

            // The file is rewritten on every call whatever the state, so the learned run times
            // survive a restart for GetUsageTime.
            SaveEstimatedRunTime(FilePath);
        }


        /// <summary>
        ///   Logs that an activity has failed.
        /// </summary>
        /// <param name = "name">Name of the activity.</param>
        /// <param name = "errorCode">Error code.</param>
        internal void LogUsageFailed(string name, string errorCode)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            if (!UsageLog.ContainsKey(name))
            {
                UsageLog.Add(name, new LogItem(name));
            }

            // Only the latest error code is kept per activity, but the instrument gets a separate
            // counter for each code.
            UsageLog[name].ErrorCode = errorCode;
            UsageLog[name].FailedCount++;
            UsageLog[name].FailedDate = DateTime.Now;
            LogInstrumentUsageDate(name + ".FailDate");

            IncreaseInstrumentUsageCounter(name + ".FailCount");
            // Example: name "Prime" with error code "E12" increments "Prime.Error.E12.Count".
            IncreaseInstrumentUsageCounter(name + ".Error." + errorCode + ".Count");

            SaveEstimatedRunTime(FilePath);
        }

        /// <summary>
        ///   Logs that an activity has been aborted.
        /// </summary>
        /// <param name = "name">Name of the activity.</param>
        internal void LogUsageAborted(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            if (!UsageLog.ContainsKey(name))
            {
                UsageLog.Add(name, new LogItem(name));
            }

            // Unlike ready and failed events, an abort updates memory and the instrument but does
            // not save the XML file.
            UsageLog[name].AbortedCount++;
            UsageLog[name].AbortedDate = DateTime.Now;
            LogInstrumentUsageDate(name + ".AbortDate");

            IncreaseInstrumentUsageCounter(name + ".AbortCount");
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool _disposed;

        /// <summary>
        /// The finalizer only marks the object disposed and leaves the managed fields alone.
        /// </summary>
        ~UsageHandler()
        {
            Dispose(false);
        }


        /// <summary>
        /// Disconnect does the actual cleanup; the disposed flag makes later calls do nothing.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_updateUsageLink", Justification = "bug in CA, cannot handle .? operator")]
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_periodicBackup", Justification = "bug in CA, cannot handle .? operator")]
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_reusableUploader", Justification = "bug in CA, cannot handle .? operator")]
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_instrumentErrorLogMonitor", Justification = "bug in CA, cannot handle .? operator")]

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    ((IInstrumentModuleHandler)this).Disconnect();
                    _instrumentErrorLogMonitor?.Dispose();
                    _reusableUploader?.Dispose();
                    _periodicBackup?.Dispose();
                    _updateUsageLink?.Dispose();
                }

                _disposed = true;
            }
        }

        /// <summary>
        ///   Increases the value of the usage counter associated with the specified name by one.
        /// </summary>
        /// <param name = "name">Name of the activity.</param>
        internal void UsageIncreaseCounter(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            // Example: "Rinse" becomes "Rinse.Count" and "RinseCount" stays as it is; the result
            // is mangled and sent with the increment option.
            if (!name.EndsWith("Count", StringComparison.OrdinalIgnoreCase))
            {
                name += ".Count";
            }

            IncreaseInstrumentUsageCounter(name);
        }

        /// <summary>
        ///   Gets the usage time value associated with the specified name.
        /// </summary>
        /// <param name = "name">Name of the activity.</param>
        /// <param name = "defaultTime">Default time to use.</param>
        /// <returns>The running time value.</returns>
        internal TimeSpan GetUsageTime(string name, TimeSpan defaultTime)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            // Only a positive learned RunTime is used; a name never completed with Ready returns
            // the default.
            if (UsageLog.ContainsKey(name) && (UsageLog[name].RunTime > TimeSpan.Zero))
            {
                return UsageLog[name].RunTime;
            }

            return defaultTime;
        }

        /// <summary>
        ///   Gets the usage time value associated with the specified name.
        /// </summary>
        /// <param name = "name">Name of the activity.</param>
        /// <param name = "defaultTimeSeconds">Default time to use in seconds.</param>
        /// <returns>The running time value.</returns>
        internal TimeSpan GetUsageTime(string name, int defaultTimeSeconds)
        {
            // Treats the integer as seconds, so 90 gives one minute thirty.
            return GetUsageTime(name, new TimeSpan(0, 0, defaultTimeSeconds));
        }

        /// <summary>
        /// Capitalising runs before stripping because the word-start pattern relies on whitespace
        /// that the second step removes. For example, "prime pump" becomes "PrimePump" and
        /// "wash.Experiment1.Count" becomes "Wash.Count". A letter right after a dot is not
        /// capitalised.
        /// </summary>
        public static string MangleName(string name)
        {
            name = FirstLetterInWordRegex.Replace(name, m => m.Value.ToUpperInvariant());
            name = BadCharRegex.Replace(name, "");
            return name;
        }

        private void _updateUsageLink_Ready(object sender, ReadyEventArgs e)
        {
            // Only errors are reported, and aborted, timed-out and offline results are skipped, so
            // the runtime error is raised for other failures only.
            if (!e.ExitCode.IsError)
            {
                return;
            }

            if (e.ExitCode.IsAborted)
            {
                return;
            }

            if (e.ExitCode.IsTimeout)
            {
                return;
            }
            if (e.ExitCode.IsOffline)
            {
                return;
            }
            RunTimeError.ReportError("Update instrument usage log", e.ExitCode);
            Logger.Error(new InstrumentActivityError(e.ExitCode).CreateErrorMessage());
        }

        private void RunInstrumentCommandInBackground(string command)
        {
            // Reads the field once, so a Disconnect that clears it cannot change the link between
            // the checks and the call.
            InstrumentLink link = _updateUsageLink;
            if (link == null)
            {
                return;
            }

            // Commands are dropped while the link is below Online, so events logged before the
            // link is online never reach the instrument.
            if (link.ConnectionState < InstrumentCommunication.ConnectionState.Online)
            {
                return;
            }

            // Queued without waiting; any failure arrives later through the Ready event.
            link.QueueCommand(command);
        }

        private void LogInstrumentUsageDate(string name)
        {
            name = MangleName(name);
            // Date entries use the "-c -vDate" options, and the caller supplies the full entry
            // name, such as "Prime.FailDate".
            RunInstrumentCommandInBackground("UsageLog " + name + " -c -vDate");
        }

        private void IncreaseInstrumentUsageCounter(string name)
        {
            name = MangleName(name);
            // "-a" is the option this class uses for every counter increment.
            RunInstrumentCommandInBackground("UsageLog " + name + " -a");
        }


        /// <summary>
        /// Adds every child element of every LogItems element. A repeated name makes Dictionary.Add
        /// throw, and the caller handles that.
        /// </summary>
        private void UnprotectedLoadEstimatedRunTime(string filePath)
        {
            XElement xml = XElement.Load(filePath);
            foreach (XElement logItemXml in xml.Descendants("LogItems").Elements())
            {
                LogItem logItem = new LogItem(logItemXml);
                UsageLog.Add(logItem.Name, logItem);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void LoadEstimatedRunTime(string filePath)
        {
            try
            {
                // When the main file is missing, the ".bak" copy written by SaveEstimatedRunTime
                // is used instead; with neither present, nothing is loaded.
                if (!File.Exists(filePath))
                {
                    if (File.Exists(filePath + ".bak"))
                    {
                        filePath += ".bak";
                    }
                    else
                    {
                        return;
                    }
                }

                UnprotectedLoadEstimatedRunTime(filePath);
            }
            catch (Exception ex)
            {
                // Any failure, including a malformed count in LogItem, is logged, and the load is
                // retried with ".bak" appended to the path that failed.
                Logger.Error(Invariant($"Failed to load: {filePath}"));
                Logger.Error(ex);
                LoadEstimatedRunTime(filePath + ".bak");
            }
        }

        private void SaveEstimatedRunTime(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }

            // Builds a UsageLog root holding one LogItems element with one LogItem per dictionary
            // entry, the same shape UnprotectedLoadEstimatedRunTime reads.
            XElement xml = new XElement("UsageLog");

            var logItems = new XElement("LogItems");
            xml.Add(logItems);

            foreach (var logItem in UsageLog)
            {
                logItems.Add(logItem.Value.ToXml());
            }

            var directoryName = Path.GetDirectoryName(Path.GetFullPath(filePath));
            if (!Directory.Exists(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }

            // Save History file
            var backupName = filePath + ".bak";
            // The order matters: the old ".bak" is deleted so File.Move does not fail on an
            // existing target, then the current file becomes the new ".bak". This leaves one
            // earlier save for LoadEstimatedRunTime to fall back on.
            if (File.Exists(backupName))
            {
                File.Delete(backupName);
            }

            if (File.Exists(filePath))
            {
                File.Move(filePath, backupName);
            }

            xml.Save(filePath);
        }

        /// <summary>
        /// Per-activity record. Its dates default to DateTime.MinValue and RunTime to zero until
        /// events or a loaded file set them.
        /// </summary>
        private class LogItem
        {
            internal string Name { get; set; }

            internal DateTime StartDate { get; set; }

            internal DateTime ReadyDate { get; set; }

            internal DateTime FailedDate { get; set; }

            internal DateTime AbortedDate { get; set; }

            internal TimeSpan RunTime { get; set; }

            internal int StartCount { get; set; }

            internal int FailedCount { get; set; }

            internal int AbortedCount { get; set; }

            internal int ReadyCount { get; set; }

            internal string ErrorCode { get; set; }

            internal LogItem(string name)
            {
                Name = name;
                StartDate = DateTime.MinValue;
                ReadyDate = DateTime.MinValue;
                FailedDate = DateTime.MinValue;
                AbortedDate = DateTime.MinValue;
                RunTime = TimeSpan.Zero;
                StartCount = 0;
                FailedCount = 0;
                AbortedCount = 0;
                ReadyCount = 0;
            }

            /// <summary>
            /// Missing or unreadable dates and run time fall back to defaults. The count elements,
            /// however, are parsed strictly and throw on invalid text, which makes
            /// LoadEstimatedRunTime fall back to the backup file.
            /// </summary>
            internal LogItem(XElement logItem)
            {
                if (logItem.Element("Name") != null)
                {
                    XElement element = logItem.Element("Name");
                    if (element != null)
                    {
                        Name = element.Value;
                    }
                }

                if (logItem.Element("StartDate") != null)
                {
                    // The same parsing is used for all four dates; whatever fails to parse
                    // becomes MinValue.
                    if (TryParseDate(logItem.Element("StartDate").Value, out DateTime temp))
                    {
                        StartDate = temp;
                    }
                    else
                    {
                        StartDate = DateTime.MinValue;
                    }
                }
                else
                {
                    StartDate = DateTime.MinValue;
                }

                if (logItem.Element("FailedDate") != null)
                {
                    if (TryParseDate(logItem.Element("FailedDate").Value, out DateTime temp))
                    {
                        FailedDate = temp;
                    }
                    else
                    {
                        FailedDate = DateTime.MinValue;
                    }
                }
                else
                {
                    ReadyDate = DateTime.MinValue;
                }

                if (logItem.Element("ReadyDate") != null)
                {
                    if (TryParseDate(logItem.Element("ReadyDate").Value, out DateTime temp))
                    {
                        ReadyDate = temp;
                    }
                    else
                    {
                        ReadyDate = DateTime.MinValue;
                    }
                }
                else
                {
                    ReadyDate = DateTime.MinValue;
                }

                if (logItem.Element("AbortedDate") != null)
                {
                    if (TryParseDate(logItem.Element("AbortedDate").Value, out DateTime temp))
                    {
                        AbortedDate = temp;
                    }
                    else
                    {
                        AbortedDate = DateTime.MinValue;
                    }
                }
                else
                {
                    AbortedDate = DateTime.MinValue;
                }

                if (logItem.Element("RunTime") != null)
                {
                    // RunTime is stored as seconds and parsed here with the current culture; for
                    // example, "75" gives one minute fifteen.
                    if (double.TryParse(logItem.Element("RunTime").Value, out double temp))
                    {
                        RunTime = TimeSpan.FromSeconds(temp);
                    }
                    else
                    {
                        RunTime = TimeSpan.Zero;
                    }
                }
                else
                {
                    RunTime = TimeSpan.Zero;
                }

                if (logItem.Element("StartCount") != null)
                {
                    StartCount = int.Parse(logItem.Element("StartCount").Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
                }
                else
                {
                    StartCount = 0;
                }

                if (logItem.Element("ReadyCount") != null)
                {
                    ReadyCount = int.Parse(logItem.Element("ReadyCount").Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
                }
                else
                {
                    ReadyCount = 0;
                }

                if (logItem.Element("FailedCount") != null)
                {
                    FailedCount = int.Parse(logItem.Element("FailedCount").Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
                }
                else
                {
                    FailedCount = 0;
                }

                if (logItem.Element("AbortedCount") != null)
                {
                    AbortedCount = int.Parse(logItem.Element("AbortedCount").Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
                }
                else
                {
                    AbortedCount = 0;
                }

                // A missing ErrorCode becomes an empty string, whereas a record made from a name
                // leaves it null.
                if (logItem.Element("ErrorCode") != null)
                {
                    ErrorCode = logItem.Element("ErrorCode").Value;
                }
                else
                {
                    ErrorCode = "";
                }
            }

            /// <summary>
            /// Tries the exact invariant "yyyy-MM-dd HH:mm:ss" form first, then a current-culture
            /// parse. ToXml writes the time in the culture's long time format, which matches the
            /// exact form only when that format is HH:mm:ss.
            /// </summary>
            private static bool TryParseDate(string text, out DateTime value)
            {
                return DateTime.TryParseExact(text, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out value)
                    || DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out value);
            }

            internal XElement ToXml()
            {
                XElement logItem = new XElement("LogItem");
                logItem.Add(new XElement("Name", Name));
                // Each date is written as an invariant date plus a current-culture time, which
                // TryParseDate reads back.
                logItem.Add(new XElement("StartDate", StartDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + " " + StartDate.ToLongTimeString()));
                logItem.Add(new XElement("FailedDate", FailedDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + " " + FailedDate.ToLongTimeString()));
                logItem.Add(new XElement("ReadyDate", ReadyDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + " " + ReadyDate.ToLongTimeString()));
                logItem.Add(new XElement("AbortedDate", AbortedDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + " " + AbortedDate.ToLongTimeString()));
                // Run time is rounded to whole seconds, so 12.6 seconds is saved as 13.
                logItem.Add(new XElement("RunTime", Math.Round(RunTime.TotalSeconds)));

                logItem.Add(new XElement("StartCount", StartCount.ToString(CultureInfo.InvariantCulture)));
                logItem.Add(new XElement("ReadyCount", ReadyCount.ToString(CultureInfo.InvariantCulture)));
                logItem.Add(new XElement("FailedCount", FailedCount.ToString(CultureInfo.InvariantCulture)));
                logItem.Add(new XElement("AbortedCount", AbortedCount.ToString(CultureInfo.InvariantCulture)));
                logItem.Add(new XElement("ErrorCode", ErrorCode));

                return logItem;
            }
        }
    }
}
